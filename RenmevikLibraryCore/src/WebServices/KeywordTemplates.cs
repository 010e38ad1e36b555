using System.Collections.Generic;

namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// The keyword template of a channel, in its keywords' order.
    /// </summary>
    public class KeywordTemplates : List<KeywordTemplateItem>
    {
        public KeywordTemplates() { }
        public KeywordTemplates(IEnumerable<KeywordTemplateItem> items) : base(items) { }
    }
}
