/*
 * Media Foundation transform interop types: a sequential count-plus-pointer array struct and flag
 * enums whose values match the native MFT input, output, processing and set-type bits, so they can
 * be passed to native calls and compared against their results.
 */
using System;
using System.Runtime.InteropServices;
using MediaType = VAST.Common.MediaType;

namespace VAST.MediaFoundation
{
    /// <summary>
    /// Sequential layout with 4-byte packing fixes the field offsets for marshaling: cElems at
    /// offset 0 and pElems at offset 4.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct PROPARRAY
    {
        internal UInt32 cElems;
        internal IntPtr pElems;
    }

    [Flags]
    public enum _MFT_INPUT_STATUS_FLAGS
    {
        None = 0,
        MFT_INPUT_STATUS_ACCEPT_DATA = 0x00000001
    }

    [Flags]
    public enum _MFT_OUTPUT_DATA_BUFFER_FLAGS
    {
        None = 0,
        MFT_OUTPUT_DATA_BUFFER_INCOMPLETE = 0x01000000,
        MFT_OUTPUT_DATA_BUFFER_FORMAT_CHANGE = 0x00000100,
        MFT_OUTPUT_DATA_BUFFER_STREAM_END = 0x00000200,
        /// <summary>
        /// 0x00000300 equals FORMAT_CHANGE | STREAM_END, so a bitwise test for either of those bits
        /// also matches this value; only an equality test tells them apart.
        /// </summary>
        MFT_OUTPUT_DATA_BUFFER_NO_SAMPLE = 0x00000300
    }

    [Flags]
    public enum _MFT_OUTPUT_STATUS_FLAGS
    {
        None = 0,
        MFT_OUTPUT_STATUS_SAMPLE_READY = 0x00000001
    }

    [Flags]
    public enum _MFT_PROCESS_OUTPUT_FLAGS
    {
        None = 0,
        MFT_PROCESS_OUTPUT_DISCARD_WHEN_NO_BUFFER = 0x00000001,
        MFT_PROCESS_OUTPUT_REGENERATE_LAST_OUTPUT = 0x00000002
    }

    [Flags]
    public enum _MFT_PROCESS_OUTPUT_STATUS
    {
        None = 0,
        MFT_PROCESS_OUTPUT_STATUS_NEW_STREAMS = 0x00000100
    }

    [Flags]
    public enum _MFT_SET_TYPE_FLAGS
    {
        None = 0,
        /// <summary>
        /// TEST_ONLY checks whether a media type would be accepted without applying it.
        /// </summary>
        MFT_SET_TYPE_TEST_ONLY = 0x00000001
    }
}
