
namespace Renmevik.Component.Media
{
    /// <summary>
    /// Why a converter failed.
    /// </summary>
    public enum MediaConverterErrorType
    {
        Conversion,
    }
}
