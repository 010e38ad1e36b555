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
    public interface IPresenterItemMatch : IPresenterItemDocument, IPresenterItemPersist
    {
        ReadOnlyObservableCollection<IPresenterItemScene> SceneList { get; }
        ObservableCollection<IPresenterItemCollection> OwnerCollectionList { get; }
        IPresenterItemCollection ParentCollection { get; }
        ObservableCollection<IPresenterItemStatusInfo> StatusInfoList { get; }
        ObservableCollection<DownloadFileInfo> AttachedFileList { get; }

        /// <summary>
        /// The status of the background job working on the match; null when none is.
        /// </summary>
        IPresenterItemJobStatus JobStatus { get; }
        string MediaRootDir { get; }
        bool MediaAreLocal { get; set; }
        bool IsLocked { get; }
        bool IsRetrieved { get; }
        bool IsTrailer { get; }
        bool IsPromoted { get; }
        bool IsContainerForStoryboard { get; set; }
        string ExternalSerialization { get; set; }
        int SegmentCount { get; }
        long OverallMediaSizeInBytes { get; }
        long OverallVideoDuration { get; }

        void AddScene(IPresenterItemScene piScene);
        void AddKeyword(Keyword keyword);
        void AddAttachedFile(System.IO.FileInfo fileInfo);
        void SetThumbnail(Uri imageMedia);
        void ResetThumbnail(int viewIndex);
        void DeleteMatch();

        /// <summary>
        /// Takes the match out of one collection of its library and puts it in another.
        /// </summary>
        void MoveToCollection(long sourceCollectionId, long targetCollectionId);
        void ResetMatch();

        /// <summary>
        /// Drops the match's state and reads it again: rollback true drops the changes not saved
        /// (restores the saved state), false takes the state saved last.
        /// </summary>
        void ResetMatch(bool rollback);
        void AquireLock();
        void ReleaseLock();
        bool TryAcquireLock2();
        void ReleaseLock2();
    }
}
