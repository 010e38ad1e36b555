/*
 * Pairs a navigation path with a flag telling whether documents (true) or segments (false) are the
 * target; a default instance holds a null path and false.
 */
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// This class contains a NavigationPath and a target (Documents or Segments)
    /// </summary>
    public struct NavigationPathWithTarget
    {
        private NavigationPath m_navigationPath;
        private bool m_documentIsTarget;

        /// <summary>
        /// Both values are fixed at construction; the read-only properties only hand them back.
        /// </summary>
        public NavigationPathWithTarget(NavigationPath navigationPath, bool documentIsTarget)
        {
            m_navigationPath = navigationPath;
            m_documentIsTarget = documentIsTarget;
        }

        public NavigationPath NavigationPath
        {
            get
            {
                return m_navigationPath;
            }
        }

        public bool DocumentIsTarget
        {
            get
            {
                return m_documentIsTarget;
            }
        }

    }

}
