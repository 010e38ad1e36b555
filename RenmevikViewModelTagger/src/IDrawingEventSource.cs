using System;
using Renmevik.Math;
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Char pressed event handler signature
    /// </summary>
    /// <param name="sender">The event source</param>
    /// <param name="e">The char event arguments</param>
    public delegate void CharEventHandler(object sender, CharEventArgs e);

    /// <summary>
    /// The surface a drawing tool works against. It supplies input events, the document, selection,
    /// anchors and hit testing, and a tool receives it through IDrawingTool.Activate.
    /// </summary>
    public interface IDrawingEventSource : ITimeProvider, ISectionTimeProvider
    {
        /// <summary>
        /// Event when the mouse moves on this eventsource
        /// </summary>
        event MouseDrawingEventHandler MouseMove;

        /// <summary>
        /// Event when the mouse is released on this eventsource
        /// </summary>
        event MouseDrawingEventHandler MouseUp;

        /// <summary>
        /// Event when the mouse is pressed on this eventsource
        /// </summary>
        event MouseDrawingEventHandler MouseDown;

        /// <summary>
        /// Event when a key (including virtual keyboard key) is pressed
        /// </summary>
        event KeyEventHandler KeyDown;

        /// <summary>
        /// Event when a key (including virtual keyboard key) is released
        /// </summary>
        event KeyEventHandler KeyUp;
        
        /// <summary>
        /// Event when a char is pressed
        /// </summary>
        event CharEventHandler CharPressed;

        /// <summary>
        /// Event when the On-Screen Keyboard (OSK) visibility changes
        /// </summary>
        event KeyboardVisibilityChangedHandler KeyboardVisibilityChanged;

        /// <summary>
        /// Push a new Document for drawing
        /// </summary>
        /// <param name="pendingUndo">bool indicate that there is a pending undo for the current action (defered after the drawing is complete)</param>
        void PushDocument(bool pendingUndo);

        /// <summary>
        /// Transform an lonogical length to model length
        /// </summary>
        /// <param name="value">Logical value to transform</param>
        /// <returns>positive value of the transformed length</returns>
        double TransformLogicalPixelToModel(double value);

        /// <summary>
        /// Current ViewBox
        /// </summary>
        Rect2 ViewBox { get; }

        /// <summary>
        /// Current Video Position
        /// </summary>
        long CurrentVideoPosition { get; }

        /// <summary>
        /// Add a shape into the DrawingDocument
        /// </summary>
        /// <param name="node">the drawing node</param>
        void AddShape(INode node);

        /// <summary>
        /// commit the last drawing change
        /// </summary>
        void Commit();

        /// <summary>
        /// Rollback the last drawing change
        /// </summary>
        void Rollback();

        /// <summary>
        /// Pop a Drawing Tool
        /// </summary>
        /// <returns>true for success false for fail</returns>
        bool TryPopDrawingTool();

        /// <summary>
        /// Push a selection tool for the node
        /// </summary>
        /// <param name="node">the node to handle selection tool</param>
        void PushSelectionTool(INode node);

        /// <summary>
        /// Push a selection tool for the node later
        /// </summary>
        /// <param name="node">the node to handle selection tool</param>
        void PushSelectionToolSoon(INode node);

        /// <summary>
        /// Activate a selection tool as current drawing tool
        /// </summary>
        /// <param name="node">the node to handle selection tool</param>
        void ActivateSelectionTool(INode node);

        /// <summary>
        /// Activate a selection tool as current drawing tool later
        /// </summary>
        /// <param name="node">the node to handle selection tool</param>
        void ActivateSelectionToolSoon(INode node);

        /// <summary>
        /// Remove a text node if its empty
        /// </summary>
        /// <param name="textNode">The text node to be removed</param>
        /// <returns>true if empty and removed</returns>
        bool RemoveTextNodeIfEmpty(ITextNode textNode);

        /// <summary>
        /// Set the EditedTextNode by using the IEditedTextNodeProvider and the textnode
        /// </summary>
        /// <param name="etnp">The IEditedTextNodeProvider</param>
        /// <param name="textNode">The textnode which will be set to EditedTextNode via EditedTextNodeProvider</param>
        void SetEditedTextNode(IEditedTextNodeProvider etnp, ITextNode textNode);

        /// <summary>
        /// Request for a special action on the node
        /// </summary>
        /// <param name="node">The drawing node for this special action</param>
        /// <param name="specialActionIndex">The special action index</param>
        void RequestSpecialAction(INode node, int specialActionIndex);

        /// <summary>
        /// Request FullView Mode
        /// </summary>
        /// <param name="activate">Activate/Desactivate full view mode</param>
        void RequestFullView(bool activate);

        /// <summary>
        /// Return most prioritized node with respect to a hit point
        /// </summary>
        /// <param name="hitPoint">a hit point</param>
        /// <param name="findClosestAnchor">Is find cloestest anchor or not</param>
        /// <returns></returns>
        HitTestResult HitTest(Vector2 hitPoint, bool findClosestAnchor);

        /// <summary>
        /// Find nodes which hit a rectangle
        /// </summary>
        /// <param name="hitRect">a hit rectangle</param>
        /// <param name="findClosestAnchor">Is find cloestest anchor or not</param>
        /// <returns></returns>
        HitTestResult HitTest(Rect2 hitRect, bool findClosestAnchor);

        /// <summary>
        /// Set the selected shape
        /// </summary>
        /// <param name="shapes">selected shapes</param>
        void SelectShapes(NodeList shapes);

        /// <summary>
        /// Clear selection
        /// </summary>
        void ClearSelection();

        /// <summary>
        /// Reset the drawing object time (media position) of Selected Shapes
        /// </summary>
        /// <remarks>
        /// used for smart arrow time gap issue
        /// </remarks> 
        void ResetDrawingObjectTimeOnSelectedShapes();

        /// <summary>
        /// Set document dirty
        /// </summary>
        void SetDirty();

        /// <summary>
        /// Show an anchor
        /// </summary>
        /// <param name="node">the node</param>
        /// <param name="anchorIndex">the anchorIndex</param>
        void ShowAnchor(INode node, int anchorIndex);

        /// <summary>
        /// Hide all anchors
        /// </summary>
        void HideAllAnchors();

        /// <summary>
        /// Set the anchor pos of a node at a time
        /// </summary>
        /// <param name="node">The node</param>
        /// <param name="index">anchor index</param>
        /// <param name="time">The media time</param>
        /// <param name="pos">The anchor position</param>
        void SetAnchorPos(INode node, int index, Renmevik.Model.Data.DataTime time, Vector2 pos);

        /// <summary>
        /// Get the selection
        /// </summary>
        NodeList Selection { get; }

        /// <summary>
        /// Get the number of selected shapes
        /// </summary>
        int SelectionCount { get; }

        /// <summary>
        /// translate the selected shapes in the drawing document
        /// </summary>
        /// <param name="offset">offset</param>
        void TranslateSelectedShapes(Vector2 offset);

        /// <summary>
        /// Find and highlight the node with its anchor at pos for visual feedback.
        /// </summary>
        /// <param name="pos">position</param>
        /// <returns>return the HitTestResult</returns>
        HitTestResult HighlightAnchor(Vector2 pos);

        /// <summary>
        /// On-Screen keyboard visibility
        /// </summary>
        bool IsKeyboardVisible { get; }

        /// <summary>
        /// On-Screen keyboard rect
        /// </summary>
        Rect2 KeyboardRect { get; }

        /// <summary>
        /// Is the last action in the drawing document was rolled back
        /// </summary>
        bool LastActionWasRolledBack { get; set; }
    }
}
