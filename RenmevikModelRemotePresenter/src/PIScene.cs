using System;
using System.Collections.Generic;
using Renmevik.Model.WebPresenter;
using Renmevik.Model.PresenterCommon;
using Renmevik.Library.Base;
using Renmevik.Model.LibraryExtension;
using Renmevik.Model.Drawing;
using Renmevik.Model.Presenter;
using IDocument = Renmevik.Model.Drawing.IDocument;

namespace Renmevik.Model.RemotePresenter
{
    public class PIScene : Renmevik.Model.WebPresenter.PIScene
    {
        /// <summary>
        /// Scene that keeps drawings in a temporary per-view map until its match document is
        /// loaded, then hands them to the library scene.
        /// </summary>
        private Scene m_libraryScene;
        private Dictionary<int, IDocument> m_tempDrawingDocumentMap = new Dictionary<int, IDocument>();

        internal PIScene(Configuration configuration)
            : base(configuration)
        {
        }

        internal PIScene(SceneBasic sceneBasic, long poolId, long collectionId, long matchId, Configuration configuration)
            : base(sceneBasic, poolId, collectionId, matchId, configuration)
        {
        }

        internal Scene LibraryScene
        {
            get
            {
                if (GetLibraryScene() == false)
                {
                    return null;
                }

                return m_libraryScene;
            }
        }

        protected override Int64 GetSceneSynchOffset()
        {
            if (m_libraryScene != null)
            {
                return m_libraryScene.SynchTimeOffset.Ticks;
            }

            return 0;
        }


        public override void AddSegment(IPresenterItemSegment piSegment)
        {
            // Throws if the parent is not a PIMatch or its document cannot be loaded, since the
            // result is used without a null check.
            var m_libraryDocument = (this.ParentMatch as PIMatch).LibraryDocument;

            this.AddChild(piSegment);
            piSegment.Parent = this;

            // The segment is kept in both the presenter tree and the document's segment list, and
            // must stay in step in both.
            m_libraryDocument.Segments.Add(((piSegment as PISegment).LibrarySegment));
            (piSegment as PISegment).LibrarySegment.Scene = this.LibraryScene;

            // Update the modified time of the parent, so caches know to update
            this.ModifiedDate = DateTime.UtcNow;
        }

        public override void RemoveSegment(IPresenterItemSegment piSegment)
        {
            var m_libraryDocument = (this.ParentMatch as PIMatch).LibraryDocument;

            // Thumbnails and drawing images are reset before the segment leaves the tree, while it
            // still has its parent.
            piSegment.ResetAllThumbnails();
            piSegment.ResetAllDrawingImages();

            this.RemoveChild(piSegment);

            m_libraryDocument.Segments.Remove(((piSegment as PISegment).LibrarySegment));

            // Update the modified time of the parent, so caches know to update
            this.ModifiedDate = DateTime.UtcNow;
        }

        public override bool HasViewDrawingDocument(int viewIndex)
        {
            if (m_libraryScene != null)
            {
                var documentBase = this.GetViewDrawingDocument(viewIndex);

                return documentBase != null;
            }
            else
            {
                // this is a new scene not yet added to a match => use the temp map of drawings
                IDocument document;

                if (m_tempDrawingDocumentMap.TryGetValue(viewIndex, out document))
                {
                    return true;
                }

                return false;
            }
        }


        public override IDocument GetViewDrawingDocument(int viewIndex)
        {
            if (m_libraryScene != null)
            {
                var deviceTrackProperty = m_libraryScene.DeviceTrackProperties.FindTrackIndex(viewIndex);
                if (deviceTrackProperty == null)
                {
                    return null;
                }

                var drawing = deviceTrackProperty.Drawing;
                if (drawing == null)
                {
                    return null;
                }

                var document = drawing.DrawingDocument;
                if (document == null)
                {
                    return null;
                }

                // A direct cast throws on a different type instead of yielding null, so the check
                // below only guards the null case.
                var aggregatingDocument = (DrawingDocumentWrapper)document;
                if (aggregatingDocument == null)
                {
                    return null;
                }

                return aggregatingDocument.DrawingDocument;
            }
            else
            {
                // this is a new scene not yet added to a match => use the temp map of drawings
                IDocument document;

                if (m_tempDrawingDocumentMap.TryGetValue(viewIndex, out document))
                {
                    return document;
                }

                return null;
            }
        }


        public override void SetViewDrawingDocument(int viewIndex, IDocument document)
        {
            if (m_libraryScene != null)
            {
                bool libraryNotYetCreated = false;

                var deviceTrackProperty = m_libraryScene.DeviceTrackProperties.FindOrCreateItem(viewIndex);
                var drawing = deviceTrackProperty.Drawing;

                if (drawing == null)
                {
                    drawing = new Library.Base.Drawing();
                    deviceTrackProperty.Drawing = drawing;

                    libraryNotYetCreated = true;
                }

                if (drawing.DrawingDocument == null)
                {
                    drawing.DrawingDocument = new DrawingDocumentWrapper();

                    libraryNotYetCreated = true;
                }

                var wrapper = (DrawingDocumentWrapper)(drawing.DrawingDocument);

                wrapper.DrawingDocument = document;

                // This is necessary because
                // the Wrapper of a new Drawing data structure could not exist
                var sectionView = this.GetSectionView(viewIndex);
                if (sectionView != null)
                {
                    sectionView.DrawingDocument = document;
                }

                RaiseViewPropertyChanged(viewIndex, "DrawingDocument");

                if (this.Parent is PIMatch)
                    (this.Parent as PIMatch).ModifiedDate = DateTime.UtcNow;
            }
            else
            {
                // this is a new scene not yet added to a match => use the temp map of drawings
                m_tempDrawingDocumentMap[viewIndex] = document;

                var sectionView = this.GetSectionView(viewIndex);
                if (sectionView != null)
                {
                    sectionView.DrawingDocument = document;
                }

                RaiseViewPropertyChanged(viewIndex, "DrawingDocument");
            }
        }

        /// <summary>
        /// Runs once per scene when the match document loads; after it the temp map is null and
        /// only library drawings are used.
        /// </summary>
        internal void GetLibrarySceneAndUpdateAndHideAllTempViewDrawingDocuments(bool notifyIfModified)
        {
            System.Diagnostics.Debug.Assert(m_libraryScene == null); // there should be no library document already set

            if (m_libraryScene != null)
            {
                try { throw new Exception(); }
                catch (Exception) { }
            }

            System.Diagnostics.Debug.Assert(m_tempDrawingDocumentMap != null);
            // maps should exist and memory is not cleared yet
            if ( m_tempDrawingDocumentMap == null ) 
            {
                try { throw new Exception(); }
                catch (Exception) { }
            }

            GetLibraryScene();

            
            var viewIndices = this.ViewIndices;


            // make sure MediaPlayerManager clean up (note that setting the drawing documents will do it, but it won't if there are no temporary drawings)
            foreach (int viewIndex in viewIndices)
            {
                // Sent for every view, because cleanup only happens elsewhere when a temp drawing
                // is set.
                RaiseViewPropertyChanged(viewIndex, "DrawingDocument_SetCheckPoint");
            }


            // map any tempDrawingDocument to actual ViewDrawingDocument, for example to take into account any changes made to a document made on the phone while it was not synched yet
            foreach (int viewIndex in viewIndices)
            {
                IDocument tempDrawingDocument = null;

                if (m_tempDrawingDocumentMap != null)
                {
                    m_tempDrawingDocumentMap.TryGetValue(viewIndex, out tempDrawingDocument);
                }

                IDocument remoteDrawingDocument = this.GetViewDrawingDocument(viewIndex);
                if (remoteDrawingDocument != null)
                {
                    // remote computer might have changes and not saved it live => make sure it's not visible
                    remoteDrawingDocument.IsVisible = false;

                    if (Settings.MergeTempIntoLibrarySceneDrawingsOnRemoteDocuments==true && tempDrawingDocument != null)
                    {
                        // append temp drawings to remote drawings (i.e. append comments created on phone within annotations and have them merged in the remote Drawing)
                        NodeList nodes = new NodeList();
                        // Children are copied out and the temp group cleared before moving, so
                        // each node ends up with a single parent.
                        nodes.AddRange(((IGroup)tempDrawingDocument).Children);
                        ((IGroup)tempDrawingDocument).Clear();

                        foreach (INode node in nodes)
                        {
                            ((IGroup)remoteDrawingDocument).AddChild(node);	// move the node itself to avoid duplicates
                        }
                    }
                }
                else
                {
                    // use the temp drawings for the scene
                    if (tempDrawingDocument != null)
                    {
                        // The library scene is already bound, so this writes into the library
                        // document rather than the temp map.
                        this.SetViewDrawingDocument(viewIndex, tempDrawingDocument);
                    }
                }
            }

            // we are done mapping temp drawings to library scene drawings, so clear the temp map of any drawing document
            m_tempDrawingDocumentMap = null;

            UpdateAllTempViewDrawingDocumentsProtected(notifyIfModified);
        }



        public override String MediaRootDir
        {
            get
            {
                return ((this.ParentMatch as PIMatch) as PIMatch).MediaRootDir;
            }
        }

        public override bool IsEditable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Binds by position: the scene's index in the match's SceneList picks the document scene,
        /// so both lists must share the same order and length.
        /// </summary>
        private bool GetLibraryScene()
        {
            if (m_libraryScene == null)
            {
                var m_libraryDocument = (this.ParentMatch as PIMatch).LibraryDocument;

                int index = this.ParentMatch.SceneList.IndexOf(this);

                m_libraryScene = m_libraryDocument.Scenes[index];
            }

            return true;
        }

    }
}
