using System;
using System.Collections.Generic;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Creates the presenter items of a presenter context; with bCreateExtension, each gets its
    /// extension from PresenterItemExtensionFactory.
    /// </summary>
    public interface IPresenterItemFactory
    {
        IPresenterItemExtensionFactory PresenterItemExtensionFactory { get; set; }

        /// <summary>
        /// Gives the default name of a new match, scene or segment; the checkers tell whether an
        /// item still has its default name.
        /// </summary>
        Func<IPresenterItemMatch, string> DefaultNameSetterForPIMatch { get; set; }
        Func<IPresenterItemMatch, bool> DefaultNameCheckerForPIMatch { get; set; }
        Func<IPresenterItemScene, string> DefaultNameSetterForPIScene { get; set; }
        Func<IPresenterItemScene, bool> DefaultNameCheckerForPIScene { get; set; }
        Func<IPresenterItemSegment, string> DefaultNameSetterForPISegment { get; set; }
        Func<IPresenterItemSegment, bool> DefaultNameCheckerForPISegment { get; set; }

        IPresenterItem CreatePresenterItem(DCPReference contentReference, bool bCreateExtension);

        IPresenterItemMatch CreateTempMatch(bool bCreateExtension);
        IPresenterItemMatch CreateTempMatch(bool bCreateExtension, DateTimeOffset createdDate);
        IPresenterItemMatch CreateTempMatch(bool bCreateExtension, DateTimeOffset createdDate, long collectionId);
        IPresenterItemMatch CreateTempMatch(bool bCreateExtension, DateTimeOffset createdDate, IEnumerable<long> collectionIds);
        IPresenterItemScene CreateTempScene(bool bCreateExtension);
        IPresenterItemSegment CreateTempSegment(bool bCreateExtension);

        /// <summary>
        /// Creates a segment in a scene, from cueIn to cueOut; without a name it gets the default
        /// one.
        /// </summary>
        IPresenterItemSegment CreateSegment(IPresenterItemScene scene, long cueIn, long cueOut, string name);

        /// <summary>
        /// A smart playlist of the segments the search finds in the channel (in its collection
        /// when collectionId is not 0), totalItemsCount of them.
        /// </summary>
        ISmartPlaylist CreateSegmentSmartPlaylist(long channelId, long collectionId, SearchContext searchContext, int totalItemsCount, SegmentSearchInfo[] firstPageSegmentList, bool bCreateExtension);

        IStoryboard CreateStoryboard(IPresenterItemMatch container, bool bCreateExtension);
        IDirectStoryboard CreateDirectStoryboard(bool bCreateExtension);
        IPresenterItemMatch LoadMatch(string serializationFile, bool bCreateExtension);
    }
}
