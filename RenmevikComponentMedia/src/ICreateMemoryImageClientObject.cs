
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The caller's object that an asynchronous memory-image creation hands back on completion.
    /// </summary>
    public interface ICreateMemoryImageClientObject
    {
    }
}
