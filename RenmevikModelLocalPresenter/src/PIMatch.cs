using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// A match of the local library, bound to its library document (Match): its scenes and
    /// segments are those of the document, what is set through them is set on the document, and
    /// UpdateDB saves the document to the local store (TxManager).
    /// </summary>
    public class PIMatch : PresenterItemBase, IPresenterItemMatch, IPresenterItemSynchronization
    {
        #region Constants
        /// <summary>
        /// Pool id of the local library's content references.
        /// </summary>
        public const long LocalPoolId = -1;

        /// <summary>
        /// The remote id of a match that has none on the server.
        /// </summary>
        public const long DefaultRemoteDBId = -1;
        #endregion

        #region Fields
        private Document m_document;
        private bool m_mediaAreLocal;
        private readonly ObservableCollection<IPresenterItemScene> m_scenes = new ObservableCollection<IPresenterItemScene>();
        private readonly ObservableCollection<IPresenterItemSection> m_sections = new ObservableCollection<IPresenterItemSection>();
        private int m_lockCount;
        private bool m_lock2Taken;
        private bool m_isContainerForStoryboard;
        private string m_externalSerialization;
        private IPresenterItemJobStatus m_jobStatus;
        private Renmevik.Model.Drawing.IDocument m_drawingDocument;
        #endregion

        public PIMatch(IPresenterContext presenterContext, Document document, bool mediaAreLocal)
            : base(presenterContext)
        {
            SceneList = new ReadOnlyObservableCollection<IPresenterItemScene>(m_scenes);
            SectionList = new ReadOnlyObservableCollection<IPresenterItemSection>(m_sections);
            OwnerCollectionList = new ObservableCollection<IPresenterItemCollection>();
            StatusInfoList = new ObservableCollection<IPresenterItemStatusInfo>();
            Bind(document, mediaAreLocal);
        }

        #region Properties
        /// <summary>
        /// The library document of the match.
        /// </summary>
        public Document Match
        {
            get { return m_document; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads the match again from the local store, dropping what was not saved, and returns
        /// its document; when the store no longer has the match, keeps the document it has.
        /// </summary>
        public Document GetMatch()
        {
            bool mediaAreLocal;
            Document document = TxManager.Instance.LoadMatch(Id, out mediaAreLocal);
            if (document != null)
            {
                Bind(document, mediaAreLocal);
                RaisePropertyChanged("SceneList");
            }
            return m_document;
        }

        private void Bind(Document document, bool mediaAreLocal)
        {
            m_document = document;
            m_mediaAreLocal = mediaAreLocal;
            m_scenes.Clear();
            m_sections.Clear();
            foreach (Scene scene in document.Scenes)
            {
                PIScene piScene = new PIScene(PresenterContext, scene);
                piScene.AttachTo(this);
                m_scenes.Add(piScene);
                m_sections.Add(piScene);
            }
        }
        #endregion

        #region IPresenterItem Members
        public override long Id
        {
            get { return m_document.Id; }
        }

        public override string Name
        {
            get { return m_document.Name; }
            set { SetDocumentValue(m_document.Name, value, v => m_document.Name = v, "Name"); }
        }

        public override string Description
        {
            get { return m_document.CommentDescription; }
            set { SetDocumentValue(m_document.CommentDescription, value, v => m_document.CommentDescription = v, "Description"); }
        }

        public override DCPReference ContentReference
        {
            get
            {
                IPresenterItemCollection collection = ParentCollection;
                return new DCPReference(LocalPoolId, collection == null ? 0 : collection.Id, Id);
            }
        }

        public override IPresenterItem Parent
        {
            get { return ParentCollection; }
        }

        public override DateTime ModifiedDate
        {
            get { return m_document.ModifiedDate; }
            set { SetDocumentValue(m_document.ModifiedDate, value, v => m_document.ModifiedDate = v, "ModifiedDate"); }
        }

        public override KeywordList KeywordList
        {
            get { return m_document.Keywords; }
        }

        public override string Thumbnail
        {
            get { return m_document.Thumbnail; }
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
        public ReadOnlyObservableCollection<IPresenterItemSection> SectionList { get; private set; }

        public long Start
        {
            get { return 0L; }
        }

        /// <summary>
        /// The scenes play one after another, so the match ends after the sum of their durations.
        /// </summary>
        public long End
        {
            get { return m_scenes.Sum(scene => scene.CueOut - scene.CueIn); }
        }

        public bool IsMedialess
        {
            get { return m_scenes.All(scene => String.IsNullOrEmpty(scene.MediaPath) && String.IsNullOrEmpty(scene.PDPreviewPath)); }
        }

        /// <summary>
        /// A local document holds all its segments' keywords.
        /// </summary>
        public bool AreAllSegmentKeywordsRetrieved
        {
            get { return true; }
        }

        /// <summary>
        /// Local matches keep their drawings on their segments; the match has none of its own,
        /// unless one is given it (a storyboard container holds its storyboard here).
        /// </summary>
        public Renmevik.Model.Drawing.IDocument DrawingDocument
        {
            get { return m_drawingDocument; }
            set
            {
                if (m_drawingDocument != value)
                {
                    m_drawingDocument = value;
                    RaisePropertyChanged("DrawingDocument");
                }
            }
        }

        public event PresenterItemAddedHandler ChildAdded;
        public event PresenterItemRemovedHandler ChildRemoved;
        public event PresenterItemMovedHandler ChildMoved;

        public void AddChild(IPresenterItem item)
        {
            AddScene((IPresenterItemScene)item);
        }

        /// <summary>
        /// Takes a scene, with its segments, out of the match and of the document.
        /// </summary>
        public bool RemoveChild(IPresenterItem item)
        {
            PIScene scene = item as PIScene;
            int index = m_scenes.IndexOf(scene);
            if (index < 0)
            {
                return false;
            }
            m_scenes.RemoveAt(index);
            m_sections.RemoveAt(index);
            m_document.Scenes.Remove(scene.Scene);
            m_document.Segments.RemoveAll(segment => segment.Scene == scene.Scene);
            if (ChildRemoved != null)
            {
                ChildRemoved(scene, index);
            }
            return true;
        }

        public bool MoveChild(IPresenterItem item, int newIndex)
        {
            PIScene scene = item as PIScene;
            int oldIndex = m_scenes.IndexOf(scene);
            if (oldIndex < 0 || newIndex < 0 || newIndex >= m_scenes.Count)
            {
                return false;
            }
            m_scenes.Move(oldIndex, newIndex);
            m_sections.Move(oldIndex, newIndex);
            m_document.Scenes.RemoveAt(oldIndex);
            m_document.Scenes.Insert(newIndex, scene.Scene);
            if (ChildMoved != null)
            {
                ChildMoved(scene, oldIndex, newIndex);
            }
            return true;
        }
        #endregion

        #region IPresenterItemMatch Members
        public ReadOnlyObservableCollection<IPresenterItemScene> SceneList { get; private set; }

        public ObservableCollection<IPresenterItemCollection> OwnerCollectionList { get; private set; }

        public IPresenterItemCollection ParentCollection
        {
            get { return OwnerCollectionList.FirstOrDefault(); }
        }

        public ObservableCollection<IPresenterItemStatusInfo> StatusInfoList { get; private set; }

        /// <summary>
        /// The files attached to the match document, as they are now.
        /// </summary>
        public ObservableCollection<DownloadFileInfo> AttachedFileList
        {
            get
            {
                ObservableCollection<DownloadFileInfo> files = new ObservableCollection<DownloadFileInfo>();
                if (m_document.AttachedFileList != null)
                {
                    foreach (FileDescriptionItem file in m_document.AttachedFileList)
                    {
                        files.Add(new DownloadFileInfo(file.DownloadURL, file.OriginalName));
                    }
                }
                return files;
            }
        }

        /// <summary>
        /// Set by the synchronization job that works on the match, cleared when it is done.
        /// </summary>
        public IPresenterItemJobStatus JobStatus
        {
            get { return m_jobStatus; }
            set
            {
                if (m_jobStatus != value)
                {
                    m_jobStatus = value;
                    RaisePropertyChanged("JobStatus");
                }
            }
        }

        /// <summary>
        /// The match's media folder, under the library's media base path (the document keeps it
        /// relative to that path); its callers build media file names in it.
        /// </summary>
        public string MediaRootDir
        {
            get
            {
                string basePath = TxManager.Instance.MediaBasePath;
                return String.IsNullOrEmpty(basePath) ? m_document.MediaRootDir : Path.Combine(basePath, m_document.MediaRootDir ?? String.Empty);
            }
        }

        public bool MediaAreLocal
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

        public bool IsLocked
        {
            get { return m_lockCount > 0; }
        }

        public bool IsRetrieved
        {
            get { return true; }
        }

        public bool IsTrailer
        {
            get { return false; }
        }

        /// <summary>
        /// Promotion is a channel's: local matches are not promoted.
        /// </summary>
        public bool IsPromoted
        {
            get { return false; }
        }

        public bool IsContainerForStoryboard
        {
            get { return m_isContainerForStoryboard; }
            set { m_isContainerForStoryboard = value; }
        }

        public string ExternalSerialization
        {
            get { return m_externalSerialization; }
            set { m_externalSerialization = value; }
        }

        public int SegmentCount
        {
            get { return m_document.Segments.Count; }
        }

        public long OverallMediaSizeInBytes
        {
            get { return m_document.OveralMediaSizeInBytes; }
        }

        public long OverallVideoDuration
        {
            get { return End - Start; }
        }

        /// <summary>
        /// Adds a local scene not in a match yet to this match and to its document; one without
        /// ids gets the next free ones of the document.
        /// </summary>
        public void AddScene(IPresenterItemScene piScene)
        {
            PIScene scene = piScene as PIScene;
            if (scene == null || scene.ParentMatch != null)
            {
                throw new ArgumentException("AddScene: not a local scene, or one in a match already", "piScene");
            }
            SceneList documentScenes = m_document.Scenes;
            if (scene.Scene.Id == 0)
            {
                scene.Scene.Id = documentScenes.Count == 0 ? 1 : documentScenes.Max(s => s.Id) + 1;
            }
            if (scene.Scene.ReferenceId == 0)
            {
                scene.Scene.ReferenceId = documentScenes.Count == 0 ? 1 : documentScenes.Max(s => s.ReferenceId) + 1;
            }
            m_document.AddScene(scene.Scene);
            scene.AttachTo(this);
            m_scenes.Add(scene);
            m_sections.Add(scene);
            if (ChildAdded != null)
            {
                ChildAdded(scene);
            }
        }

        public void AddKeyword(Keyword keyword)
        {
            if (m_document.Keywords == null)
            {
                m_document.Keywords = new KeywordList();
            }
            if (!m_document.Keywords.ContainsSameValue(keyword))
            {
                m_document.Keywords.Add(keyword);
                RaisePropertyChanged("KeywordList");
            }
        }

        /// <summary>
        /// Lists a file among the match's attached files (the synchronization uploads them).
        /// </summary>
        public void AddAttachedFile(FileInfo fileInfo)
        {
            if (m_document.AttachedFileList == null)
            {
                m_document.AttachedFileList = new FileDescriptionList();
            }
            if (!m_document.AttachedFileList.Any(file => file.OriginalName == fileInfo.FullName))
            {
                m_document.AttachedFileList.Add(new FileDescriptionItem() { OriginalName = fileInfo.FullName });
                RaisePropertyChanged("AttachedFileList");
            }
        }

        public void SetThumbnail(Uri imageMedia)
        {
            SetDocumentValue(m_document.Thumbnail, imageMedia == null ? null : imageMedia.OriginalString, v => m_document.Thumbnail = v, "Thumbnail");
        }

        public void ResetThumbnail(int viewIndex)
        {
            SetThumbnail(null);
        }

        /// <summary>
        /// Takes the match out of the source collection and adds it to the target one (as the
        /// synchronization moves it between collections); both records are saved.
        /// </summary>
        public void MoveToCollection(long sourceCollectionId, long targetCollectionId)
        {
            var cache = PresenterContext.GlobalCacheManager.PresenterDataGlobalCache;
            PICollection source = cache.FindOrCreatePresenterItem(new DCPReference(LocalPoolId, sourceCollectionId)) as PICollection;
            PICollection target = cache.FindOrCreatePresenterItem(new DCPReference(LocalPoolId, targetCollectionId)) as PICollection;
            if (source != null)
            {
                source.MatchIds.Remove(Id);
                OwnerCollectionList.Remove(source);
                source.UpdateDB(PresenterItemPropertyEnum.None);
            }
            if (target != null && !target.MatchIds.Contains(Id))
            {
                target.MatchIds.Add(Id);
                OwnerCollectionList.Add(target);
                target.UpdateDB(PresenterItemPropertyEnum.None);
            }
        }

        /// <summary>
        /// Removes the match from the local store, its collections and the cache of its presenter
        /// context, with its media folder.
        /// </summary>
        public void DeleteMatch()
        {
            State = PresenterItemStateEnum.Deleting;
            TxManager.Instance.DeleteMatch(Id);
            foreach (PICollection collection in OwnerCollectionList.OfType<PICollection>().Where(c => c.State != PresenterItemStateEnum.Deleted))
            {
                if (collection.MatchIds.Remove(Id))
                {
                    collection.UpdateDB(PresenterItemPropertyEnum.None);
                }
            }
            if (!String.IsNullOrEmpty(TxManager.Instance.MediaBasePath) && !String.IsNullOrEmpty(m_document.MediaRootDir) && Directory.Exists(MediaRootDir))
            {
                Directory.Delete(MediaRootDir, true);
            }
            if (PresenterContext != null && PresenterContext.GlobalCacheManager != null)
            {
                PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.RemovePresenterItem(this);
            }
            State = PresenterItemStateEnum.Deleted;
        }

        /// <summary>
        /// Drops the changes not saved: reads the match again from the store.
        /// </summary>
        public void ResetMatch()
        {
            GetMatch();
        }

        /// <summary>
        /// Reads the match again from the store: after a commit, its new version; on a rollback,
        /// the version before the changes not saved.
        /// </summary>
        public void ResetMatch(bool rollback)
        {
            GetMatch();
        }

        public void AquireLock()
        {
            m_lockCount++;
            if (m_lockCount == 1)
            {
                RaisePropertyChanged("IsLocked");
            }
        }

        public void ReleaseLock()
        {
            if (m_lockCount > 0)
            {
                m_lockCount--;
                if (m_lockCount == 0)
                {
                    RaisePropertyChanged("IsLocked");
                }
            }
        }

        /// <summary>
        /// The second lock is held by one owner at a time: false when it is taken already.
        /// </summary>
        public bool TryAcquireLock2()
        {
            if (m_lock2Taken)
            {
                return false;
            }
            m_lock2Taken = true;
            return true;
        }

        public void ReleaseLock2()
        {
            m_lock2Taken = false;
        }
        #endregion

        #region IPresenterItemSynchronization Members
        public bool HasBeenSynchronized
        {
            get { return m_document.RemoteDBId > 0; }
        }

        public bool IsInSyncCollection
        {
            get { return OwnerCollectionList.Any(c => c.IsSynchronized); }
        }

        /// <summary>
        /// The server copy of the match, in the account's channel and its first synchronized
        /// collection.
        /// </summary>
        public DCPReference RemoteContentReference
        {
            get
            {
                PICollection collection = OwnerCollectionList.OfType<PICollection>().FirstOrDefault(c => c.IsSynchronized);
                return new DCPReference(TxManager.Instance.PersonalChannelId, collection == null ? 0 : collection.RemoteDBId, m_document.RemoteDBId);
            }
        }
        #endregion

        #region IPresenterItemPersist Members
        /// <summary>
        /// Saves the match document, with its MediaAreLocal flag, to the local store.
        /// </summary>
        public void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination)
        {
            TxManager.Instance.SaveMatch(m_document, m_mediaAreLocal);
            // A new match made for a collection joins it once saved.
            foreach (PICollection collection in OwnerCollectionList.OfType<PICollection>().Where(c => c.State != PresenterItemStateEnum.Deleted && !c.MatchIds.Contains(Id)))
            {
                collection.MatchIds.Add(Id);
                collection.UpdateDB(PresenterItemPropertyEnum.None);
            }
        }

        /// <summary>
        /// The local store writes the whole document, so the hint (which element changed) leaves
        /// nothing less to write.
        /// </summary>
        public void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination, IDocumentFastUpdateHint hint)
        {
            UpdateDB(presenterItemPropertyEnumCombination);
        }
        #endregion
    }
}
