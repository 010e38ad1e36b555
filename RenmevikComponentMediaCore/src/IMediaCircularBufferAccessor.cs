/*
 * Adds cue in and cue out bounds, and a second native position space that converts to buffer
 * indexes and to buffer positions.
 */
using System.ComponentModel;
using Renmevik.Common;

namespace Renmevik.Component.MediaCore;

public interface IMediaCircularBufferAccessor : IMediaCircularBuffer, ICircularBuffer<MediaBufferElementInfo>, INotifyPropertyChanged
{
    long CueIn { get; }
    long CueOut { get; }
    int NativePositionToIndex(long nativePosition);
    long IndexToNativePosition(int index);
    long NativePositionToPosition(long nativePosition);
}
