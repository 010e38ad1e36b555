/*
 * Describes an audio annotation shape. It has a time-dependent position and size, an audio Uri, a
 * state (unrecorded, recording, paused or playing), a reference id and a temporary group. It
 * raises ActionTriggered, which passes the node itself.
 */
using System;
using Renmevik.Model.Data;
using Renmevik.Math;

namespace Renmevik.Model.Drawing
{
    public delegate void AudioAnnotationActionTriggeredHandler(IAudioAnnotationNode audioCommentNode);

    public enum AudioAnnotationNodeState
    {
        Unrecorded,
        Recording,
        Paused,
        Playing
    }

    public interface IAudioAnnotationNode : IShape
    {
        int ReferenceId { get; set; }
        IData<Vector2> Position { get; set; }
        IData<Vector2> Size { get; set; }
        Uri AudioUrl { get; set; }
        AudioAnnotationNodeState State { get; set; }
        IGroup TempGroup { get; set; }

        event AudioAnnotationActionTriggeredHandler ActionTriggered;
    }
}
