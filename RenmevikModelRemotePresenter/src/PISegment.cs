/*
 * Adapts a web-presenter segment item so that, once it is bound to a Segment in its parent match's
 * LibraryDocument, reads and writes go through that library object instead of the base item.
 * Binding is lazy: GetLibrarySegment walks from ParentScene to the PIMatch, looks the segment up
 * by cue points, name, creation date and scene, and caches it in m_librarySegment. Until the item
 * is bound, getters fall back to the base class and most setters do nothing. Each edit on a bound
 * segment updates both the library object and the base state, then stamps ModifiedDate, which also
 * refreshes the signature and the parent match. Per-view data lives on the segment for view 0 and
 * on DeviceTrackProperty entries for secondary views, while temp views cache drawing documents for
 * display; image and audio changes also adjust the document's OveralMediaSizeInBytes.
 */
using System;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.LibraryExtension;
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;
using Renmevik.Model.Session;
using Renmevik.Model.WebPresenter;
using System.Collections.Generic;
using System.IO;

namespace Renmevik.Model.RemotePresenter
{
    /// <summary>
    /// Implements IPresenterItemRemotePersist, whose EnterEditMode does nothing more than bind the
    /// library segment.
    /// </summary>
    public class PISegment : Model.WebPresenter.PISegment, IPresenterItemRemotePersist
    {
        /// <summary>
        /// Selects which per-view image slot DoSetImageMedia and DoResetImageMedia act on: the
        /// stored thumbnail path string or the drawing's ImageUri.
        /// </summary>
        private enum ImageMediaUsage
        {
            Thumbnail,
            DrawingUrl
        }
        /// <summary>
        /// ViewIndices returns this array for a bound segment with no secondary tracks: one element
        /// holding 0, the primary view. The same instance is returned to every caller, so callers
        /// must not write into it.
        /// </summary>
        private static int[] g_viewIndices0 = new int[1];
        /// <summary>
        /// Library segment this item is bound to. It stays null until a constructor or
        /// GetLibrarySegment supplies it, and most members test it to choose between the library
        /// object and the base class state.
        /// </summary>
        private Segment m_librarySegment;

        /// <summary>
        /// Creates an unbound item; a library segment can only be attached later through
        /// GetLibrarySegment.
        /// </summary>
        internal PISegment(Model.WebPresenter.PISegment.Configuration configuration)
            : base(configuration)
        {
        }

        /// <summary>
        /// Creates an unbound item from basic segment data. Its cue points, name and creation date
        /// are what GetLibrarySegment later matches against the library document.
        /// </summary>
        internal PISegment(SegmentBasic segmentBasic, long poolId, long collectionId, Model.WebPresenter.PISegment.Configuration configuration)
            : base(segmentBasic, poolId, collectionId, configuration)
        {
        }

        /// <summary>
        /// Binds immediately to the given library segment, so no lookup is needed later.
        /// </summary>
        internal PISegment(Segment segment, SegmentBasic segmentBasic, long poolId, long collectionId, Model.WebPresenter.PISegment.Configuration configuration)
            : base(segmentBasic, poolId, collectionId, configuration)
        {
            m_librarySegment = segment;
            // A Signature is created if it is missing, because the ModifiedDate getter and setter
            // dereference it once the segment is bound.
            if (segment.Signature == null)
            {
                segment.Signature = new AuthorSignature();
            }
        }

        #region Library objects

        /// <summary>
        /// Tries to bind on each access and yields null when binding fails, for example when the
        /// parent match is not being edited.
        /// </summary>
        internal Segment LibrarySegment
        {
            get
            {
                return GetLibrarySegment() ? m_librarySegment : null;
            }
        }

        #endregion

        #region IPresenterItemSegment implementation

        /// <summary>
        /// Reads prefer the bound library segment. The setter binds first and silently drops the
        /// value when binding fails. On success it writes the library copy and the base copy, then
        /// stamps ModifiedDate, which also marks the parent match as modified.
        /// </summary>
        public override long CueIn
        {
            get
            {
                return m_librarySegment != null ? m_librarySegment.CueIn : base.CueIn;
            }
            set
            {
                if (GetLibrarySegment())
                {
                    m_librarySegment.CueIn = value;

                    base.CueIn = value;
                    ModifiedDate = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Same pattern as CueIn: bind, write both copies, then stamp ModifiedDate.
        /// </summary>
        public override long CueOut
        {
            get
            {
                return m_librarySegment != null ? m_librarySegment.CueOut : base.CueOut;
            }
            set
            {
                if (GetLibrarySegment())
                {
                    m_librarySegment.CueOut = value;

                    base.CueOut = value;
                    ModifiedDate = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Returns a fixed constant that does not depend on CueIn or CueOut.
        /// </summary>
        public override long PresentationDuration
        {
            get
            {
                return 50000000L;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Unlike the CueIn setter, this neither tries to bind nor stamps ModifiedDate. It updates
        /// the library segment only if one is already bound, and it always updates the base value.
        /// </summary>
        public override void SetClippedCueIn(long clippedCueIn)
        {
            if (m_librarySegment != null)
            {
                m_librarySegment.CueIn = clippedCueIn;
            }
            base.CueIn = clippedCueIn;
        }

        /// <summary>
        /// Same as SetClippedCueIn, for the out point: no binding and no ModifiedDate change.
        /// </summary>
        public override void SetClippedCueOut(long clippedCueOut)
        {
            if (m_librarySegment != null)
            {
                m_librarySegment.CueOut = clippedCueOut;
            }
            base.CueOut = clippedCueOut;
        }

        #endregion

        #region IPresenterItemEditable implementation

        /// <summary>
        /// Name is one of the keys GetLibrarySegment matches on, compared against the base value
        /// while the item is unbound. The setter only applies after a successful bind.
        /// </summary>
        public override string Name
        {
            get
            {
                return m_librarySegment != null ? m_librarySegment.Name : base.Name;
            }
            set
            {
                if (GetLibrarySegment())
                {
                    m_librarySegment.Name = value;

                    base.Name = value;
                    ModifiedDate = DateTime.UtcNow;
                }
            }
        }

        public override string Description
        {
            get
            {
                // The presenter Description maps to the library segment's CommentDescription.
                return m_librarySegment != null ? m_librarySegment.CommentDescription : base.Description;
            }
            set
            {
                if (GetLibrarySegment())
                {
                    m_librarySegment.CommentDescription = value;

                    base.Description = value;
                    ModifiedDate = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// The getter reads the library signature's date when bound. The setter cascades: it stamps
        /// the parent PIMatch first, then the Signature (library or base, whichever the Signature
        /// property returns), and finally the base value.
        /// </summary>
        public override DateTime ModifiedDate
        {
            get
            {
                return m_librarySegment != null ? m_librarySegment.Signature.ModifiedDate : base.ModifiedDate;
            }
            set
            {
                if (ParentScene != null && ParentScene.ParentMatch != null)
                {
                    ((PIMatch)ParentScene.ParentMatch).ModifiedDate = value;
                }

                Signature.ModifiedDate = value;
                // User id and name are overwritten only when the context, session manager and user
                // info are all present; otherwise the previous author fields remain.
                if (m_presenterContext != null && m_presenterContext.SessionManager != null && m_presenterContext.SessionManager.UserInfo != null)
                {
                    Signature.UserId = m_presenterContext.SessionManager.UserInfo.AccountId;
                    Signature.UserName = m_presenterContext.SessionManager.UserInfo.UserName;
                }

                base.ModifiedDate = value;
            }
        }

        #endregion

        #region IPresenterItemMetadata implementation

        /// <summary>
        /// A bound segment always reports a non-null list, because the KeywordList getter creates
        /// one on demand.
        /// </summary>
        public override bool IsKeywordListNull
        {
            get
            {
                return m_librarySegment != null ? false : base.IsKeywordListNull;
            }
        }

        public override KeywordList KeywordList
        {
            get
            {
                if (m_librarySegment != null)
                {
                    // Creates the keyword list on the library segment when it is missing, so
                    // AddKeyword and RemoveKeyword can use it without a null check. This means a
                    // plain read can change the library object.
                    if (m_librarySegment.Keywords == null)
                    {
                        m_librarySegment.Keywords = new KeywordList();
                    }
                    return m_librarySegment.Keywords;
                }
                else
                {
                    return base.KeywordList;
                }
            }
        }

        #endregion

        #region IPresenterItemViewDrawing implementation

        /// <summary>
        /// True only when the item sits under a scene whose parent match is a PIMatch in editing
        /// mode. It decides whether GetViewDrawingDocument binds first and whether view counting is
        /// skipped.
        /// </summary>
        private bool IsMatchEditing
        {
            get
            {
                return ParentScene != null && ParentScene.ParentMatch != null && ((PIMatch)ParentScene.ParentMatch).IsEditing ? true : false;
            }
        }

        /// <summary>
        /// Editability depends only on whether the primary view (index 0) already has a drawing
        /// document wrapper in its temp view.
        /// </summary>
        public override bool IsEditable
        {
            get
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                return HasViewDrawingDocument(0);
            }
        }

        /// <summary>
        /// Returns the library Drawing for a view and creates missing levels on request. The flags
        /// cascade: createDrawingDocument implies createDrawing, which implies createDtp, so asking
        /// for a document builds the whole chain. View 0 uses the segment's own Drawing; other
        /// views use the DeviceTrackProperty for that track index. Returns null when unbound, or
        /// when nothing exists and creation was not requested.
        /// </summary>
        private Renmevik.Library.Base.Drawing GetOrCreateLibraryDrawing(int viewIndex, bool createDtp, bool createDrawing, bool createDrawingDocument)
        {
            if (createDrawingDocument)
            {
                createDrawing = true;
            }
            if (createDrawing)
            {
                createDtp = true;
            }
            if (m_librarySegment == null)
            {
                if (createDtp)
                {
                    try
                    {
                        throw new Exception();
                    }
                    catch (Exception)
                    {
                    }
                }
                return null;
            }

            // For view 0, createDtp has no effect. With createDrawing false, the result is null if
            // the segment has no drawing yet.
            if (viewIndex == 0)
            {
                if (createDrawing && m_librarySegment.Drawing == null)
                {
                    m_librarySegment.Drawing = new Renmevik.Library.Base.Drawing();
                }
                if (createDrawingDocument && m_librarySegment.Drawing.DrawingDocument == null)
                {
                    m_librarySegment.Drawing.DrawingDocument = new DrawingDocumentWrapper();
                }
                return m_librarySegment.Drawing;
            }
            else
            {
                DeviceTrackProperty dtp;

                // With createDtp, the secondary track entry for viewIndex is found or added.
                // Without it, a missing collection or missing entry ends the lookup with null
                // instead of creating anything.
                if (createDtp)
                {
                    if (m_librarySegment.SecundaryTracksProperties == null)
                    {
                        m_librarySegment.SecundaryTracksProperties = new DeviceTrackProperties();
                    }
                    dtp = m_librarySegment.SecundaryTracksProperties.FindOrCreateItem(viewIndex);
                }
                else
                {
                    if (m_librarySegment.SecundaryTracksProperties == null)
                    {
                        return null;
                    }
                    dtp = m_librarySegment.SecundaryTracksProperties.FindTrackIndex(viewIndex);
                    if (dtp == null)
                    {
                        return null;
                    }
                }

                if (createDrawing && dtp.Drawing == null)
                {
                    dtp.Drawing = new Renmevik.Library.Base.Drawing();
                }
                if (createDrawingDocument && dtp.Drawing.DrawingDocument == null)
                {
                    dtp.Drawing.DrawingDocument = new DrawingDocumentWrapper();
                }
                return dtp.Drawing;
            }
        }

        /// <summary>
        /// Passes false to GetTempView so the check never creates a temp view. Only a wrapper
        /// already attached by SetViewDrawingDocument or UpdateTempViewDrawingDocument counts.
        /// </summary>
        public override bool HasViewDrawingDocument(int viewIndex)
        {
            var tempView = GetTempView(viewIndex, false);
            return tempView != null && tempView.m_drawingDocumentWrapper != null ? true : false;
        }

        /// <summary>
        /// Resolves the drawing document shown for a view. While the match is being edited it binds
        /// first, so library data is used. A bound segment prefers an attached drawing document and
        /// otherwise falls back to a document generated from the drawing image and cached on the
        /// temp view. Unbound items defer to the base class.
        /// </summary>
        public override Drawing.IDocument GetViewDrawingDocument(int viewIndex)
        {

            if (IsMatchEditing)
            {
                GetLibrarySegment();
            }

            if (m_librarySegment != null)
            {
                PISegmentView tempView = GetTempView(viewIndex, true);

                if (tempView.m_drawingDocumentWrapper != null)
                {
                    return tempView.m_drawingDocumentWrapper.DrawingDocument;
                }

                // With no attached drawing document, the view's drawing image path is used
                // instead. A null path means there is nothing to show and the method returns null.
                string drawingImage = GetDrawingImage(viewIndex);
                if (drawingImage != null)
                {
                    // The image document is built or refreshed unless IgnoreDrawingImageForEvents
                    // is set and the duration is non-zero. In that case only a document cached
                    // earlier is returned, and it may be null.
                    bool useDrawingImage = (!IgnoreDrawingImageForEvents || !IsDurationNotZero);
                    if (useDrawingImage)
                    {
                        // The image document is created once per temp view. Later calls only
                        // retarget its image node when the path has changed, for example after
                        // SetDrawingImage stored a different file.
                        if (tempView.m_drawingDocumentForDrawingImage == null)
                        {
                            CreateDrawingDocumentForDrawingImage(viewIndex, tempView, drawingImage);
                        }
                        else if (tempView.m_drawingImageNode != null)
                        {
                            if (drawingImage != tempView.m_drawingImageNode.Path)
                            {
                                tempView.m_drawingImageNode.Path = drawingImage;
                            }
                        }
                    }
                    return tempView.m_drawingDocumentForDrawingImage;
                }
                return null;
            }
            else
            {
                var drawingDocument = base.GetViewDrawingDocument(viewIndex);
                return drawingDocument;
            }
        }

        /// <summary>
        /// Stores a document for a view, but only on a segment that is already bound; it does not
        /// try to bind, so the call is ignored on an unbound item. It builds the full library chain
        /// and attaches the library wrapper to the temp view so both share one wrapper. It then
        /// notifies listeners and stamps ModifiedDate.
        /// </summary>
        public override void SetViewDrawingDocument(int viewIndex, Drawing.IDocument document)
        {
            if (m_librarySegment != null)
            {
                Renmevik.Library.Base.Drawing drawing = GetOrCreateLibraryDrawing(viewIndex, createDtp: true, createDrawing: true, createDrawingDocument: true);
                PISegmentView tempView = GetTempView(viewIndex, true);
                tempView.m_drawingDocumentWrapper = (Model.LibraryExtension.DrawingDocumentWrapper)drawing.DrawingDocument;
                tempView.m_drawingDocumentWrapper.DrawingDocument = document;

                RaiseViewPropertyChanged(viewIndex, "DrawingDocument");

                ModifiedDate = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Copies an existing library drawing document wrapper onto the view's temp view without
        /// creating any library objects. With hide set, the document is made invisible. Returns
        /// true only when a library document existed and was attached, which callers use to decide
        /// whether to notify.
        /// </summary>
        protected bool UpdateTempViewDrawingDocument(int viewIndex, bool hide)
        {
            bool changed = false;
            if (m_librarySegment != null)
            {
                Renmevik.Library.Base.Drawing drawing = GetOrCreateLibraryDrawing(viewIndex, createDtp: false, createDrawing: false, createDrawingDocument: false);
                if (drawing != null && drawing.DrawingDocument != null)
                {
                    PISegmentView tempView = GetTempView(viewIndex, true);
                    tempView.m_drawingDocumentWrapper = (Model.LibraryExtension.DrawingDocumentWrapper)drawing.DrawingDocument;
                    if (hide && tempView.m_drawingDocumentWrapper != null && tempView.m_drawingDocumentWrapper.DrawingDocument != null)
                    {
                        tempView.m_drawingDocumentWrapper.DrawingDocument.IsVisible = false;
                    }
                    changed = true;
                }
            }
            return changed;
        }

        /// <summary>
        /// Runs UpdateTempViewDrawingDocument for every index from ViewIndices. When
        /// notifyIfModified is set, it raises a DrawingDocument change for each view that had a
        /// document attached. Does nothing while unbound.
        /// </summary>
        private void UpdateAllTempViewDrawingDocuments(bool notifyIfModified, bool hide)
        {
            if (m_librarySegment == null) return;

            int[] viewIndices = ViewIndices;
            foreach (int viewIndex in viewIndices)
            {
                bool modified = UpdateTempViewDrawingDocument(viewIndex, hide);
                if (notifyIfModified & modified)
                {
                    RaiseViewPropertyChanged(viewIndex, "DrawingDocument");
                }
            }
        }

        /// <summary>
        /// When unbound, binding itself runs UpdateAllTempViewDrawingDocuments with hiding enabled,
        /// so the method returns right after binding. When already bound, the update and hiding are
        /// done directly.
        /// </summary>
        internal void UpdateAndHideAllTempViewDrawingDocuments(bool notifyIfModified)
        {
            if (m_librarySegment == null)
            {
                GetLibrarySegment(notifyIfModified, hideDrawingDocuments: true);
                return;

            }

            try
            {
                throw new Exception();
            }
            catch (Exception)
            {
            }

            UpdateAllTempViewDrawingDocuments(notifyIfModified, hide: true);
        }

        #endregion

        #region IPresenterItemAudioMedia implementation

        /// <summary>
        /// When bound, returns the library segment's list, which may be null until AddAudioComment
        /// creates it.
        /// </summary>
        public override AudioCommentList AudioCommentList
        {
            get
            {
                return m_librarySegment != null ? m_librarySegment.AudioComments : base.AudioCommentList;
            }
            set
            {
            }
        }

        /// <summary>
        /// Accepts only local file URIs. After binding and reaching the match's LibraryDocument, it
        /// stores a new AudioComment whose URL is the media-manager path: relative when the file is
        /// under the media root directory, absolute otherwise. The file's size is added to
        /// OveralMediaSizeInBytes and ModifiedDate is stamped. If the scene, match or document is
        /// missing, the call does nothing after the argument checks.
        /// </summary>
        public override void AddAudioComment(AudioComment audioComment, bool updateDB)
        {
            Renmevik.Common.Guard.ArgumentNull("audioComment", audioComment);
            if (audioComment.AudioURL.IsFile == false)
            {
                throw new PresenterModelException("Audio comment must be a \"local\" file");
            }

            if (GetLibrarySegment())
            {
                PIScene pIScene = Parent as PIScene;
                if (pIScene != null)
                {
                    PIMatch pIMatch = pIScene.Parent as PIMatch;
                    if (pIMatch != null)
                    {
                        LibraryDocument libraryDocument = pIMatch.LibraryDocument;
                        if (libraryDocument != null)
                        {
                            bool isMediaRootDirPath = m_presenterContext.MediaManager.IsRelativeToMediaRootDirBasePath(audioComment.AudioURL.LocalPath);
                            string mediaRelativePath = m_presenterContext.MediaManager.GetRelativePath(audioComment.AudioURL.LocalPath);
                            // A new object is stored instead of the caller's, so the library list
                            // never holds the caller's original local URL.
                            AudioComment audioCommentToAdd = new AudioComment();
                            audioCommentToAdd.AudioURL = new Uri(mediaRelativePath, isMediaRootDirPath ? UriKind.Relative : UriKind.Absolute);
                            if (!string.IsNullOrEmpty(audioComment.NameOrDescription))
                            {
                                audioCommentToAdd.NameOrDescription = audioComment.NameOrDescription;
                            }

                            if (m_librarySegment.AudioComments == null)
                            {
                                m_librarySegment.AudioComments = new AudioCommentList();
                            }

                            m_librarySegment.AudioComments.Add(audioCommentToAdd);

                            // Size is added only if the source file exists at this moment; a
                            // missing file still gets its comment entry.
                            if (File.Exists(audioComment.AudioURL.LocalPath))
                            {
                                var audioFileSize = new FileInfo(audioComment.AudioURL.LocalPath);
                                libraryDocument.OveralMediaSizeInBytes += audioFileSize.Length;
                            }
                            ModifiedDate = DateTime.UtcNow;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reverses AddAudioComment. It resolves the stored URL to a full path, subtracts that
        /// file's size from OveralMediaSizeInBytes, removes the comment and stamps ModifiedDate.
        /// </summary>
        public override void RemoveAudioComment(AudioComment audioComment, bool updateDB)
        {
            Renmevik.Common.Guard.ArgumentNull("audioComment", audioComment);
            if (GetLibrarySegment())
            {
                PIScene pIScene = Parent as PIScene;

                if (pIScene != null)
                {
                    PIMatch pIMatch = pIScene.Parent as PIMatch;
                    if (pIMatch != null)
                    {
                        LibraryDocument libraryDocument = pIMatch.LibraryDocument;
                        if (libraryDocument != null)
                        {
                            FileInfo fi = null;
                            string path = null;
                            // AddAudioComment stores relative URLs for files under the media root,
                            // so those are expanded through the media manager; absolute ones are
                            // used as they are.
                            if (audioComment.AudioURL.IsAbsoluteUri)
                            {
                                path = audioComment.AudioURL.OriginalString;
                            }
                            else
                            {
                                path = m_presenterContext.MediaManager.GetFullPath(audioComment.AudioURL.OriginalString);
                            }

                            Uri audioUri = new Uri(path);
                            if (audioUri.IsFile)
                            {
                                fi = new FileInfo(audioUri.LocalPath);
                                // A size is subtracted only when it is smaller than the current
                                // total, so the total stays positive. For example, a total of
                                // 1,000 bytes and a 300-byte file leave 700, while a 1,000-byte
                                // file leaves the total at 1,000.
                                if (fi.Exists && fi.Length < libraryDocument.OveralMediaSizeInBytes)
                                {
                                    libraryDocument.OveralMediaSizeInBytes -= fi.Length;
                                }
                            }
                            else
                            {
                                // Non-file URIs are treated as remote, and their size is read
                                // through PIMatch.GetRemoteFileSize.
                                long cloudFileSize = PIMatch.GetRemoteFileSize(audioUri.OriginalString);
                                if (cloudFileSize < libraryDocument.OveralMediaSizeInBytes)
                                {
                                    libraryDocument.OveralMediaSizeInBytes -= cloudFileSize;
                                }
                            }

                            // Removes the caller's instance; whether an equal but separate object
                            // matches depends on AudioCommentList's equality.
                            m_librarySegment.AudioComments.Remove(audioComment);
                            ModifiedDate = DateTime.UtcNow;
                        }
                    }
                }
            }
        }

        #endregion

        #region IPresenterItemMetadataInternal implementation

        /// <summary>
        /// When bound, returns the library signature, which the constructor and GetLibrarySegment
        /// make non-null; otherwise returns the base signature.
        /// </summary>
        public override AuthorSignature Signature
        {
            get
            {
                return m_librarySegment != null ? m_librarySegment.Signature : base.Signature;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        #endregion

        #region IPresenterItemMetadata implementation

        /// <summary>
        /// Adds a deep copy so the stored keyword is independent of the caller's instance. Requires
        /// a successful bind, then notifies about KeywordList and stamps ModifiedDate.
        /// </summary>
        public override void AddKeyword(Keyword keyword)
        {
            if (GetLibrarySegment())
            {
                Keyword addKeyword = new Keyword();
                keyword.DeepCopyTo(addKeyword);
                KeywordList.Add(addKeyword);
                RaisePropertyChanged("KeywordList");
                ModifiedDate = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Removes by a fresh deep copy, so the entry is found only if KeywordList matches keywords
        /// by value rather than by reference.
        /// </summary>
        public override void RemoveKeyword(Keyword keyword)
        {
            if (GetLibrarySegment())
            {
                Keyword removeKeyword = new Keyword();
                keyword.DeepCopyTo(removeKeyword);
                KeywordList.Remove(removeKeyword);
                RaisePropertyChanged("KeywordList");
                ModifiedDate = DateTime.UtcNow;
            }
        }

        #endregion

        #region IPresenterItemPlaybackMedia implementation

        /// <summary>
        /// Views are not counted while the parent match is being edited.
        /// </summary>
        public override void IncrementTotalViewCount(bool updateDB)
        {
            if (IsMatchEditing)
            {
                return;
            }
            base.IncrementTotalViewCount(updateDB);
        }

        #endregion

        #region IPresenterItemMedia Thumbnail implementation

        /// <summary>
        /// Turns the stored thumbnail value (a media-relative path or an empty string) into the
        /// path returned by GetProcessedPath.
        /// </summary>
        public override string GetThumbnail(int viewIndex)
        {
            string thumbnail = GetLowLevelThumbnail(viewIndex);
            string fullPath = GetProcessedPath(thumbnail, null);
            return fullPath;
        }

        /// <summary>
        /// A null URI clears the thumbnail and may delete its file; a non-null URI replaces it.
        /// </summary>
        public override void SetThumbnail(int viewIndex, Uri imageMedia)
        {
            if (imageMedia != null)
            {
                DoSetImageMedia(viewIndex, imageMedia, ImageMediaUsage.Thumbnail);
            }
            else
            {
                DoResetImageMedia(viewIndex, ImageMediaUsage.Thumbnail, true);
            }
        }

        public override void ResetThumbnail(int viewIndex)
        {
            DoResetImageMedia(viewIndex, ImageMediaUsage.Thumbnail, true);
        }

        /// <summary>
        /// Clears each view's thumbnail, including view 0, with file deletion enabled.
        /// </summary>
        public override void ResetAllThumbnails()
        {
            int[] viewIndices = ViewIndices;
            foreach (int viewIndex in viewIndices)
            {
                ResetThumbnail(viewIndex);
            }
        }

        #endregion

        #region IPresenterItemMedia DrawingImage implementation

        /// <summary>
        /// Unlike GetThumbnail, the stored drawing URL is processed with isNotImagePath set.
        /// </summary>
        public override string GetDrawingImage(int viewIndex)
        {
            var drawingUrl = GetLowLevelDrawingUrl(viewIndex);
            string fullPath = GetProcessedPath(drawingUrl, null, isNotImagePath: true);
            return fullPath;
        }

        /// <summary>
        /// A null URI clears the drawing image and may delete its file; a non-null URI replaces it.
        /// </summary>
        public override void SetDrawingImage(int viewIndex, Uri imageMedia)
        {
            if (imageMedia != null)
            {
                DoSetImageMedia(viewIndex, imageMedia, ImageMediaUsage.DrawingUrl);
            }
            else
            {
                DoResetImageMedia(viewIndex, ImageMediaUsage.DrawingUrl, true);
            }
        }

        public override void ResetDrawingImage(int viewIndex)
        {
            DoResetImageMedia(viewIndex, ImageMediaUsage.DrawingUrl, true);
        }

        /// <summary>
        /// Clears each view's drawing image, including view 0, with file deletion enabled.
        /// </summary>
        public override void ResetAllDrawingImages()
        {
            int[] viewIndices = ViewIndices;
            foreach (int viewIndex in viewIndices)
            {
                ResetDrawingImage(viewIndex);
            }
        }

        #endregion

        #region IPresenterItemMultiViewInternal implementation

        /// <summary>
        /// On a bound segment, makes sure a DeviceTrackProperty exists for every positive index in
        /// viewIndices. Index 0 needs no entry because the primary view lives on the segment
        /// itself. Unbound segments and an empty array are ignored.
        /// </summary>
        public override void CreateViews(int[] viewIndices)
        {
            if (m_librarySegment == null)
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                return;
            }

            if (viewIndices.Length == 0)
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                return;
            }

            for (int i = 0; i < viewIndices.Length; i++)
            {
                var viewIndex = viewIndices[i];
                if (viewIndex > 0)
                {
                    if (m_librarySegment.SecundaryTracksProperties == null)
                    {
                        m_librarySegment.SecundaryTracksProperties = new DeviceTrackProperties();
                    }
                    DeviceTrackProperty dtp = m_librarySegment.SecundaryTracksProperties.FindOrCreateItem(viewIndex);
                    if (viewIndex != dtp.DeviceTrackIndex)
                    {
                        try
                        {
                            throw new Exception();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        #endregion

        #region IPresenterItemMultiView implementation

        /// <summary>
        /// For a bound segment, lists 0 followed by each secondary track's DeviceTrackIndex in
        /// collection order; for example, tracks 2 and 5 give [0, 2, 5]. Without secondary tracks,
        /// the shared g_viewIndices0 is returned. Unbound items use the base list.
        /// </summary>
        public override int[] ViewIndices
        {
            get
            {
                if (m_librarySegment == null)
                {
                    return base.ViewIndices;
                }

                DeviceTrackProperties dtps = m_librarySegment.SecundaryTracksProperties;
                if (dtps == null)
                {
                    return g_viewIndices0;
                }

                int count = 1 + dtps.Count;
                int[] viewIndices = new int[count];

                viewIndices[0] = 0;
                int k = 1;
                foreach (var dtp in dtps)
                {
                    viewIndices[k++] = dtp.DeviceTrackIndex;
                }

                return viewIndices;
            }
        }

        #endregion

        #region IPresenterItemColor implementation

        /// <summary>
        /// The library stores the color as the enum member name, and null means INVALID. If the
        /// stored text does not parse, TryParse leaves c at default(ColorTag), the enum's zero
        /// value, which is not necessarily INVALID.
        /// </summary>
        public override ColorTag Color
        {
            get
            {
                if (m_librarySegment != null)
                {
                    ColorTag c = ColorTag.INVALID;
                    if (!string.IsNullOrEmpty(m_librarySegment.Color))
                    {
                        Enum.TryParse(m_librarySegment.Color, out c);
                    }
                    return c;
                }
                return base.Color;
            }
            set
            {
                if (GetLibrarySegment())
                {
                    // INVALID is written as null, so an unset color and an invalid one look the
                    // same in the library data.
                    if (value == ColorTag.INVALID)
                    {
                        m_librarySegment.Color = null;
                    }
                    else
                    {
                        m_librarySegment.Color = value.ToString();
                    }
                    base.Color = value;
                    ModifiedDate = DateTime.UtcNow;
                }
            }
        }

        #endregion

        #region IPresenterItemTemplate implementation

        /// <summary>
        /// Delegates to a checker supplied by the presenter item factory, and returns false when no
        /// checker is registered.
        /// </summary>
        public override bool HasDefaultName
        {
            get
            {
                return m_presenterContext.GlobalCacheManager.PresenterItemFactory.DefaultNameCheckerForPISegment != null && m_presenterContext.GlobalCacheManager.PresenterItemFactory.DefaultNameCheckerForPISegment(this);
            }
        }

        #endregion

        #region IPresenterItemPersist implementation

        /// <summary>
        /// Only unbound items persist through the base class. A bound segment writes nothing here,
        /// because its setters have already put their changes into the library segment object.
        /// </summary>
        public override void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination)
        {
            if (m_librarySegment == null)
            {
                base.UpdateDB(presenterItemPropertyEnumCombination);
                return;
            }
        }

        public override void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination, IDocumentFastUpdateHint hint)
        {
        }

        #endregion

        #region IPresenterItemRemotePersist implementation

        /// <summary>
        /// Entering edit mode means binding. Binding also attaches existing drawing documents to
        /// temp views and raises notifications for them.
        /// </summary>
        public void EnterEditMode()
        {
            GetLibrarySegment();
        }

        #endregion

        #region library segment accessor

        /// <summary>
        /// Default binding notifies about attached drawing documents without hiding them.
        /// </summary>
        private bool GetLibrarySegment()
        {
            return GetLibrarySegment(true, false);
        }

        /// <summary>
        /// Binds m_librarySegment on the first success and returns true at once on every later
        /// call. Binding needs a parent scene, a PIMatch above it with a LibraryDocument, a
        /// positive Id and the match in editing mode. If any condition fails it returns false and
        /// leaves the item unbound, so a later call can try again.
        /// </summary>
        private bool GetLibrarySegment(bool notify, bool hideDrawingDocuments)
        {
            if (m_librarySegment == null)
            {
                if (ParentScene == null)
                {
                    try
                    {
                        throw new Exception();
                    }
                    catch (Exception)
                    {
                    }
                    return false;
                }
                PIMatch pIMatch = ParentScene.ParentMatch as PIMatch;

                if (pIMatch == null)
                {
                    try
                    {
                        throw new Exception();
                    }
                    catch (Exception)
                    {
                    }
                    return false;
                }
                LibraryDocument libraryDocument = pIMatch.LibraryDocument;

                if (libraryDocument == null)
                {
                    try
                    {
                        throw new Exception();
                    }
                    catch (Exception)
                    {
                    }
                    return false;
                }

                if (Id > 0)
                {
                    if (pIMatch.IsEditing)
                    {
                        // While m_librarySegment is still null, CueIn, CueOut and Name here read
                        // the base values, so the search matches against the presenter's own copy.
                        // The first search also requires the same creation date. The fallback
                        // drops that condition, so if several segments share cue points, name and
                        // scene, the first in the list wins.
                        m_librarySegment = libraryDocument.Segments.Find(x =>
                            x.CueIn == CueIn &&
                            x.CueOut == CueOut &&
                            x.Signature != null && x.Signature.CreationDate == CreatedDate &&
                            x.Name == Name &&
                            x.Scene == ((PIScene)ParentScene).LibraryScene);
                        if (m_librarySegment == null)
                        {
                            m_librarySegment = libraryDocument.Segments.Find(x =>
                                x.CueIn == CueIn &&
                                x.CueOut == CueOut &&
                                x.Name == Name &&
                                x.Scene == ((PIScene)ParentScene).LibraryScene);
                        }
                        // The signature is created when missing because the ModifiedDate accessors
                        // dereference it.
                        if (m_librarySegment != null && m_librarySegment.Signature == null)
                        {
                            m_librarySegment.Signature = new AuthorSignature();
                        }
                        // Runs even when no segment was found; UpdateAllTempViewDrawingDocuments
                        // then returns at once because the item is still unbound.
                        UpdateAllTempViewDrawingDocuments(notify, hideDrawingDocuments);
                        return m_librarySegment != null;
                    }
                    else
                    {
                        try
                        {
                            throw new Exception();
                        }
                        catch (Exception)
                        {
                        }
                        return false;
                    }
                }
                else
                {
                    try
                    {
                        throw new Exception();
                    }
                    catch (Exception)
                    {
                    }
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region viewIndex-based image accessors (helpers)

        /// <summary>
        /// Returns the stored thumbnail string for a view: from the segment for view 0, or from the
        /// matching DeviceTrackProperty otherwise. A missing value gives an empty string, except
        /// that a segment with no secondary tracks at all gives null for non-zero views. Unbound
        /// items use the base thumbnail.
        /// </summary>
        private string GetLowLevelThumbnail(int viewIndex)
        {
            string s = String.Empty;
            if (m_librarySegment != null)
            {
                if (viewIndex == 0)
                {
                    if (!string.IsNullOrEmpty(m_librarySegment.Thumbnail))
                    {
                        return m_librarySegment.Thumbnail;
                    }
                    return s;
                }
                else
                {
                    if (m_librarySegment.SecundaryTracksProperties == null)
                    {
                        return null;
                    }
                    DeviceTrackProperty dtp = m_librarySegment.SecundaryTracksProperties.FindTrackIndex(viewIndex);
                    if (dtp == null)
                    {
                        return s;
                    }
                    if (!string.IsNullOrEmpty(dtp.Thumbnail))
                    {
                        return dtp.Thumbnail;
                    }
                    return s;
                }
            }
            else
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                string thumbnail = base.GetThumbnail(viewIndex);
                return thumbnail;
            }
        }

        /// <summary>
        /// Writes the thumbnail for a view on a bound segment and creates the secondary track entry
        /// when needed. A null thumbnail clears the value but keeps the entry. Ignored when
        /// unbound.
        /// </summary>
        private void SetLowLevelThumbnail(int viewIndex, string thumbnail)
        {
            if (m_librarySegment == null)
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                return;
            }

            if (viewIndex == 0)
            {
                m_librarySegment.Thumbnail = thumbnail;
                return;
            }
            else
            {
                if (m_librarySegment.SecundaryTracksProperties == null)
                {
                    m_librarySegment.SecundaryTracksProperties = new DeviceTrackProperties();
                }
                DeviceTrackProperty dtp = m_librarySegment.SecundaryTracksProperties.FindOrCreateItem(viewIndex);
                dtp.Thumbnail = thumbnail;
            }
        }

        /// <summary>
        /// Reads the drawing ImageUri without creating library objects, and returns null when the
        /// view has no drawing or no image. Unbound items convert the base drawing image path into
        /// a Uri.
        /// </summary>
        private Uri GetLowLevelDrawingUrl(int viewIndex)
        {
            if (m_librarySegment != null)
            {
                Renmevik.Library.Base.Drawing drawing = GetOrCreateLibraryDrawing(viewIndex, createDtp: false, createDrawing: false, createDrawingDocument: false);
                if (drawing == null)
                {
                    return null;
                }

                if (drawing.ImageUri != null)
                {
                    return drawing.ImageUri;
                }
                return null;
            }
            else
            {
                var path = base.GetDrawingImage(viewIndex);
                if (string.IsNullOrEmpty(path))
                {
                    return null;
                }
                else
                {
                    var uri = new Uri(path);
                    return uri;
                }
            }
        }

        /// <summary>
        /// Stores the URI on the view's Drawing, creating the track entry and the Drawing if needed
        /// but not a drawing document. Ignored when unbound.
        /// </summary>
        private void SetLowLevelDrawingUrl(int viewIndex, Uri drawingUrl)
        {
            if (m_librarySegment == null)
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                return;
            }

            Renmevik.Library.Base.Drawing drawing = GetOrCreateLibraryDrawing(viewIndex, createDtp: true, createDrawing: true, createDrawingDocument: false);
            if (drawing == null)
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                return;
            }

            drawing.ImageUri = drawingUrl;
        }

        #endregion

        #region private methods implementation

        /// <summary>
        /// Replaces a view's image with a local file. It first checks that the URI is a file and
        /// that the bound segment can reach the LibraryDocument. It then clears the old entry
        /// through DoResetImageMedia, stores the new media-relative value, adds the new file's size
        /// to OveralMediaSizeInBytes and stamps ModifiedDate. Only drawing-image changes raise a
        /// DrawingUrl view event.
        /// </summary>
        private void DoSetImageMedia(int viewIndex, Uri imageMedia, ImageMediaUsage usage)
        {
            if (imageMedia == null || !imageMedia.IsFile)
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                return;
            }

            if (m_librarySegment == null)
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                return;
            }

            // Scene and match are reached through Parent here, while GetLibrarySegment goes
            // through ParentScene.
            PIScene pIScene = Parent as PIScene;
            if (pIScene == null)
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                return;
            }

            PIMatch pIMatch = pIScene.Parent as PIMatch;
            if (pIMatch == null)
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                return;
            }

            LibraryDocument libraryDocument = pIMatch.LibraryDocument;
            if (libraryDocument == null)
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                return;
            }

            if (usage == ImageMediaUsage.DrawingUrl)
            {
                var temp = GetLowLevelDrawingUrl(viewIndex);
                var mediaRelativeUri = m_presenterContext.MediaManager.GetRelativeUri(imageMedia);
                // The old file may be deleted only when the new relative URI differs, so setting
                // the same image again keeps the file that is about to be referenced. Its size is
                // still subtracted by the reset and then added back below.
                bool changed = temp != mediaRelativeUri;
                DoResetImageMedia(viewIndex, usage, changed);
                SetLowLevelDrawingUrl(viewIndex, mediaRelativeUri);
            }
            else if (usage == ImageMediaUsage.Thumbnail)
            {
                string thumbnail = GetLowLevelThumbnail(viewIndex);
                string mediaRelativePath = m_presenterContext.MediaManager.GetRelativePath(imageMedia.LocalPath);
                // Same comparison for thumbnails, done on relative path strings.
                bool changed = thumbnail != mediaRelativePath;
                DoResetImageMedia(viewIndex, usage, changed);
                SetLowLevelThumbnail(viewIndex, mediaRelativePath);
            }

            // Size is added only if the caller's file exists at this moment.
            if (System.IO.File.Exists(imageMedia.LocalPath))
            {
                var imageMediaFile = new FileInfo(imageMedia.LocalPath);
                libraryDocument.OveralMediaSizeInBytes += imageMediaFile.Length;
            }
            ModifiedDate = DateTime.UtcNow;

            if (usage == ImageMediaUsage.DrawingUrl)
            {
                RaiseViewPropertyChanged(viewIndex, "DrawingUrl");
            }
        }

        /// <summary>
        /// Clears a view's thumbnail or drawing image. The current full path comes from
        /// GetThumbnail or GetDrawingImage; an empty path means nothing is stored, and the method
        /// ends. Otherwise the slot is set to null, the image's size is subtracted from
        /// OveralMediaSizeInBytes under the same smaller-than-total rule as audio comments, and
        /// ModifiedDate is stamped.
        /// </summary>
        private void DoResetImageMedia(int viewIndex, ImageMediaUsage usage, bool deleteMedia)
        {
            string imagePath = null;
            if (usage == ImageMediaUsage.DrawingUrl)
            {
                imagePath = GetDrawingImage(viewIndex);
            }
            else if (usage == ImageMediaUsage.Thumbnail)
            {
                imagePath = GetThumbnail(viewIndex);
            }
            if (String.IsNullOrEmpty(imagePath)) return;

            if (m_librarySegment == null)
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                return;
            }

            PIScene pIScene = Parent as PIScene;
            if (pIScene == null)
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                return;
            }

            PIMatch pIMatch = pIScene.Parent as PIMatch;
            if (pIMatch == null)
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                return;
            }

            LibraryDocument libraryDocument = pIMatch.LibraryDocument;
            if (libraryDocument == null)
            {
                try
                {
                    throw new Exception();
                }
                catch (Exception)
                {
                }
                return;
            }

            if (usage == ImageMediaUsage.DrawingUrl)
            {
                // Clearing sets the stored value to null but keeps the Drawing or track entry that
                // held it.
                SetLowLevelDrawingUrl(viewIndex, null);
            }
            else if (usage == ImageMediaUsage.Thumbnail)
            {
                SetLowLevelThumbnail(viewIndex, null);
            }

            FileInfo imageMediaFile = null;
            // Paths starting with http: or https: are sized remotely; anything else is treated as
            // a local file path.
            if (imagePath.StartsWith("http:") || imagePath.StartsWith("https:"))
            {
                long cloudFileSize = PIMatch.GetRemoteFileSize(imagePath);
                if (cloudFileSize < libraryDocument.OveralMediaSizeInBytes)
                {
                    libraryDocument.OveralMediaSizeInBytes -= cloudFileSize;
                }
            }
            else
            {
                imageMediaFile = new FileInfo(imagePath);
                if (imageMediaFile.Exists && imageMediaFile.Length < libraryDocument.OveralMediaSizeInBytes)
                {
                    libraryDocument.OveralMediaSizeInBytes -= imageMediaFile.Length;
                }
            }

            ModifiedDate = DateTime.UtcNow;

            if (usage == ImageMediaUsage.DrawingUrl)
            {
                RaiseViewPropertyChanged(viewIndex, "DrawingUrl");
            }

            // Deletion happens only for local files whose directory equals the match's
            // MediaRootDir exactly, so files elsewhere or in subfolders are kept. Remote images
            // are never deleted because imageMediaFile stays null for them. A failed delete is
            // ignored, which leaves the file on disk after its entry is already gone.
            if (deleteMedia && imageMediaFile != null && imageMediaFile.Exists)
            {
                if (imageMediaFile.DirectoryName == pIMatch.MediaRootDir)
                {
                    try
                    {
                        imageMediaFile.Delete();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        #endregion

    }
}
