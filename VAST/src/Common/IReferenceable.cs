using System;

namespace VAST.Common
{
	/// <summary>
	/// Interface for a reference-counted, disposable object.
	/// </summary>
	public interface IReferenceable : IDisposable
	{
		/// <summary>
		/// Adds a reference to this object.
		/// </summary>
		void AddRef();

		/// <summary>
		/// Releases a reference to this object.
		/// </summary>
		void Release();

		/// <summary>
		/// Gets whether this object has been disposed.
		/// </summary>
		bool IsDisposed { get; }
	}
}
