/*
 * Contract for moving through the sections of a presenter document and the sectors inside them.
 * Sections are addressed either by object or by index, and GetSectionStart and GetSectionEnd give
 * each section's extent. Positions come either as composer positions, which GetSectionIndex maps
 * to a section index, or as a section index paired with a video position. Sector lookups take a
 * navigation filter and a flag that keeps them to the current section. Single-section and
 * single-sector modes and a stored SectorNavigationFilter are exposed as settable properties.
 */
using Renmevik.Model.Presenter;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Navigation through the sections and sectors of the document a player plays.
    /// </summary>
    public interface ISectionNavigation
    {
        bool IsSingleSectionMode { get; set; }
        bool IsSingleSectorMode { get; set; }
        ISectorNavigationFilter SectorNavigationFilter { get; set; }
        int GetCurrentSectionIndex();
        IPresenterItemSection GetNextSection();
        IPresenterItemSection GetPrevSection();
        IPresenterItemSector GetCurrentSector();
        void ClearCurrentSector();
        IPresenterItemSector GetAutoCurrentSector();
        bool CanGotoFirstSection { get; }
        bool CanGotoNextSection { get; }
        bool CanGotoPrevSection { get; }
        /// <summary>
        /// The two GotoSection overloads differ only in whether a video position inside the section
        /// is passed; both take a play flag and a PositioningMode and return a bool.
        /// </summary>
        bool GotoSection(IPresenterItemSection section, long videoPosition, bool bPlay, PositioningMode positioningMode);
        bool GotoSection(IPresenterItemSection section, bool bPlay, PositioningMode positioningMode);
        void GotoFirstSection(bool bPlay);
        void GotoNextSection(bool bPlay);
        void GotoPrevSection(bool bPlay);
        /// <summary>
        /// Unlike GotoSection, GotoSector takes separate flags for playing, navigating and setting
        /// the position.
        /// </summary>
        bool GotoSector(IPresenterItemSector sector, bool bPlay, bool bNavigate, bool bSetPosition);
        IPresenterItemSector GetCurrentSector(ISectorNavigationFilter sectorNavigationFilter);
        IPresenterItemSector GetFirstSector(bool bCurrentSectionOnly, ISectorNavigationFilter sectorNavigationFilter);
        IPresenterItemSector GetNextSector(bool bCurrentSectionOnly, ISectorNavigationFilter sectorNavigationFilter);
        /// <summary>
        /// Overloads with a section index and a video position name their starting point
        /// explicitly, while the shorter forms take no position.
        /// </summary>
        IPresenterItemSector GetNextSector(int sectionIndex, long videoPosition, bool bCurrentSectionOnly, ISectorNavigationFilter sectorNavigationFilter);
        IPresenterItemSector GetPrevSector(bool bCurrentSectionOnly, ISectorNavigationFilter sectorNavigationFilter);
        IPresenterItemSector GetPrevSector(int sectionIndex, long videoPosition, bool bCurrentSectionOnly, ISectorNavigationFilter sectorNavigationFilter);
        long GetSectionStart(IPresenterItemSection section);
        long GetSectionEnd(IPresenterItemSection section);
        int GetSectionIndex(long composerPosition);
        int GetSectionCount();
        IPresenterItemSection GetSection(int sectionIndex);
        int GetSectionIndex(IPresenterItemSection section);
        IPresenterItemSection GetCurrentSection();
        IPresenterItemSector GetSectorFromVideoPosition(int sectionIndex, long videoPosition, bool bCompareCueInOnly);
        /// <summary>
        /// Both closest-sector lookups take a maxDelta beside the position. One works from a
        /// composer position, the other from a section index and a video position within that
        /// section.
        /// </summary>
        IPresenterItemSector GetClosestSectorFromComposerPosition(long composerPosition, long maxDelta, ISectorNavigationFilter sectorNavigationFilter);
        IPresenterItemSector GetClosestSectorFromVideoPosition(int sectionIndex, long videoPositionInSection, long maxDelta, ISectorNavigationFilter sectorNavigationFilter);
    }
}
