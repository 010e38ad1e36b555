/*
 * A disposable item on a timeline, with an id, start and end, enabled and active states,
 * activation calls and a lock object.
 */
using System;

namespace Renmevik.Component.MediaCore;

public interface ITimelineObject : IDisposable
{
    string Id { get; set; }
    long Start { get; set; }
    long End { get; set; }
    bool IsActive { get; }
    bool IsEnabled { get; set; }
    bool RequiresInitialActivation { get; }
    long TimelinePosition { get; }
    void Activate();
    void Deactivate();
    object LockObject { get; }
}
