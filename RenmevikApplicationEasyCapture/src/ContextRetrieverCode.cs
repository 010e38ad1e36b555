namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Why a link cannot be opened in the app's own screens (NoError: it can).
    /// </summary>
    public enum ContextRetrieverCode
    {
        NoError,
        NoContext,
        NotSupportedByApps,
        NoReadAccess
    }
}
