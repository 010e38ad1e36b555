using System;
using Renmevik.Library.Base;
using Renmevik.Model.Session;

namespace Renmevik.Model.LibraryExtension
{
    /// <summary>
    /// The element factory of the library documents that the presenter reads: each drawing it
    /// creates holds a DrawingDocumentWrapper, ready for the live drawing document of its view;
    /// a device track of the image resource kind holds an ImageResourceWrapper, one of the data
    /// source kind a DataSourceWrapper; the media manager
    /// is the one that places the documents' media.
    /// </summary>
    public class DocumentDeserializerFactory : PlainElementFactory
    {
        public DocumentDeserializerFactory(IMediaManager mediaManager)
        {
            MediaManager = mediaManager;
        }

        public IMediaManager MediaManager { get; private set; }

        public override DeviceTrack CreateDeviceTrack(Guid kind)
        {
            DeviceTrack deviceTrack = base.CreateDeviceTrack(kind);
            if (kind == ImageResourceWrapper.sKind)
            {
                deviceTrack.Extension = new ImageResourceWrapper();
            }
            else if (kind == DataSourceWrapper.sKind)
            {
                deviceTrack.Extension = new DataSourceWrapper();
            }
            return deviceTrack;
        }

        public override Library.Base.Drawing CreateDrawing()
        {
            Library.Base.Drawing drawing = base.CreateDrawing();
            drawing.DrawingDocument = new DrawingDocumentWrapper();
            return drawing;
        }
    }
}
