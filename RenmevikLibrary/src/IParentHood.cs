namespace Renmevik.Library
{
    /// <summary>
    /// The element that holds another one (given to it through SetParent).
    /// </summary>
    public interface IParentHood
    {
    }
}
