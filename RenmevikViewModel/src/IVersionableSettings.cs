using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// This interface defines the abstraction of an <see cref="ISettings"/> which is
	/// binded to a version which shall be persisted.
	/// </summary>
	public interface IVersionableSettings : ISettings, INotifyPropertyChanged, ISerializable
	{
		/// <summary>
		/// The version persisted with the settings; Validate should run after loading.
		/// </summary>
		string Version { get; set; }
		/// <summary>
		/// Validates that the settings are not corrupted and initialized with the expected value.
		/// </summary>
		void Validate();
	}
}
