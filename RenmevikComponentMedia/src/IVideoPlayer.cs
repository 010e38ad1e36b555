/*
 * Contract for a player that is connected, disconnected and reset, and given a document to play or
 * to preload. It sets a view configuration per section index and reports a section's enabled view.
 * It builds a drawing document for a sector and view on an absolute or relative timeline, repaints
 * synchronously or asynchronously, and gives a download manager per section.
 */
using Renmevik.Model.Presenter;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// A player of a presenter document: connecting, the document, its views and repainting.
    /// </summary>
    public interface IVideoPlayer
    {
        void Connect();
        void Disconnect();
        bool IsConnected { get; }
        void Reset();
        void SetDocument(IPresenterItemDocument document);
        void PreloadDocument(IPresenterItemDocument document);
        void SetViewConfiguration(int sectionIndex, ViewConfiguration viewConfiguration);
        int GetEnabledViewIndex(IPresenterItemSection section);
        Renmevik.Model.Drawing.IDocument GetCompositionDrawingDocument(IPresenterItemSector sector, int viewIndex, bool absoluteTimeline);
        void RepaintVideo();
        void RepaintVideo(bool bAsync);
        bool IsVideoReady();
        IProgressiveDownloadManager GetProgressiveDownloadManager(IPresenterItemSection section);
    }
}
