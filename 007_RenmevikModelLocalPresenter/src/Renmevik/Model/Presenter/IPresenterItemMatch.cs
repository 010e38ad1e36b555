using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A match: a document made of scenes and segments.
    /// </summary>
    public interface IPresenterItemMatch : IPresenterItemDocument
    {
        ReadOnlyObservableCollection<IPresenterItemScene> SceneList { get; }
        ObservableCollection<IPresenterItemCollection> OwnerCollectionList { get; }
        IPresenterItemCollection ParentCollection { get; }
        ObservableCollection<IPresenterItemStatusInfo> StatusInfoList { get; }
        string MediaRootDir { get; }
        bool MediaAreLocal { get; set; }
        bool IsLocked { get; }
        bool IsRetrieved { get; }
        bool IsTrailer { get; }
        bool IsContainerForStoryboard { get; set; }
        string ExternalSerialization { get; set; }
        int SegmentCount { get; }
        long OverallMediaSizeInBytes { get; }
        long OverallVideoDuration { get; }

        void AddScene(IPresenterItemScene piScene);
        void AddKeyword(Keyword keyword);
        void AddAttachedFile(System.IO.FileInfo fileInfo);
        void SetThumbnail(int viewIndex, Uri imageMedia);
        void ResetThumbnail(int viewIndex);
        void DeleteMatch();
        void ResetMatch();
        void AquireLock();
        void ReleaseLock();
        bool TryAcquireLock2();
        void ReleaseLock2();

        /// <summary>
        /// Saves the given properties of the match (flags combine) to where the match is kept.
        /// </summary>
        void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination);

        /// <summary>
        /// As UpdateDB, with a hint that names the one element changed, so that the store can update it
        /// alone.
        /// </summary>
        void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination, IDocumentFastUpdateHint hint);
    }
}
