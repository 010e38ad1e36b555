using System;
using System.ComponentModel;
using Renmevik.Math;
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Event handler signature for request to finish the EditingTool
    /// </summary>
    /// <param name="sender">The IEditingToolViewModel requesting the change</param>
    public delegate void EditingToolFinishRequestedHandler(IEditingToolViewModel sender);

    /// <summary>
    /// The ViewModel for the field-specific editing tools
    /// </summary>
    public interface IEditingToolViewModel : IViewModelBase, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// The EditingTool of this ViewModel
        /// </summary>
        IEditingTool EditingTool { get; }

        /// <summary>
        /// Return whether this IEditingToolViewModel has an editing toolbar or not
        /// </summary>
        bool HasEditingToolbar { get; set; }

        /// <summary>
        /// Return whether this IEditingToolViewModel has done button or not
        /// </summary>
        bool HasDoneButton { get; set; }

        /// <summary>
        /// Return whether this IEditingToolViewModel has cancel or not
        /// </summary>
        bool HasCancelButton { get; set; }

        /// <summary>
        /// Return whether this IEditingToolViewModel has undo all or not
        /// </summary>
        bool HasUndoButton { get; set; }

        /// <summary>
        /// Return true if the EditingTool can be finished, false otherwise
        /// </summary>
        bool CanFinish { get; }

        /// <summary>
        /// Return true if the EditingTool can be cancelled, false otherwise
        /// </summary>
        bool CanCancel { get; }

        /// <summary>
        /// Return true if the EditingTool can be undone, false otherwise
        /// </summary>
        bool CanUndo { get; }

        /// <summary>
        /// Request the IEditingToolViewModel to be finished
        /// </summary>
        void Finish();

        /// <summary>
        /// Cancel the editing being done by the IEditingToolViewModel
        /// </summary>
        void Cancel();

        /// <summary>
        /// Undo the editing being done by the IEditingToolViewModel
        /// </summary>
        void Undo();

        /// <summary>
        /// Event called when someone requests the EditingTool to finish
        ///  - when the tool exits FullView in non-persisted work
        ///  - when the tool exits FullView in persited work
        ///  - when the tool exits Framing mode in non-persisted work
        ///  - when the tool exits Framing mode in persisted work
        ///  - when the user moves to another section
        ///  - when the user is done recording voice-over
        ///  - when the user clicks the Done button
        ///  - when the Finish() method is called (from the Undo of the render)
        /// </summary>
        event EditingToolFinishRequestedHandler FinishRequested;
    }
}
