using System.Collections.Generic;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// What a recorder captures: its devices and its output nodes.
    /// </summary>
    public interface ICaptureDocument
    {
        IList<ICaptureDevice> CaptureDevices { get; }
        IList<ICaptureDocumentOutputNode> CaptureDocumentOutputNodes { get; }
    }
}
