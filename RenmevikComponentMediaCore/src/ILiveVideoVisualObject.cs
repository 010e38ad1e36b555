using System;

namespace Renmevik.Component.MediaCore;

/// <summary>
/// A live video picture.
/// </summary>
public interface ILiveVideoVisualObject : IVisualObject, IDisposable
{
}
