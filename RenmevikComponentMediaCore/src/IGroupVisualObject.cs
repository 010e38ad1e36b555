using System;

namespace Renmevik.Component.MediaCore;

/// <summary>
/// A visual object that holds others.
/// </summary>
public interface IGroupVisualObject : IVisualObject, IDisposable
{
}
