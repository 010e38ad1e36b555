
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The platform view that takes the touches over a composition.
    /// </summary>
    public interface IInteractionContainer
    {
    }
}
