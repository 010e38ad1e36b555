namespace Renmevik.UICommon
{
    /// <summary>
    /// Marks a view model that controls a live preview; ILivePreviewViewModel gives its members.
    /// </summary>
    public interface ILivePreviewControl
    {
    }
}
