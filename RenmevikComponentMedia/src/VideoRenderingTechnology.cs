
namespace Renmevik.Component.Media
{
    /// <summary>
    /// How a core player renders its video (the platform player says which).
    /// </summary>
    public enum VideoRenderingTechnology
    {
        Default,
    }
}
