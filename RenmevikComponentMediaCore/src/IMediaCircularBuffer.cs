/*
 * A circular buffer of MediaBufferElementInfo entries that raises property change notices and maps
 * between element indexes and long positions.
 */
using System.ComponentModel;
using Renmevik.Common;

namespace Renmevik.Component.MediaCore;

public interface IMediaCircularBuffer : ICircularBuffer<MediaBufferElementInfo>, INotifyPropertyChanged
{
    MediaType MediaType { get; }
    long Duration { get; }
    long SpanIn { get; }
    long SpanOut { get; }
    long IndexToPosition(int index);
    int PositionToIndex(long position);
    long AverageElementDuration { get; }
}
