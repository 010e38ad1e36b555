/*
 * Describes a graph shape placed between two time-dependent corner points. It holds a growing list
 * of channels that can only be read from outside, a text style, past and future durations, and a
 * sync button with its text, text style and rendered box.
 */
using System;
using Renmevik.Model.Data;
using Renmevik.Math;
using System.Collections.ObjectModel;

namespace Renmevik.Model.Drawing
{
    /// <summary>
    /// Data graph channel flags
    /// </summary>
    [Flags]
    public enum DataGraphChannelFlags
    {
       /// <summary>
       /// Each value is its own bit, so flags can be combined. For example, Enabled |
       /// ApplyAutoDataRange is 0x3.
       /// </summary>
       Enabled = 0x1,
       ApplyAutoDataRange = 0x2,
       ValueScalePlacementLeft = 0x4,
       ValueScalePlacementRight = 0x8,
    };

    /// <summary>
    /// Temporary Channel Flags that are not serialized
    /// </summary>
    [Flags]
    public enum DataGraphChannelTempFlags
    {
        OffsetModified = 0x1,
        MustReset = 0x2,
    }

    public interface IDataGraph : IShape
    {
        IData<Vector2> P0 { get; set; }
        IData<Vector2> P1 { get; set; }
        void AddChannel(DataGraphChannel channel);
        int ChannelCount { get; }
        ReadOnlyCollection<DataGraphChannel> Channels { get; }
        TextAttribute TextAttribute { get; set; }

        long PastDuration { get; set; }
        long FutureDuration { get; set; }

        string SyncButtonText { get; set; }
        TextAttribute SyncButtonTextAttribute { get; set; }
        Rect2 RenderedSyncButtonBoundingBox { get; set; }

    }
}
