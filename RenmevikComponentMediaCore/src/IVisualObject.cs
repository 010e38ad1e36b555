/*
 * A disposable visual object with an id and z-order; Update takes an integer update id, and
 * UpdateId exposes one.
 */
using System;

namespace Renmevik.Component.MediaCore;

public interface IVisualObject : IDisposable
{
    string Id { get; set; }
    int ZOrder { get; set; }
    int UpdateId { get; }
    void Update(int updateId);
}
