/*
 * Holds a search's ordered list of text and keyword filters and tells listeners about each change
 * through PropertyChanged. The public methods replace or clear filters in bulk and raise one
 * notification at the end, while the private AddFilter and ClearFilters manage the subscriptions
 * to text filter edits. An edit to a subscribed text filter's request raises the same
 * notification. The filters can be copied deeply into another context, compared, and saved and
 * loaded in a binary or XML form that keeps their order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The filters of a search: text filters and keyword filters. Any change raises
    /// PropertyChanged for "FormattedFilter" (and "HasFilter").
    /// </summary>
    public class FilterContext : INotifyPropertyChanged
    {
        #region Private Data
        /// <summary>
        /// Order matters: it sets the order used by FormattedFilter and the serialized forms, and
        /// two contexts with the same filters in a different order are not equal.
        /// </summary>
        private readonly List<IFilter> m_filters = new List<IFilter>();
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised by RequestClientRefresh: listeners reload what they show without a new search.
        /// </summary>
        public event Action<object> ClientRefreshRequested;
        #endregion

        #region Properties
        /// <summary>
        /// True as soon as any filter is present, even a text filter whose request is empty.
        /// </summary>
        public bool HasFilter
        {
            get { return m_filters.Count > 0; }
        }

        /// <summary>
        /// The filters as text: each text filter's request, then each keyword, separated by ", ".
        /// </summary>
        public string FormattedFilter
        {
            // For example, a text filter "goal" followed by a keyword filter with keywords A and B
            // gives "goal, A, B"; an empty request adds nothing.
            get
            {
                List<string> parts = new List<string>();
                foreach (IFilter filter in m_filters)
                {
                    StringFilter stringFilter = filter as StringFilter;
                    if (stringFilter != null && !string.IsNullOrEmpty(stringFilter.StringRequest))
                        parts.Add(stringFilter.StringRequest);
                    KeywordFilter keywordFilter = filter as KeywordFilter;
                    if (keywordFilter != null)
                        parts.AddRange(keywordFilter.KeywordList.Select(k => k.ToString()));
                }
                return string.Join(", ", parts);
            }
        }
        #endregion

        #region Methods
        public bool HasStringFilterSource(IFilter.FilterSourceFlags filterSource)
        {
            return GetStringFilter(filterSource) != null;
        }

        /// <summary>
        /// The text filter on exactly this source, or null.
        /// </summary>
        public StringFilter GetStringFilter(IFilter.FilterSourceFlags filterSource)
        {
            // The source flags are compared for exact equality, so a filter on two combined
            // sources is not returned when one of them alone is asked for.
            return m_filters.OfType<StringFilter>().FirstOrDefault(f => f.FilterSource == filterSource);
        }

        public List<KeywordFilter> GetAllKeywordFilterList()
        {
            return m_filters.OfType<KeywordFilter>().ToList();
        }

        /// <summary>
        /// Drops every filter and keeps only the given one.
        /// </summary>
        public void ReplaceAllFilter(IFilter filter)
        {
            ClearFilters();
            AddFilter(filter);
            // Listeners are notified once, after both the clear and the add.
            RaiseFilterChanged();
        }

        /// <summary>
        /// Drops the keyword filters and adds the given ones; text filters stay.
        /// </summary>
        public void ReplaceAllKeywordFilter(IEnumerable<KeywordFilter> keywordFilters)
        {
            // Keyword filters are never subscribed to, so they can be removed without
            // unsubscribing.
            m_filters.RemoveAll(f => f is KeywordFilter);
            foreach (KeywordFilter filter in keywordFilters)
                AddFilter(filter);
            RaiseFilterChanged();
        }

        public void ClearAllFilter()
        {
            ClearFilters();
            RaiseFilterChanged();
        }

        public void RequestClientRefresh()
        {
            // Does not change the filters and raises no PropertyChanged.
            if (ClientRefreshRequested != null)
                ClientRefreshRequested(this);
        }

        /// <summary>
        /// Text filters are rebuilt as new objects so that the target subscribes only to its own
        /// copies, and keyword filters are deep-cloned; only the target raises a notification.
        /// </summary>
        public void DeepCopyTo(FilterContext target)
        {
            target.ClearFilters();
            foreach (IFilter filter in m_filters)
            {
                StringFilter stringFilter = filter as StringFilter;
                if (stringFilter != null)
                    target.AddFilter(new StringFilter(stringFilter.StringRequest, stringFilter.FilterSource));
                KeywordFilter keywordFilter = filter as KeywordFilter;
                if (keywordFilter != null)
                    target.AddFilter(keywordFilter.DeepClone());
            }
            target.RaiseFilterChanged();
        }

        public override bool Equals(object obj)
        {
            FilterContext other = obj as FilterContext;
            return other != null && other.m_filters.SequenceEqual(m_filters);
        }

        public override int GetHashCode()
        {
            // Order-sensitive like Equals: an empty context hashes to 29, and one filter with hash
            // h gives 29 * 31 + h = 899 + h, wrapping on overflow in an unchecked context.
            return m_filters.Aggregate(29, (hash, filter) => hash * 31 + filter.GetHashCode());
        }

        /// <summary>
        /// Raises nothing itself, so the public methods can add several filters and notify once.
        /// </summary>
        private void AddFilter(IFilter filter)
        {
            StringFilter stringFilter = filter as StringFilter;
            if (stringFilter != null)
                stringFilter.StringRequestChanged += StringFilter_StringRequestChanged;
            m_filters.Add(filter);
        }

        /// <summary>
        /// Unsubscribes before clearing, so dropped text filters no longer raise notifications
        /// here.
        /// </summary>
        private void ClearFilters()
        {
            foreach (StringFilter filter in m_filters.OfType<StringFilter>())
                filter.StringRequestChanged -= StringFilter_StringRequestChanged;
            m_filters.Clear();
        }

        private void StringFilter_StringRequestChanged(object sender, EventArgs e)
        {
            RaiseFilterChanged();
        }

        private void RaiseFilterChanged()
        {
            // Both names are raised on every change, even when HasFilter has not changed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("FormattedFilter"));
                PropertyChanged(this, new PropertyChangedEventArgs("HasFilter"));
            }
        }

        /// <summary>
        /// The layout is an int count followed by each filter's kind byte: 1 is followed by an int
        /// source and a string request, 2 by the keyword filter's own format. Any filter that is
        /// not a text filter is written as a keyword filter.
        /// </summary>
        internal void SerializeBinaryTo(BinaryWriter writer)
        {
            writer.Write(m_filters.Count);
            foreach (IFilter filter in m_filters)
            {
                StringFilter stringFilter = filter as StringFilter;
                if (stringFilter != null)
                {
                    writer.Write((byte)1);
                    writer.Write((int)stringFilter.FilterSource);
                    // A null request is written as an empty string, so it reads back as empty, not
                    // null.
                    writer.Write(stringFilter.StringRequest ?? string.Empty);
                }
                else
                {
                    writer.Write((byte)2);
                    ((KeywordFilter)filter).SerializeBinaryTo(writer);
                }
            }
        }

        /// <summary>
        /// Reads the layout that SerializeBinaryTo writes. An unknown kind byte throws, and the
        /// filters read before it stay in the list.
        /// </summary>
        internal void DeserializeBinaryFrom(BinaryReader reader)
        {
            ClearFilters();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                byte kind = reader.ReadByte();
                if (kind == 1)
                {
                    var source = (IFilter.FilterSourceFlags)reader.ReadInt32();
                    AddFilter(new StringFilter(reader.ReadString(), source));
                }
                else if (kind == 2)
                    AddFilter(KeywordFilter.DeserializeBinaryFrom(reader));
                else
                    throw new InvalidDataException("Unknown filter kind " + kind);
            }
            RaiseFilterChanged();
        }

        /// <summary>
        /// Writes a Filters element with one StringFilter child per text filter (the source as its
        /// enum name, the request left out when null) and each keyword filter's own element.
        /// </summary>
        internal void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Filters");
            foreach (IFilter filter in m_filters)
            {
                StringFilter stringFilter = filter as StringFilter;
                if (stringFilter != null)
                {
                    writer.WriteStartElement("StringFilter");
                    DocumentXml.Write(writer, "Source", stringFilter.FilterSource.ToString());
                    DocumentXml.Write(writer, "Request", stringFilter.StringRequest);
                    writer.WriteEndElement();
                }
                else
                    ((KeywordFilter)filter).WriteXml(writer);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Elements with other names are skipped. A missing Source reads as Title, a missing
        /// Request as null, and flag names joined by commas parse back to the combined value.
        /// </summary>
        internal void ReadXml(XElement element)
        {
            ClearFilters();
            foreach (XElement filter in element.Elements())
            {
                if (filter.Name.LocalName == "StringFilter")
                    AddFilter(new StringFilter(DocumentXml.String(filter, "Request"), DocumentXml.Enum(filter, "Source", IFilter.FilterSourceFlags.Title)));
                else if (filter.Name.LocalName == "KeywordFilter")
                    AddFilter(KeywordFilter.FromXml(filter));
            }
            RaiseFilterChanged();
        }
        #endregion
    }
}
