// Stand-in for the back-end's keyword templates: for each channel, the keywords its documents,
// scenes and segments are tagged with (category, default value, offered values). Kept in memory;
// filled through the admin call.
using System.Collections.Generic;

namespace BackEndServer
{
    public class KeywordTemplate
    {
        public string CategoryKeyword { get; set; }
        public string DefaultValue { get; set; }
        public bool IsOptional { get; set; }
        public List<string> ValueList { get; set; }
        /// <summary>0: only values of the list, 1: values may be added.</summary>
        public int ValueListValidity { get; set; }
    }

    public class ChannelKeywordTemplates
    {
        public List<KeywordTemplate> Match { get; set; } = new List<KeywordTemplate>();
        public List<KeywordTemplate> Scene { get; set; } = new List<KeywordTemplate>();
        public List<KeywordTemplate> Segment { get; set; } = new List<KeywordTemplate>();
    }

    public class KeywordTemplateStore
    {
        public void Set(long channelId, ChannelKeywordTemplates templates)
        {
            lock (m_lock)
                m_templates[channelId] = templates ?? new ChannelKeywordTemplates();
        }

        /// <summary>The channel's templates; empty ones when never set.</summary>
        public ChannelKeywordTemplates Of(long channelId)
        {
            lock (m_lock)
                return m_templates.TryGetValue(channelId, out ChannelKeywordTemplates templates) ? templates : new ChannelKeywordTemplates();
        }

        private readonly Dictionary<long, ChannelKeywordTemplates> m_templates = new Dictionary<long, ChannelKeywordTemplates>();
        private readonly object m_lock = new object();
    }
}
