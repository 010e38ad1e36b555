
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The platform view that shows a composition.
    /// </summary>
    public interface ICompositionContainer
    {
    }
}
