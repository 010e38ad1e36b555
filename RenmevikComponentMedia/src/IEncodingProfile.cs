
/*
 * Base of every encoding profile: id, name, file extension and container type.
 */
namespace Renmevik.Component.Media
{
    public interface IEncodingProfile
    {
        string Id { get; set; }
        string Name { get; set; }
        string Extension { get; set; }
        MediaContainerType MediaContainerType { get; set; }
    }
}
