/*
 * Bundles a filter context, a sorting context and a navigation context and treats them as one
 * value: DeepCopyTo, Equals and GetHashCode each combine the three parts. The constructor and
 * UpdateSortingContext copy the sorting they are given, and only UpdateSortingContext raises
 * PropertyChanged. The binary form starts with a version byte and then writes sorting, filters and
 * navigation in that order, which DeserializeBinaryFrom reads back. The XML form puts the same
 * three parts inside a SearchContext element, and ReadXml leaves a part unchanged when its element
 * is absent.
 */
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Everything that decides which content a list shows and in which order: its filters, its
    /// sorting and where the user is in the keyword navigation. Saved in a versioned binary form
    /// (inside application contexts and links) and as XML (init params).
    /// </summary>
    public class SearchContext : INotifyPropertyChanged
    {
        #region Private Data
        private const string ROOT_ELEMENT = "SearchContext";
        /// <summary>
        /// The filter and navigation contexts are created once and only filled in place by this
        /// class, so a reference taken from their properties stays current.
        /// </summary>
        private FilterContext m_filterContext = new FilterContext();
        /// <summary>
        /// Unlike the other two, this field is replaced by UpdateSortingContext, so a reference
        /// read earlier from SortingContext can go stale.
        /// </summary>
        private SortingContext m_sortingContext;
        private NavigationContext m_navigationContext = new NavigationContext();
        #endregion

        #region Constructors
        /// <summary>
        /// The default sorting comes from a new SortingContextFactory on every construction.
        /// </summary>
        public SearchContext() : this(new SortingContextFactory().DefaultMatchSorting) { }

        public SearchContext(SortingContext sortingContext)
        {
            // Copies the given sorting rather than keeping it, so later changes to the caller's
            // object do not reach this context. A null argument gives a new SortingContext.
            m_sortingContext = new SortingContext();
            if (sortingContext != null)
                sortingContext.DeepCopyTo(m_sortingContext);
        }
        #endregion

        #region Properties
        public event PropertyChangedEventHandler PropertyChanged;

        public FilterContext FilterContext { get { return m_filterContext; } }
        public SortingContext SortingContext { get { return m_sortingContext; } }
        public NavigationContext NavigationContext { get { return m_navigationContext; } }
        #endregion

        #region Methods
        /// <summary>
        /// Takes a copy of the given sorting and tells listeners that "SortingContext" changed.
        /// </summary>
        public void UpdateSortingContext(SortingContext sortingContext)
        {
            SortingContext copy = new SortingContext();
            // A null argument fails here before the field changes, so the old sorting stays in
            // place.
            sortingContext.DeepCopyTo(copy);
            m_sortingContext = copy;
            // The null check avoids invoking an event that has no subscribers.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("SortingContext"));
        }

        public object DeepClone()
        {
            // The parameterless constructor builds default parts, and DeepCopyTo then overwrites
            // each with this context's values.
            SearchContext clone = new SearchContext();
            DeepCopyTo(clone);
            return clone;
        }

        public void DeepCopyTo(SearchContext target)
        {
            // Copies into the target's existing part objects, so references others hold to them
            // see the new values.
            m_filterContext.DeepCopyTo(target.m_filterContext);
            m_sortingContext.DeepCopyTo(target.m_sortingContext);
            m_navigationContext.DeepCopyTo(target.m_navigationContext);
        }

        public override bool Equals(object obj)
        {
            SearchContext other = obj as SearchContext;
            return other != null && other.m_filterContext.Equals(m_filterContext) &&
                other.m_sortingContext.Equals(m_sortingContext) && other.m_navigationContext.Equals(m_navigationContext);
        }

        public override int GetHashCode()
        {
            // XOR of the three hashes. Equal contexts get equal hashes as long as each part's hash
            // follows its own Equals.
            return m_filterContext.GetHashCode() ^ m_sortingContext.GetHashCode() ^ m_navigationContext.GetHashCode();
        }

        /// <summary>
        /// Version 1 layout: sorting, filters, navigation.
        /// </summary>
        public void SerializeBinaryTo(BinaryWriter writer)
        {
            // The version byte comes first so the reader can reject layouts it does not know.
            // DeserializeBinaryFrom accepts only 1.
            const byte version = 1;
            writer.Write(version);
            m_sortingContext.SerializeBinaryTo(writer);
            m_filterContext.SerializeBinaryTo(writer);
            m_navigationContext.SerializeBinaryTo(writer);
        }

        public void DeserializeBinaryFrom(BinaryReader reader)
        {
            byte version = reader.ReadByte();
            // Any other version throws before any part is read, so the context stays as it was.
            if (version != 1)
                throw new InvalidDataException("Unknown search context version " + version);
            // The parts are read in the order SerializeBinaryTo wrote them. A failure partway
            // leaves the earlier parts already overwritten.
            m_sortingContext.DeserializeBinaryFrom(reader);
            m_filterContext.DeserializeBinaryFrom(reader);
            m_navigationContext.DeserializeBinaryFrom(reader);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(ROOT_ELEMENT);
            m_sortingContext.WriteXml(writer);
            m_filterContext.WriteXml(writer);
            m_navigationContext.WriteXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the SearchContext element the reader is on; throws XmlException on another one.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // Each part is looked up by name under the loaded root element, so the children may
            // appear in any order.
            XElement root = DocumentXml.LoadRoot(reader, ROOT_ELEMENT);
            XElement sorting = root.Element("Sorting");
            // A missing child leaves that part as it was, for example the constructor's default
            // sorting.
            if (sorting != null)
                m_sortingContext.ReadXml(sorting);
            XElement filters = root.Element("Filters");
            if (filters != null)
                m_filterContext.ReadXml(filters);
            XElement navigation = root.Element("Navigation");
            if (navigation != null)
                m_navigationContext.ReadXml(navigation);
        }
        #endregion
    }
}
