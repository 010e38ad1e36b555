using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using IDocument = Renmevik.Model.Drawing.IDocument;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// A match as a presenter item whose content lives on the server: its scenes (the match's
    /// sections, in the same order) are children placed by AddChild / InsertChild of the derived
    /// item; its data is fetched and sent back by the derived item. Two locks guard its use: one
    /// counted (AquireLock / ReleaseLock, IsLocked), one taken without waiting (TryAcquireLock2).
    /// </summary>
    public abstract class PIMatch : PIBase, IPresenterItemMatch
    {
        #region Fields
        protected ObservableCollection<IPresenterItemScene> m_scenes = new ObservableCollection<IPresenterItemScene>();
        protected ObservableCollection<IPresenterItemSection> m_sections = new ObservableCollection<IPresenterItemSection>();
        private ReadOnlyObservableCollection<IPresenterItemScene> m_readOnlyScenes;
        private ReadOnlyObservableCollection<IPresenterItemSection> m_readOnlySections;
        private int m_lockCount;
        private readonly SemaphoreSlim m_lock2 = new SemaphoreSlim(1, 1);
        private bool m_isPromoted;
        private bool m_mediaAreLocal;
        private bool m_isRetrievingKeywordList;
        #endregion

        protected PIMatch()
        {
            m_readOnlyScenes = new ReadOnlyObservableCollection<IPresenterItemScene>(m_scenes);
            m_readOnlySections = new ReadOnlyObservableCollection<IPresenterItemSection>(m_sections);
        }

        #region Members the derived item gives
        public abstract bool IsEmpty { get; }
        public abstract bool IsInvalidateRequired(MatchBasic matchBasic);
        public abstract void Invalidate(MatchBasic matchBasic);
        public abstract void SetIsRetrievingMatchBasic(bool isRetrieving);
        public abstract void AddChild(IPresenterItem item);
        public abstract void InsertChild(int index, IPresenterItem item);
        public abstract bool RemoveChild(IPresenterItem item);
        public abstract bool MoveChild(IPresenterItem item, int newIndex);
        public abstract void AddChild(IPresenterItem item, bool updateDB);
        public abstract bool RemoveChild(IPresenterItem item, bool updateDB);
        public abstract bool MoveChild(IPresenterItem item, int newIndex, bool updateDB);
        public abstract void InvalidateData(PresenterItemInvalidateEnum invalidateFlags);
        public abstract string WebUrl { get; }
        public abstract string PrintUrl { get; }
        public abstract long Id { get; set; }
        public abstract string Name { get; set; }
        public abstract string Description { get; set; }
        public abstract string Thumbnail { get; set; }
        public abstract DateTime CreatedDate { get; }
        public abstract DateTime ModifiedDate { get; set; }
        public abstract KeywordList KeywordList { get; set; }
        public abstract bool IsKeywordListNull { get; }
        public abstract IDocument DrawingDocument { get; set; }
        public abstract bool HasDrawingDocument { get; }
        public abstract AudioCommentList AudioCommentList { get; set; }
        public abstract int AnnotationCount { get; set; }
        public abstract TextualAnnotationList AnnotationList { get; set; }
        public abstract void AddAnnotation(TextualAnnotation annotation, bool updateDB);
        public abstract void RemoveAnnotation(TextualAnnotation annotation, bool updateDB);
        public abstract void UpdateAnnotation(TextualAnnotation annotation, bool updateDB);
        public abstract AuthorSignature Signature { get; set; }
        public abstract PresenterItemStateEnum State { get; }
        public abstract bool IsUpdatingData { get; }
        public abstract void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination);
        public abstract void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination, IDocumentFastUpdateHint hint);
        public abstract void AddKeyword(Keyword keyword);
        public abstract void RemoveKeyword(Keyword keyword);
        public abstract ObservableCollection<IPresenterItemCollection> OwnerCollectionList { get; protected set; }
        public abstract bool IsContainerForStoryboard { get; set; }
        public abstract bool IsTrailer { get; }
        public abstract string Trailer { get; set; }
        public abstract long OverallVideoDuration { get; set; }
        public abstract int TotalViewCount { get; protected set; }
        public abstract bool AreAllSegmentKeywordsRetrieved { get; protected set; }
        public abstract bool IsFavorite { get; set; }
        public abstract bool HasPublicReadAccess { get; set; }
        public abstract int DownloadFileCount { get; set; }
        public abstract ObservableCollection<DownloadFileInfo> DownloadFileList { get; set; }
        public abstract int AttachedFileCount { get; set; }
        public abstract ObservableCollection<DownloadFileInfo> AttachedFileList { get; set; }
        public abstract bool IsRetrievingOwnerCollectionList { get; protected set; }
        public abstract void AddAttachedFile(FileInfo localFile);
        public abstract void RemoveAttachedFile(DownloadFileInfo fileInfo, bool updateDB);
        public abstract void SetThumbnailPosition(IPresenterItemSection section, long videoPosition);
        public abstract ObservableCollection<IPresenterItemStatusInfo> StatusInfoList { get; }
        public abstract IPresenterItemJobStatus JobStatus { get; }
        public abstract void AddScene(IPresenterItemScene piScene);
        public abstract void AddScene(IPresenterItemScene piScene, Uri videoMedia, MediaProperties videoMediaProperties);
        public abstract void RemoveScene(IPresenterItemScene piScene);
        public abstract long OverallMediaSizeInBytes { get; }
        public abstract bool HasDefaultName { get; }
        public abstract DCPReference TaggingTemplateReference { get; set; }
        public abstract bool IsRetrieved { get; set; }
        #endregion

        #region IPresenterItem Members
        public virtual bool IsPlayable
        {
            get { return m_scenes.Count > 0; }
        }

        public override int GetChildCount()
        {
            return m_scenes.Count;
        }

        public override IPresenterItem GetChild(int index)
        {
            return m_scenes[index];
        }
        #endregion

        #region IPresenterItemDocument Members
        public ReadOnlyObservableCollection<IPresenterItemSection> SectionList
        {
            get { return m_readOnlySections; }
        }

        public long Start
        {
            get { return 0; }
        }

        public long End
        {
            get { return OverallVideoDuration; }
        }

        public bool IsMedialess
        {
            get { return m_scenes.Count == 0; }
        }
        #endregion

        #region IPresenterItemMatch Members
        public ReadOnlyObservableCollection<IPresenterItemScene> SceneList
        {
            get { return m_readOnlyScenes; }
        }

        /// <summary>
        /// The collection the match was reached from: its parent, else the first of the
        /// collections that hold it.
        /// </summary>
        public IPresenterItemCollection ParentCollection
        {
            get
            {
                IPresenterItemCollection parent = Parent as IPresenterItemCollection;
                if (parent == null && OwnerCollectionList != null)
                {
                    parent = OwnerCollectionList.FirstOrDefault();
                }
                return parent;
            }
        }

        public int SegmentCount
        {
            get { return m_scenes.Sum(scene => scene.NormalSegmentCount); }
        }

        public virtual string MediaRootDir
        {
            get { return null; }
        }

        public virtual bool MediaAreLocal
        {
            get { return m_mediaAreLocal; }
            set
            {
                if (m_mediaAreLocal != value)
                {
                    m_mediaAreLocal = value;
                    RaisePropertyChanged("MediaAreLocal");
                }
            }
        }

        public virtual bool IsEditable
        {
            get { return false; }
        }

        /// <summary>
        /// Takes a segment out of its scene; a derived match that edits the document removes it
        /// there too.
        /// </summary>
        public virtual void DeleteSegment(IPresenterItemSegment piSegment)
        {
            IPresenterItemSection scene = piSegment.ParentScene;
            if (scene != null)
            {
                scene.RemoveChild(piSegment);
            }
        }

        /// <summary>
        /// Loads the match's document for editing; a match of the server keeps none here (a
        /// derived match that edits a copy of it loads it).
        /// </summary>
        public virtual bool LoadDocument()
        {
            return false;
        }

        public bool IsPromoted
        {
            get { return m_isPromoted; }
            set
            {
                if (m_isPromoted != value)
                {
                    m_isPromoted = value;
                    RaisePropertyChanged("IsPromoted");
                }
            }
        }

        public string ExternalSerialization { get; set; }

        public virtual void SetThumbnail(Uri imageMedia)
        {
            Thumbnail = imageMedia == null ? null : imageMedia.OriginalString;
        }

        public virtual void ResetThumbnail(int viewIndex)
        {
            SetThumbnail(null);
        }

        /// <summary>
        /// A match of the server is deleted on the web site; a derived item that keeps a copy of
        /// its document deletes that.
        /// </summary>
        public virtual void DeleteMatch()
        {
            throw new NotSupportedException("PIMatch.DeleteMatch");
        }

        /// <summary>
        /// Drops the data fetched for the match, so it is fetched again on its next read.
        /// </summary>
        public virtual void ResetMatch()
        {
            InvalidateData(PresenterItemInvalidateEnum.IsFavorite | PresenterItemInvalidateEnum.ExtendedInfo | PresenterItemInvalidateEnum.AudioCommentList | PresenterItemInvalidateEnum.FlagRolandData);
        }

        /// <summary>
        /// The server keeps each change as UpdateDB sends it, so there is nothing unsaved to roll
        /// back: the data is fetched again either way.
        /// </summary>
        /// <summary>
        /// A server match changes collection on the server, not through the app.
        /// </summary>
        public virtual void MoveToCollection(long sourceCollectionId, long targetCollectionId)
        {
            throw new NotSupportedException("A server match is not moved between collections by the app");
        }

        public virtual void ResetMatch(bool rollback)
        {
            ResetMatch();
        }

        public bool IsLocked
        {
            get { return m_lockCount > 0; }
        }

        public virtual void AquireLock()
        {
            if (Interlocked.Increment(ref m_lockCount) == 1)
            {
                RaisePropertyChanged("IsLocked");
            }
        }

        public virtual void ReleaseLock()
        {
            if (Interlocked.Decrement(ref m_lockCount) == 0)
            {
                RaisePropertyChanged("IsLocked");
            }
        }

        public virtual bool IsLocked2
        {
            get { return m_lock2.CurrentCount == 0; }
        }

        public virtual bool TryAcquireLock2()
        {
            return m_lock2.Wait(0);
        }

        public virtual void ReleaseLock2()
        {
            m_lock2.Release();
        }
        #endregion

        /// <summary>
        /// True while the match's keywords are being retrieved.
        /// </summary>
        public bool IsRetrievingKeywordList
        {
            get { return m_isRetrievingKeywordList; }
            protected set
            {
                if (m_isRetrievingKeywordList != value)
                {
                    m_isRetrievingKeywordList = value;
                    RaisePropertyChanged("IsRetrievingKeywordList");
                }
            }
        }

        /// <summary>
        /// The cache of the presenter context's items; null without a presenter context.
        /// </summary>
        protected ICommonPresenterDataGlobalCache CommonPresenterDataGlobalCache
        {
            get
            {
                return PresenterContext == null || PresenterContext.GlobalCacheManager == null ? null : PresenterContext.GlobalCacheManager.PresenterDataGlobalCache;
            }
        }

        /// <summary>
        /// A scene's segments changed: so did the match's segment count.
        /// </summary>
        protected virtual void Scene_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (String.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "SegmentList" || e.PropertyName == "NormalSegmentCount")
            {
                RaisePropertyChanged("SegmentCount");
            }
        }
    }
}
