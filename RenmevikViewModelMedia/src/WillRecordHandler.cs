namespace Renmevik.ViewModel.Media
{
    /// <summary>
    /// Called just before a screen recorder starts capturing.
    /// </summary>
    public delegate void WillRecordHandler(IScreenRecorderViewModel sender);
}
