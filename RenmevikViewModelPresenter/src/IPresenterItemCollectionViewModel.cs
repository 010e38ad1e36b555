/*
 * Defines the view-model contract for a presenter collection item, exposing its collection model
 * and a typed lookup of its parent.
 */
using System.ComponentModel;

using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	public interface IPresenterItemCollectionViewModel : IPresenterItemViewModel, INotifyPropertyChanged, IAggregatedObject, ISystemUIHandlerClient, IExpandable
	{
		#region Properties

		IPresenterItemCollection Collection { get; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Uses new to hide a GetParentChannel member from a base interface, typing its result as
		/// IPresenterItemChannel.
		/// </summary>
		new IPresenterItemChannel GetParentChannel();

		#endregion Methods
	}
}
