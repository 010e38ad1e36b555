/*
 * A text node that also carries an integer description id.
 */
namespace Renmevik.Model.Drawing
{
    public interface IDescriptionNode : ITextNode
    {
        int DescriptionId { get; set; }
    }
}
