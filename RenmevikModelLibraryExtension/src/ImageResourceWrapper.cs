using System;
using Renmevik.Library;
using Renmevik.Model.Drawing;

namespace Renmevik.Model.LibraryExtension
{
    /// <summary>
    /// What a device track of the image resource kind holds: an image that the scene's drawings
    /// name by its id, and the media folder of the scene it belongs to.
    /// </summary>
    public class ImageResourceWrapper : IDeviceTrackExtension
    {
        /// <summary>
        /// The device track kind of image resources.
        /// </summary>
        public static readonly Guid sKind = new Guid("5d0c2a64-6f0e-4d3b-9a58-3f2e7c1b8a41");

        public string MediaRootDir { get; set; }

        public IImageResource ImageResource { get; set; }
    }
}
