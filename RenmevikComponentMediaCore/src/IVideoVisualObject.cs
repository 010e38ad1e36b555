/*
 * A visual object whose video orientation can be read and changed.
 */
using System;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

public interface IVideoVisualObject : IVisualObject, IDisposable
{
    VideoOrientationEnum VideoOrientation { get; set; }
}
