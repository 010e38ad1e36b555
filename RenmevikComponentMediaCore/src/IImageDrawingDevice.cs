/*
 * A drawing device that also creates visual objects, accepts a view box manager and returns an
 * IImage.
 */
using System;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

public interface IImageDrawingDevice : IDrawingDevice, IVisualObjectFactory, IDisposable
{
    void SetViewBoxManager(IViewBoxManager viewBoxManager);
    IImage GetImage();
}
