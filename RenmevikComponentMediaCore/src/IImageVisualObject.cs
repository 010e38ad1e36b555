using System;

namespace Renmevik.Component.MediaCore;

/// <summary>
/// A drawn image.
/// </summary>
public interface IImageVisualObject : IVisualObject, IDisposable
{
}
