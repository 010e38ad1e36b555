/*
 * Loads a match's document from the web service as XML the first time an editing member or
 * LibraryDocument needs it, through GetLibraryDocument. Once loaded, Name, Description,
 * ModifiedDate and MediaRootDir are served from that document instead of the base values. Setters,
 * keyword edits and attachment edits write into the document and then set ModifiedDate, whose
 * setter marks the match dirty. UpdateDB later queues the dirty match with DataUpdaterScheduler
 * and clears the flag. Loading also points the media root at a local cache folder named after the
 * document Uuid, and asks each scene and segment to fold in their temporary drawings.
 */
using System;
using System.Collections.Generic;
using Renmevik.Model.WebPresenter;
using Renmevik.Library.Base;
using Renmevik.Model.Drawing;
using System.IO;
using System.Net;
using System.Linq;
using Renmevik.Model.PresenterCommon;
using Renmevik.Model.Presenter;
using Renmevik.Model.LibraryExtension;
using Renmevik.Model.WebSession;
using System.Xml;
using System.Diagnostics;

namespace Renmevik.Model.RemotePresenter
{
    public class PIMatch : Renmevik.Model.WebPresenter.PIMatch
    {
        /// <summary>
        /// Stays null until GetLibraryDocument succeeds. The getters below test this field to
        /// choose between document values and base values.
        /// </summary>
        private LibraryDocument m_libraryDocument;
        /// <summary>
        /// Set to true only by the ModifiedDate setter, and cleared by UpdateDB once the match has
        /// been queued.
        /// </summary>
        private Boolean m_isDirty;

        #region Construction

        internal PIMatch(Configuration configuration)
            : base(configuration)
        {
        }

        internal PIMatch(MatchBasic matchBasic, Configuration configuration)
            : base(matchBasic, configuration)
        {
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// This Match loaded a LibraryDocument that is ready to be edited.
        /// </summary>
        internal bool IsEditing
        {
            // Only reports whether the document is loaded; it never starts a fetch.
            get { return m_libraryDocument != null; }
        }

        /// <summary>
        /// Get the internal LibraryDocument of this Match instance.
        /// </summary>
        internal LibraryDocument LibraryDocument
        {
            get
            {
                // The first access triggers the web-service fetch. The result is null when the
                // fetch throws or the server returns an empty document.
                if (false == GetLibraryDocument())
                    return null;

                return m_libraryDocument;
            }
        }

        /// <summary>
        /// Gets or sets the root dir for media (thumbnails) that are stored on the media server.
        /// </summary>
        public String RemoteMediaRootDir
        {
            // GetLibraryDocument stores the server-side media root here before it replaces the
            // document's MediaRootDir with the local cache path.
            get;
            set;
        }

        /// <summary>
        /// Gets the Document of this Match.
        /// </summary>
        public Library.Base.Document Document
        {
            // Unlike LibraryDocument, this never loads anything, so it is null until some other
            // member has loaded the document.
            get { return m_libraryDocument; }
        }

        /// <summary>
        /// True if the match has unsaved changes.
        /// </summary>
        public Boolean IsDirty
        {
            get
            {
                return m_isDirty;
            }
            private set
            {
                m_isDirty = value;
                // The notification fires on every assignment, even when the value has not changed.
                RaisePropertyChanged("IsDirty");
            }
        }

        /// <summary>
        /// Load match/document into memory and 
        /// initialize the cached properties as if they  were updated
        /// from XmlElement directly.
        /// </summary>
        public override bool LoadDocument()
        {
            // Returns true at once if the document is already in memory. Returns false if the
            // fetch throws or comes back empty.
            var result = GetLibraryDocument();
            return result;
        }

        public override string Name
        {
            get
            {
                // The getter never loads the document, so before the first load it returns the
                // base value.
                if (m_libraryDocument != null)
                    return m_libraryDocument.Name;
                return base.Name;

            }

            set
            {
                // If the document cannot be loaded, the assignment is dropped and the base name is
                // left unchanged as well.
                if (GetLibraryDocument())
                {
                    m_libraryDocument.Name = value;
                    base.Name = value;
                    // This goes through the overridden ModifiedDate setter, which is what marks
                    // the match dirty after a rename.
                    this.ModifiedDate = DateTime.UtcNow;
                }
            }
        }

        public override string Description
        {
            get
            {
                if (m_libraryDocument != null)
                    return m_libraryDocument.CommentDescription;
                return base.Description;
            }

            set
            {
                if (GetLibraryDocument())
                {
                    m_libraryDocument.CommentDescription = value;
                    base.Description = value;
                    this.ModifiedDate = DateTime.UtcNow;
                }
            }
        }

        public override DateTime ModifiedDate
        {
            get
            {
                // As with Name, reading this never triggers a load.
                if (m_libraryDocument != null)
                    return m_libraryDocument.ModifiedDate;
                return base.ModifiedDate;
            }

            set
            {
                if (GetLibraryDocument())
                {
                    m_libraryDocument.ModifiedDate = value;
                    // Every edit path in this class ends here, so this is where the match becomes
                    // dirty.
                    this.IsDirty = true;
                    base.ModifiedDate = value;
                }
            }
        }

        public override string MediaRootDir
        {
            get
            {
                // After a load this is the local cache folder that GetLibraryDocument assigned,
                // not the server path; that path is kept in RemoteMediaRootDir.
                if (m_libraryDocument != null)
                    return m_libraryDocument.MediaRootDir;

                return base.MediaRootDir;
            }
        }

        public override bool IsEditable
        {
            get
            {
                return true;
            }
        }

        public override void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination)
        {
            // Check if anything  has been changed.
            bool contentModified = (presenterItemPropertyEnumCombination & PresenterItemPropertyEnum.Keywords) != 0 ||
                                    (presenterItemPropertyEnumCombination & PresenterItemPropertyEnum.ModifiedDate) != 0 ||
                                    (presenterItemPropertyEnumCombination & PresenterItemPropertyEnum.Name) != 0;

            // Only the Keywords, ModifiedDate and Name flags count as content changes that need
            // the document to be sent.
            if (contentModified == true)
            {
                // This return, and the one below, leave the whole method. When content flags are
                // set but the document is not loaded or not dirty, the Favorite, IsPromoted and
                // TotalViewCount flags in the same call are not handled.
                if (m_libraryDocument == null)
                    return;

                if (this.IsDirty == false)
                    return;

                // Queues this match instance itself. The dirty flag is cleared right after
                // queuing, not after the update finishes.
                DataUpdaterScheduler.Instance.ScheduleUpdateFor(this);

                this.IsDirty = false;
            }

            if ((presenterItemPropertyEnumCombination & PresenterItemPropertyEnum.Favorite) != 0)
            {
                // The current IsFavorite value decides whether the item is added to or removed
                // from favorites.
                if (this.IsFavorite)
                    base.AddToFavorites();
                else
                    base.RemoveFromFavorites();
            }

            if ((presenterItemPropertyEnumCombination & PresenterItemPropertyEnum.IsPromoted) != 0)
            {
                base.UpdateIsPromoted();
            }

            if ((presenterItemPropertyEnumCombination & PresenterItemPropertyEnum.TotalViewCount) != 0)
            {
                base.UpdateTotalViewCount();
            }

        }

        public override void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination, IDocumentFastUpdateHint hint)
        {
            if (m_libraryDocument == null)
                return;
        }

        #endregion

        #region Keyword

        /// <summary>
        /// Add a keyword to this PI Match.
        /// </summary>
        /// <param name="keyword"></param>
        public override void AddKeyword(Keyword keyword)
        {
            if (GetLibraryDocument())
            {
                if (m_libraryDocument != null)
                {
                    var newKeyword = new Keyword();
                    // The document receives its own deep copy, so later changes to the caller's
                    // keyword do not reach it.
                    keyword.DeepCopyTo(newKeyword);
                    m_libraryDocument.Keywords.Add(newKeyword);
                    this.ModifiedDate = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Remove a keyword from this PI Match.
        /// </summary>
        /// <param name="keyword"></param>
        public override void RemoveKeyword(Keyword keyword)
        {
            if (GetLibraryDocument())
            {
                if (m_libraryDocument != null)
                {
                    var removeKeyword = new Keyword();
                    keyword.DeepCopyTo(removeKeyword);
                    m_libraryDocument.Keywords.Remove(removeKeyword);
                    this.ModifiedDate = DateTime.UtcNow;
                }
            }
        }

        #endregion

        #region Overrides of PresenterItem

        /// <summary>
        /// Delete a PISegment by removing it from the scene that holds it.
        /// </summary>
        /// <param name="piSegment">.</param>
        public override void DeleteSegment(IPresenterItemSegment piSegment)
        {
            if (GetLibraryDocument())
            {
                // The search stops at the first scene whose segment list contains the segment, so
                // at most one removal happens. Nothing is removed if the document cannot be
                // loaded.
                foreach (IPresenterItemScene piItemScene in this.SceneList)
                {
                    if (piItemScene.SegmentList.Contains(piSegment))
                    {
                        piItemScene.RemoveSegment(piSegment);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Delete a PI Match.
        /// </summary>
        public override void DeleteMatch()
        {
            // WebService Client
            var webServiceClient = WebServiceClient.Create();

            // Do a delete.
            webServiceClient.DeleteDocumentInPool(this.m_matchBasic.Id, this.m_presenterContext.SessionManager.SecurityToken, null);

            // Remove it from the cache.
            this.m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache.RemovePresenterItem(this);

            // Delete temporary media folder.
            DeleteTemporaryMediaFolder();
        }

        /// <summary>
        /// Add a file to the Library Document and save it to the server. The file is a local file.
        /// Note that only the descriptor file is added to the document,
        /// the file itself is not uploaded to the server.
        /// </summary>
        /// <param name="localFile"></param>
        public override void AddAttachedFile(FileInfo localFile)
        {
            if (GetLibraryDocument())
            {
                // The attachment list is created on demand for documents that had none.
                if (m_libraryDocument.AttachedFileList == null)
                    m_libraryDocument.AttachedFileList = new FileDescriptionList();

                FileDescriptionItem newAttachedFile = new FileDescriptionItem();
                // The document stores the path relative to the media manager rather than the
                // absolute local path.
                string path = m_presenterContext.MediaManager.GetRelativePath(localFile.FullName);
                newAttachedFile.OriginalName = localFile.Name;
                newAttachedFile.DownloadURL = path;

                FileDescriptionList attachedFiles = m_libraryDocument.AttachedFileList;
                attachedFiles.Add(newAttachedFile);

                // Update size here
                m_libraryDocument.OveralMediaSizeInBytes += localFile.Length;

                // m_attachedFiles is the presenter-facing list. It is kept in step with the
                // document's AttachedFileList, so both must change together.
                m_attachedFiles.Add(new DownloadFileInfo(newAttachedFile.DownloadURL, newAttachedFile.OriginalName));
                RaisePropertyChanged("AttachedFileList");

                this.ModifiedDate = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Remove the item with the desired Url from the list when it is in the
        /// AttachedFileList and update the MetaFile.
        /// </summary>
        /// <param name="fileInfo"></param>
        public override void RemoveAttachedFile(DownloadFileInfo fileInfo, bool updateDB)
        {
            // Nothing happens when the document cannot be loaded or has no attachment list. In
            // that case the presenter-facing list is left untouched too.
            if (GetLibraryDocument() && m_libraryDocument.AttachedFileList != null)
            {
                FileDescriptionList fileList = m_libraryDocument.AttachedFileList;
                foreach (FileDescriptionItem fileItem in fileList)
                {
                    if (fileItem.DownloadURL == fileInfo.DirectUrl)
                    {
                        // Only the first entry with a matching URL is removed. The break right
                        // after it ends the enumeration before it runs on over the modified list.
                        fileList.Remove(fileItem);

                        // URLs starting with http: or https: are sized with a HEAD request. For
                        // example, a total of 5000 minus a Content-Length of 1200 gives 3800, and
                        // a failed request subtracts 0. Any other URL is resolved through the
                        // media manager and sized from the local file, where FileInfo.Length
                        // throws if that file is missing.
                        if (fileInfo.DirectUrl.StartsWith("http:") || fileInfo.DirectUrl.StartsWith("https:"))
                            m_libraryDocument.OveralMediaSizeInBytes -= GetRemoteFileSize(fileInfo.DirectUrl);
                        else
                        {
                            FileInfo localFileInfo = new FileInfo(m_presenterContext.MediaManager.GetFullPath(fileInfo.DirectUrl));
                            m_libraryDocument.OveralMediaSizeInBytes -= localFileInfo.Length;
                        }
                        this.ModifiedDate = DateTime.UtcNow;
                        break;
                    }
                }
                // This runs even when no document entry matched, as long as the document is loaded
                // and has an attachment list.
                if (m_attachedFiles.Any(x => x.DirectUrl == fileInfo.DirectUrl))
                {
                    DownloadFileInfo toRemove = m_attachedFiles.First(x => x.DirectUrl == fileInfo.DirectUrl);
                    m_attachedFiles.Remove(toRemove);
                    RaisePropertyChanged("AttachedFileList");
                }
            }
        }

        #region API Concurrency

        public override void AquireLock()
        {
        }

        public override void ReleaseLock()
        {
        }

        private Object m_lockObject2 = new Object();
        private Boolean m_isLocked2 = false;
        public override bool TryAcquireLock2()
        {
            // Taking m_lockObject2 makes the check-and-set atomic, so of two concurrent callers
            // exactly one gets true.
            lock (m_lockObject2)
            {
                if (m_isLocked2)
                    return false;
                m_isLocked2 = true;
                RaisePropertyChanged("IsLocked2");
                return true;
            }
        }
        public override void ReleaseLock2()
        {
            lock (m_lockObject2)
            {
                if (false == m_isLocked2)
                {
                    // Releasing without holding the lock is treated as an error rather than
                    // ignored.
                    throw new PresenterModelException("PIMatch.ReleaseLock2: !m_isLocked2");
                }
                m_isLocked2 = false;
                RaisePropertyChanged("IsLocked2");
            }
        }
        public override bool IsLocked2
        {
            get
            {
                // Read without taking m_lockObject2, so the value is only a snapshot.
                return m_isLocked2;
            }
        }
        #endregion

        #endregion

        #region Private Members

        /// <summary>
        /// Determine the size in bytes of a file hosted remotely.
        /// </summary>
        /// <param name="requestStringUri">Uri of the remote file.</param>
        /// <returns></returns>
        internal static Int64 GetRemoteFileSize(String requestStringUri)
        {
            // Create a request for the URL. 		
            WebRequest request = WebRequest.Create(requestStringUri);

            // Set the method to HEAD so that we only get metadata, not the actual file.
            request.Method = "HEAD";

            // The result stays 0 when the request throws or the Content-Length header is missing
            // or unparseable, since TryParse writes 0 on failure. WebRequest.Create sits outside
            // the try, so a malformed or unsupported URI throws to the caller.
            long result = 0;
            try
            {
                using (WebResponse response = request.GetResponse())
                {
                    // Get content-length header value
                    Int64.TryParse(response.Headers.Get("Content-Length"), out result);
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        void DumpRemoteDocument()
        {
        }


        /// <summary>
        /// Delete the temporary media folder.
        /// </summary>
        void DeleteTemporaryMediaFolder()
        {
            // Deletes recursively whatever MediaRootDir currently reports: after a load that is
            // the per-document cache folder, and before a load it is the base value.
            if (!String.IsNullOrEmpty(this.MediaRootDir))
            {
                if (Directory.Exists(this.MediaRootDir))
                    Directory.Delete(this.MediaRootDir, true);
            }
        }


        /// <summary>
        /// Runs at most one successful fetch per instance. After that, every editing member takes
        /// the early return.
        /// </summary>
        private bool GetLibraryDocument()
        {
            // Already in memory?
            if (m_libraryDocument != null)
                return true;

            var stopWatch = new Stopwatch();
            stopWatch.Start();

            bool result = false;

            // Web-Service Client
            var webServiceClient = WebServiceClient.Create();

            // Get secured document
            String securedDocument = null;
            try
            {
                // Any failure returns false and leaves m_libraryDocument null, so the next access
                // tries the fetch again.
                securedDocument = webServiceClient.GetDocumentForSynchronization(this.Id, this.PresenterContext.SessionManager.SecurityToken);
            }
            catch
            {
                return false;
            }

            // Success?
            if (false == String.IsNullOrEmpty(securedDocument))
            {
                // Fill loaded document
                m_libraryDocument = new LibraryDocument(this.PresenterContext.MediaManager);
                // m_libraryDocument is assigned before parsing, so from here on later calls take
                // the already-in-memory path.
                using (StringReader reader = new StringReader(securedDocument))
                    using (XmlReader xmlReader = XmlReader.Create(reader))
                        m_libraryDocument.ReadXml(xmlReader);

                // Remember the server media root dir
                this.RemoteMediaRootDir = m_libraryDocument.MediaRootDir;

                // Use the local cachedMedia directory
                String localCachedMediaRootDir = this.PresenterContext.MediaManager.CachedMediaDirBasePath;
                if (false == Directory.Exists(localCachedMediaRootDir))
                    Directory.CreateDirectory(localCachedMediaRootDir);
                // For a cache base path of /cache, the folder is /cache/ followed by the document
                // Uuid. CreateDirectory does not fail if the folder already exists.
                String mediaRootDir = Path.Combine(localCachedMediaRootDir, m_libraryDocument.Uuid.ToString());
                Directory.CreateDirectory(mediaRootDir);
                m_libraryDocument.MediaRootDir = mediaRootDir;

                DumpRemoteDocument();

                int sceneIndex = 0;
                // The document must be assigned before this loop. Each PIScene fetches its library
                // scene through LibraryDocument, which returns this same instance instead of
                // starting another fetch.
                foreach (PIScene piScene in this.SceneList)
                {
                    // The scene looks up its library scene by its own index in SceneList. It then
                    // merges or moves its temporary drawings into it and drops its temporary map,
                    // so this pass expects each scene to be unbound beforehand.
                    piScene.GetLibrarySceneAndUpdateAndHideAllTempViewDrawingDocuments(true);

                    int segmentIndex = 0;
                    foreach (PISegment piSegment in piScene.SegmentList)
                    {
                        // Each segment gets the same update-and-hide pass with notification
                        // enabled.
                        piSegment.UpdateAndHideAllTempViewDrawingDocuments(true);

                        segmentIndex++;
                    }
                    sceneIndex++;
                }
                result = true;
            }

            stopWatch.Stop();

            // False here means the server returned a null or empty document.
            return result;
        }

        #endregion
    }
}
