
namespace Renmevik.Component.Media
{
    /// <summary>
    /// Where the media objects write their trace lines.
    /// </summary>
    public interface ILogger
    {
        void Log(string message);
    }
}
