namespace Renmevik.Application.EasyCaptureBase
{
    /// <summary>
    /// The operation a licence or subscription check stopped; the limited access and licence
    /// required screens are shown for it.
    /// </summary>
    public enum AccessLimitedOperation
    {
        OpenApplication
    }
}
