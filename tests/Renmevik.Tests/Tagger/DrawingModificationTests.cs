/*
 * Checks that the modification manager counts a real change of the drawing's content since its
 * last checkpoint, and does not count a change of selection. A minimal owner keeps one document
 * per view index and exposes only view 0, which is the view the selector points the manager at.
 */
using System.Collections.Generic;
using Renmevik.Math;
using Renmevik.Model.Drawing;
using Renmevik.ViewModel.Tagger;
using Xunit;

namespace Renmevik.Tests.Tagger
{
    public class DrawingModificationTests
    {
        /// <summary>
        /// An in-memory owner with a single view. A view that has never been set reads as null.
        /// </summary>
        class Owner : IMultiViewDrawingDocumentOwner
        {
            readonly Dictionary<int, IDocument> m_documents = new Dictionary<int, IDocument>();
            public int[] ViewIndices => new[] { 0 };
            public IDocument GetViewDrawingDocument(int viewIndex) => m_documents.TryGetValue(viewIndex, out var d) ? d : null;
            public void SetViewDrawingDocument(int viewIndex, IDocument document) => m_documents[viewIndex] = document;
            public bool HasViewDrawingDocument(int viewIndex) => m_documents.ContainsKey(viewIndex);
        }

        [Fact]
        public void OnlyARealChangeOfTheDrawingCountsAsAModificationNotASelection()
        {
            var document = new Document();
            var rect = new Rectangle(new Vector2(1, 1), new Vector2(3, 3));
            document.AddChild(rect);
            var owner = new Owner();
            owner.SetViewDrawingDocument(0, document);
            var manager = new DrawingDocumentModificationManager(new DrawingDocumentSelector(owner, 0));
            manager.SetCheckPoint();

            // Selecting the rectangle only flips its IsSelected flag, so the manager must still
            // see no change since the checkpoint.
            rect.IsSelected = true;
            Assert.False(manager.HasDrawingDocumentChanged());

            document.AddChild(new Line(new Vector2(0, 0), new Vector2(5, 5)));
            Assert.True(manager.HasDrawingDocumentChanged());

            // A new checkpoint takes the document with the added line as its baseline, so the line
            // no longer counts as a change.
            manager.SetCheckPoint();
            Assert.False(manager.HasDrawingDocumentChanged());
        }
    }
}
