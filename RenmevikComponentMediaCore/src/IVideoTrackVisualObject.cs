/*
 * A track's video visual object, linked to its parent composition visual object and element
 * composition.
 */
using System;

namespace Renmevik.Component.MediaCore;

public interface IVideoTrackVisualObject : IVideoVisualObject, IVisualObject, IDisposable
{
    IVideoCompositionVisualObject ParentVideoCompositionVisualObject { get; }
    IVideoElementComposition VideoElementComposition { get; }
}
