/*
 * An ellipse shape whose center and radius are both time-dependent two-component vectors.
 */
using System;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
    public interface IEllipse : IShape
    {
        IData<Math.Vector2> Center { get; set; }
        IData<Math.Vector2> Radius { get; set; }
    }
}
