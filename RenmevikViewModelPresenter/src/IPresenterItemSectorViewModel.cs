/*
 * Defines the sector item view-model contract, exposing the sector model plus flags for a non-zero
 * duration and for whether the sector can be annotated.
 */
using System.ComponentModel;

using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	public interface IPresenterItemSectorViewModel : IPresenterItemViewModel, INotifyPropertyChanged, IAggregatedObject, ISystemUIHandlerClient, IExpandable
	{
		#region Properties

		IPresenterItemSector Sector { get; }
		bool IsDurationNotZero { get; }
		bool IsAnnotatable { get; }

		#endregion Properties
	}
}
