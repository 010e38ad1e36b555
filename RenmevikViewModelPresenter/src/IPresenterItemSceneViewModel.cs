/*
 * Defines the scene item view-model contract, exposing the scene model over the shared presenter
 * item members.
 */
using System.ComponentModel;

using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	public interface IPresenterItemSceneViewModel : IPresenterItemViewModel, INotifyPropertyChanged, IAggregatedObject, ISystemUIHandlerClient, IExpandable
	{
		#region Properties

		IPresenterItemScene Scene { get; }

		#endregion Properties
	}
}
