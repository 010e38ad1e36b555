using System;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// What is known of one media file given by its Uri. Init reads it; the properties are
    /// valid only after Init.
    /// </summary>
    public interface IMediaInfo
    {
        /// <summary>
        /// The absolute Uri of the media.
        /// </summary>
        Uri Uri { get; }
        /// <summary>
        /// The platform context a platform needs to reach the media (e.g. a content resolver's
        /// owner); null for plain files.
        /// </summary>
        void Init(object platformContext);
        bool FileExists { get; }
        /// <summary>
        /// The file name with its extension, without the folder.
        /// </summary>
        string Filename { get; }
    }
}
