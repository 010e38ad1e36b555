/*
 * Declares the drawing back end that renders a tree of visual objects under a root group, together
 * with an editable text object that reports its edited text and editing state. Callers bracket a
 * frame with BeginDrawing and EndDrawing, wrap groups in paired begin and end calls, and push and
 * pop transforms and clipping per group. Leaf draws for images, video, live video, shapes and text
 * are issued between these. Visual objects are attached to and detached from parent groups through
 * the device.
 */
using System;
using System.Collections.Generic;
using Renmevik.Component.Media;
using Renmevik.Math;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.MediaCore
{
    public interface IEditableTextVisualObject : ITextVisualObject, IVisualObject, IDisposable
    {
        string EditedText { get; }
        bool HasEditingStarted { get; }
        bool HasEditingEnded { get; }
    }

    public interface IDrawingDevice : IDisposable
    {
        IGroupVisualObject RootVisualObject { get; }

        void AddVisualObjectToParent(IVisualObject visualObjectToAdd, IGroupVisualObject parent);
        void RemoveVisualObjectFromParent(IVisualObject visualObjectToRemove, IGroupVisualObject parent);

        bool IsVisualObjectAddedToParent(IVisualObject visualObject, IGroupVisualObject parent);

        bool BeginDrawing();
        void EndDrawing();

        /// <summary>
        /// Pushes and pops take the group they belong to; pair each PushTransform or PushClipping
        /// with the matching pop for the same group.
        /// </summary>
        void PushTransform(IGroupVisualObject groupVisualObject, Matrix3 transform);
        void PopTransform(IGroupVisualObject groupVisualObject);

        void PushClipping(IGroupVisualObject groupVisualObject, Rect2 clipViewPort, Rect2 clipViewBox);
        void PopClipping(IGroupVisualObject groupVisualObject);

        void BeginDrawGroup(IGroupVisualObject groupVisualObject);
        void EndDrawGroup(IGroupVisualObject groupVisualObject);

        void BeginDrawVideoComposition(IVideoCompositionVisualObject videoCompositionVisualObject, long start, long end, Rect2 destRect);
        void EndDrawVideoComposition(IVideoCompositionVisualObject videoCompositionVisualObject);

        void DrawImage(IImageVisualObject imageVisualObject, Rect2 srcRect, Rect2 destRect);
        /// <summary>
        /// Unlike the other draw calls, DrawVideo returns a bool, and it takes a start, end and
        /// position alongside the source and destination rectangles.
        /// </summary>
        bool DrawVideo(IVideoVisualObject videoVisualObject, long start, long end, long position, Rect2 srcRect, Rect2 destRect);

        void DrawLiveVideo(ILiveVideoVisualObject liveVideoVisualObject, Rect2 srcRect, Rect2 destRect, VideoOrientation orientation);

        void DrawLine(IShapeVisualObject shapeVisualObject, Vector2 p0, Vector2 p1, LineAttribute lineAttribute);
        void DrawRectangle(IShapeVisualObject shapeVisualObject, Rect2 rect, LineAttribute lineAttribute, FillAttribute fillAttribute);
        void DrawEllipse(IShapeVisualObject shapeVisualObject, Vector2 center, double radiusX, double radiusY, LineAttribute lineAttribute, FillAttribute fillAttribute);
        void DrawArc(IShapeVisualObject shapeVisualObject, Vector2 center, double radius, double startAngle, double endAngle, LineAttribute lineAttribute, FillAttribute fillAttribute);

        void DrawPolyline(IShapeVisualObject shapeVisualObject, List<Vector2> points, LineAttribute lineAttribute, FillAttribute fillAttribute, bool close);

        void DrawText(ITextVisualObject textVisualObject, string text, Vector2 p, Vector2 textBoxSize, double angle, TextAttribute textAttribute, bool editable);

        /// <summary>
        /// Takes the same arguments as DrawText but returns a TextRectDescriptor instead of
        /// drawing, so text layout can be measured with exactly the inputs later used to draw it.
        /// </summary>
        TextRectDescriptor MeasureText(ITextVisualObject textVisualObject, string text, Vector2 p, Vector2 textBoxSize, double angle, TextAttribute textAttribute, bool editable);

        void HideVisualObject(IVisualObject visualObject);
    }
}
