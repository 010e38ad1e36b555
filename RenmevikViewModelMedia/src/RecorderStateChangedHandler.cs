using Renmevik.Component.Media;

namespace Renmevik.ViewModel.Media
{
    /// <summary>
    /// Called when the recorder of a capture view model moves from one state to another.
    /// </summary>
    public delegate void RecorderStateChangedHandler(RecorderState oldState, RecorderState newState);
}
