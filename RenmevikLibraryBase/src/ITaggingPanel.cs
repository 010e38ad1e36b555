using System.Xml;
using Renmevik.Library;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The tagging panel kept with a document: it saves and reads itself as one XML element.
    /// </summary>
    public interface ITaggingPanel
    {
        void DeepCopyTo(ITaggingPanel target);
        void ReadXml(XmlReader reader);
        void WriteXml(XmlWriter writer);
        void SetParent(IParentHood parent);
    }
}
