using System;

namespace Renmevik.Component.MediaCore;

/// <summary>
/// A drawn shape.
/// </summary>
public interface IShapeVisualObject : IVisualObject, IDisposable
{
}
