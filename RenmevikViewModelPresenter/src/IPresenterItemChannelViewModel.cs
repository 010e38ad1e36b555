/*
 * Defines the view-model contract for a presenter channel item, adding the channel model to the
 * shared presenter item view-model members.
 */
using System.ComponentModel;

using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	public interface IPresenterItemChannelViewModel : IPresenterItemViewModel, INotifyPropertyChanged, IAggregatedObject, ISystemUIHandlerClient, IExpandable
	{
		#region Properties

		IPresenterItemChannel Channel { get; }

		#endregion Properties
	}
}
