/*
 * Holds a search string and the sources it applies to; setting a different string raises
 * StringRequestChanged, and equality and hashing go by both the string and the sources.
 */
using System;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Keeps the content whose text (in the sources FilterSource names) contains StringRequest.
    /// </summary>
    public class StringFilter : IFilter
    {
        private string m_stringRequest;

        public StringFilter(string stringRequest, IFilter.FilterSourceFlags filterSource)
        {
            m_stringRequest = stringRequest;
            FilterSource = filterSource;
        }

        public IFilter.FilterSourceFlags FilterSource { get; private set; }

        public string StringRequest
        {
            get { return m_stringRequest; }
            set
            {
                // Uses string value equality, so setting the same text again, or null over null,
                // raises no event.
                if (m_stringRequest != value)
                {
                    m_stringRequest = value;
                    if (StringRequestChanged != null)
                        StringRequestChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Lets the filter context that holds this filter tell its listeners.
        /// </summary>
        internal event EventHandler StringRequestChanged;

        public override bool Equals(object obj)
        {
            StringFilter other = obj as StringFilter;
            return other != null && other.FilterSource == FilterSource && other.m_stringRequest == m_stringRequest;
        }

        public override int GetHashCode()
        {
            // A null request hashes as the empty string so GetHashCode does not throw; filters
            // that are Equal share both fields and so share a hash.
            return (m_stringRequest ?? string.Empty).GetHashCode() ^ (int)FilterSource;
        }
    }
}
