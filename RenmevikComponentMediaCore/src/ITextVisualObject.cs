using System;

namespace Renmevik.Component.MediaCore;

/// <summary>
/// A drawn text.
/// </summary>
public interface ITextVisualObject : IVisualObject, IDisposable
{
}
