/*
 * Defines the segment item view-model, a sector view-model that adds its segment model.
 */
using System.ComponentModel;

using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	public interface IPresenterItemSegmentViewModel : IPresenterItemSectorViewModel, IPresenterItemViewModel, INotifyPropertyChanged, IAggregatedObject, ISystemUIHandlerClient, IExpandable
	{
		#region Properties

		IPresenterItemSegment Segment { get; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Uses new to hide a GetParentMatch member from a base interface, typing its result as
		/// IPresenterItemMatch.
		/// </summary>
		new IPresenterItemMatch GetParentMatch();

		#endregion Methods
	}
}
