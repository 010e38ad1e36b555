/*
 * Declares a navigator over a presenter item document. It exposes the full and filtered item lists
 * and the search and filter-stats view models. Items are selected by sector, section, document or
 * first item, and changed through add, update and grow calls. Changes leave as events for sector
 * deletion, addition and repositioning, for context changes, and for the grow stages: requested,
 * grown and failed. Implementations are disposable.
 */
using Renmevik.Model.Presenter;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Renmevik.ViewModel.Tagger
{
	public interface IPresenterItemNavigatorViewModel : IViewModelBase, INotifyPropertyChanged, IDisposable
	{
		#region Events

		event SectorDeletedEventHandler SectorDeleted;

		event SectorAddedEventHandler SectorAdded;

		event SectorPositionChangedEventHandler SectorPositionChanged;

		event PresenterItemContextChangedEventHandler PresenterItemContextChanged;

		event GrowDocumentRequestedHandler GrowDocumentRequested;

		event DocumentGrownHandler DocumentGrown;

		event DocumentGrowFailedHandler DocumentGrowFailed;

		#endregion Events

		#region Properties

		IExpandableSearchViewModel SearchViewModel { get; }

		IFilterStatsViewModel FilterStatsViewModel { get; }

		IFilterStatsAndSearchViewModel FilterStatsAndSearchViewModel { get; }

		IPresenterItemDocument PresenterItemDocument { get; set; }

		List<IPresenterItem> PresenterItemList { get; }

		List<IPresenterItem> FilteredPresenterItemList { get; }

		#endregion Properties

		#region PresenterItems

		bool ShowSectorsOnly { get; set; }

		bool IsEditable { get; set; }

		bool CanExtract { get; set; }

		bool IsExpanded { get; set; }

		IPresenterItem SelectedPresenterItem { get; }

		int SelectedPresenterItemIndex { get; }

		void SelectSector(long sectorId);

		void SelectSection(long sectionId);

		void SelectDocument();

		void SelectFirstItem();

		bool IsSelectedSector(long sectorId);

		void ClearPresenterItemSelection();

		void RestoreVideoPlayerParentContext();

		int CurrentSectionIndex { get; set; }

		void UpdateSectionContext(IPresenterItemSection section);

		bool AutoSelectNewSector { get; set; }

		bool AutoScrollToNewSector { get; set; }

		bool IsMultiSection { get; }

		bool HasEvents { get; }

		bool HasStillshots { get; }

		bool IsVideoPositionLive { get; set; }

		bool IsBusy { get; set; }

		/// <summary>
		/// The isTaggingSessionRemoteEvent flag goes in beside the item, so one entry point serves
		/// both local additions and those marked as tagging-session remote events.
		/// </summary>
		void AddOrUpdatePresenterItem(IPresenterItem presenterItem, bool isTaggingSessionRemoteEvent);

		/// <summary>
		/// Sections are added with a grow position and a flag that decides whether their section
		/// items are added too. Sectors are added as a plain list.
		/// </summary>
		void AddSections(List<IPresenterItemSection> newSections, PlaylistGrowPosition growPosition, bool addSectionItems);

		void AddSectors(List<IPresenterItemSector> sectors);

		long GetPreviousItemCueInInList(IPresenterItem presenterItem);

		/// <summary>
		/// CanGrow, TryGrowDocument and NotifyGrowDocumentFailed take the same PlaylistGrowPosition
		/// values and match the three grow events. TryGrowDocument returns its result as a bool.
		/// </summary>
		bool CanGrow(PlaylistGrowPosition growPosition);

		bool TryGrowDocument(PlaylistGrowPosition growPosition);

		void NotifyGrowDocumentFailed();

		#endregion PresenterItems
	}
}
