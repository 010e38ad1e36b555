/*
 * A group visual object linked back to its composition timeline object that exposes the element
 * composition taking frame, range and rect settings.
 */
using System;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

public interface IVideoCompositionVisualObject : IGroupVisualObject, IVisualObject, IDisposable
{
    IVideoElementComposition VideoElementComposition { get; }
    IVideoCompositionTimelineObject VideoCompositionTimelineObject { get; }
}
