/*
 * A Document whose deserializer factory is built from the given media manager, so XML read into it
 * resolves media through that manager.
 */
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.RemotePresenter
{
    internal class LibraryDocument : Document
    {
        public LibraryDocument( IMediaManager mediaManager)
            : base(new Model.LibraryExtension.DocumentDeserializerFactory(mediaManager))
        {
        }
    }
}
