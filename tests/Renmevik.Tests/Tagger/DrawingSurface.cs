/*
 * A fake drawing event source that the tool tests activate tools against. Down, Move and Up raise
 * the mouse events a tool subscribed to when it was activated. The tool answers through AddShape,
 * Commit, Rollback and PushSelectionTool, and the tests read the results back from Document,
 * Commits and SelectionToolNodes. Added nodes stay pending until Commit or Rollback. PushDocument
 * also clears them, so a rollback removes only what was added since then. The keyboard events drop
 * their handlers, so they never fire.
 */
using System;
using System.Collections.Generic;
using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;
using Renmevik.ViewModel.Tagger;

namespace Renmevik.Tests.Tagger
{
    /// <summary>
    /// The drawing surface a tool is activated against, over a drawing Document: AddShape adds
    /// to it, Rollback takes out what was added since PushDocument. Logical pixels and model
    /// units are the same. The members no tool calls are left unimplemented.
    /// </summary>
    class DrawingSurface : IDrawingEventSource
    {
        /// <summary>
        /// Holds every shape a tool has added and not rolled back. Committed shapes stay in it.
        /// </summary>
        public readonly Document Document = new Document();
        /// <summary>
        /// Lists the nodes handed to the selection tool, in the order they were pushed.
        /// </summary>
        public readonly List<INode> SelectionToolNodes = new List<INode>();
        /// <summary>
        /// Counts Commit calls. The tests check for zero to prove that a click or a cancelled drag
        /// kept nothing.
        /// </summary>
        public int Commits;
        /// <summary>
        /// Holds the nodes added since the last PushDocument, Commit or Rollback. Rollback removes
        /// exactly these from Document.
        /// </summary>
        readonly List<INode> m_pending = new List<INode>();

        public event MouseDrawingEventHandler MouseMove;
        public event MouseDrawingEventHandler MouseUp;
        public event MouseDrawingEventHandler MouseDown;
        /// <summary>
        /// The empty accessors throw subscriptions away, so a tool may subscribe but never receives
        /// key or char events.
        /// </summary>
        public event KeyEventHandler KeyDown { add { } remove { } }
        public event KeyEventHandler KeyUp { add { } remove { } }
        public event CharEventHandler CharPressed { add { } remove { } }
        public event KeyboardVisibilityChangedHandler KeyboardVisibilityChanged { add { } remove { } }

        public void Down(double x, double y) => MouseDown?.Invoke(this, new MouseDrawingEventArgs(new Vector2(x, y)));
        public void Move(double x, double y) => MouseMove?.Invoke(this, new MouseDrawingEventArgs(new Vector2(x, y)));
        /// <summary>
        /// The cancel flag travels in the event args. The tests use it to check that a cancelled
        /// drag is rolled back.
        /// </summary>
        public void Up(double x, double y, bool cancel = false) => MouseUp?.Invoke(this, new MouseDrawingEventArgs(new Vector2(x, y), cancel));

        /// <summary>
        /// This is the time GetTime reports. A test sets it, for example to 7000, to check shapes
        /// that depend on the time they were drawn at.
        /// </summary>
        public DataTime Time = DataTime.Zero;
        public DataTime GetTime() => Time;
        public bool MustCorrectSectionTime() => false;
        public DataTime GetSectionTime() => DataTime.Zero;
        public void PushDocument(bool pendingUndo) => m_pending.Clear();
        /// <summary>
        /// Model units equal logical pixels here. Only the sign is dropped, so -3 becomes 3.
        /// </summary>
        public double TransformLogicalPixelToModel(double value) => System.Math.Abs(value);
        public void AddShape(INode node) { Document.AddChild(node); m_pending.Add(node); }
        public void Commit() { Commits++; m_pending.Clear(); }
        /// <summary>
        /// The pending list is cleared after the removal, so a second Rollback does nothing.
        /// </summary>
        public void Rollback() { foreach (var node in m_pending) Document.RemoveChild(node); m_pending.Clear(); }
        public void PushSelectionTool(INode node) => SelectionToolNodes.Add(node);
        public void SetAnchorPos(INode node, int index, DataTime time, Vector2 pos)
        {
            // The cast means only Measure nodes may be passed. Index 0 sets P0 and any other index
            // sets P1, both at the given time.
            var measure = (Measure)node;
            DataHelper.SetValue(index == 0 ? measure.P0 : measure.P1, time, pos);
        }

        /// <summary>
        /// These members throw, so a tool that calls any of them fails its test instead of silently
        /// getting a default value.
        /// </summary>
        public Rect2 ViewBox => throw new NotImplementedException();
        public long CurrentVideoPosition => throw new NotImplementedException();
        public NodeList Selection => throw new NotImplementedException();
        public int SelectionCount => throw new NotImplementedException();
        public bool IsKeyboardVisible => throw new NotImplementedException();
        public Rect2 KeyboardRect => throw new NotImplementedException();
        /// <summary>
        /// A plain property that a tool may set and read. Nothing in the surface reacts to it.
        /// </summary>
        public bool LastActionWasRolledBack { get; set; }
        public bool TryPopDrawingTool() => throw new NotImplementedException();
        public void PushSelectionToolSoon(INode node) => throw new NotImplementedException();
        public void ActivateSelectionTool(INode node) => throw new NotImplementedException();
        public void ActivateSelectionToolSoon(INode node) => throw new NotImplementedException();
        public bool RemoveTextNodeIfEmpty(ITextNode textNode) => throw new NotImplementedException();
        public void SetEditedTextNode(IEditedTextNodeProvider etnp, ITextNode textNode) => throw new NotImplementedException();
        public void RequestSpecialAction(INode node, int specialActionIndex) => throw new NotImplementedException();
        public void RequestFullView(bool activate) => throw new NotImplementedException();
        public HitTestResult HitTest(Vector2 hitPoint, bool findClosestAnchor) => throw new NotImplementedException();
        public HitTestResult HitTest(Rect2 hitRect, bool findClosestAnchor) => throw new NotImplementedException();
        public void SelectShapes(NodeList shapes) => throw new NotImplementedException();
        public void ClearSelection() => throw new NotImplementedException();
        public void ResetDrawingObjectTimeOnSelectedShapes() => throw new NotImplementedException();
        public void SetDirty() => throw new NotImplementedException();
        public void ShowAnchor(INode node, int anchorIndex) => throw new NotImplementedException();
        public void HideAllAnchors() => throw new NotImplementedException();
        public void TranslateSelectedShapes(Vector2 offset) => throw new NotImplementedException();
        public HitTestResult HighlightAnchor(Vector2 pos) => throw new NotImplementedException();
    }
}
