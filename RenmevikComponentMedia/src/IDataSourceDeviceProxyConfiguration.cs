using System.Collections.Generic;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// A data capture template's device configuration, data streams and drawing.
    /// </summary>
    public interface IDataSourceDeviceProxyConfiguration
    {
        IDataSourceDeviceConfiguration DataSourceDeviceConfiguration { get; }
        IList<string> DataStreams { get; }
        IDocument GetDrawingDocument(DrawingDocumentMode drawingDocumentMode, DrawingDocumentOrientation drawingDocumentOrientation);
    }
}
