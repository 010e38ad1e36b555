using Renmevik.Library.Base;
using Renmevik.Model.Drawing;
using IDocument = Renmevik.Model.Drawing.IDocument;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// The drawing of the scene being recorded: the drawing document shown over the video and
    /// the images it uses.
    /// </summary>
    public interface ISceneDrawingControl : IControlInterface
    {
        /// <summary>
        /// Null when there is no scene yet.
        /// </summary>
        MediaProperties MediaProperties { get; }
        void SetSceneDrawing(IDocument document);
        /// <summary>
        /// Adds nothing when the scene already holds the image.
        /// </summary>
        void AddImageResource(IImageResource image);
        void RemoveImageResource(string id);
    }
}
