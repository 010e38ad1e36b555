/*
 * Keeps one shared element factory, built on DocumentDeserializerFactory with a media manager.
 * Instance returns null until Initialize has run, and each later Initialize call replaces the
 * instance.
 */
using System.Xml.Serialization;

using Renmevik.Model.Session;
using Renmevik.Model.LibraryExtension;
using Renmevik.Library.Base;


namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// Factory for library document deserializer
    /// </summary>
    public class DocumentElementFactory : DocumentDeserializerFactory
    {
        static DocumentElementFactory m_instance;

	    /// <summary>
	    /// Gets the instance
	    /// </summary>
        public static IElementFactory Instance
	    {
		    get { return m_instance; }
	    }

        /// <summary>
        /// Launch singleton
        /// </summary>
        internal static void Initialize(IMediaManager mediaManager)
        {
            m_instance = new DocumentElementFactory(mediaManager);
        }

        /// <summary>
        /// Private, so the only way to get an instance is through Initialize.
        /// </summary>
        private DocumentElementFactory(IMediaManager mediaManager)
            : base(mediaManager)
        {
        }
    }
}
