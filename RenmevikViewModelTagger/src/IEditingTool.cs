using Renmevik.Math;
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// A drawing tool that edits one existing node and keeps snapshots. Undo steps back one
    /// snapshot, and UndoAll restores the first one.
    /// </summary>
    public interface IEditingTool : IDrawingTool
    {
        /// <summary>
        /// The node edited by the EditingTool
        /// </summary>
        INode EditedNode { get; }
        
        /// <summary>
        /// Undo the last snapshot
        /// </summary>
        void Undo();

        /// <summary>
        /// Undo all changes and restore the first snapshot
        /// </summary>
        void UndoAll();

        /// <summary>
        /// Return whether undo to last snapshot is possible or not
        /// </summary>
        bool CanUndo { get; }

        /// <summary>
        /// Return whether undo all is possible or not
        /// </summary>
        bool CanUndoAll { get; }
    }

    /// <summary>
    /// The editing tool factory
    /// </summary>
    public interface IEditingToolFactory
    {
        /// <summary>
        /// Create IEditingToolViewModel
        /// </summary>
        /// <param name="drawingGroup">The DrawingGroup</param>
        /// <param name="node">The edited Node</param>
        /// <param name="specialActionIndex">The index of the special action</param>
        /// <returns>The IEditingToolViewmodel</returns>
        IEditingToolViewModel CreateEditingToolViewModel(IGroup drawingGroup, INode node, int specialActionIndex);

        /// <summary>
        /// Update the temporary attributes
        /// </summary>
        /// <param name="drawingGroup">The DrawingGroup</param>
        void UpdateTemporaryAttributes(IGroup drawingGroup);
    }
}
