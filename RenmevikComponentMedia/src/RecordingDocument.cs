/*
 * Gathers the settings of a recording: a maximum duration, a map from integer keys to destination
 * file descriptors, and an optional thumbnail descriptor.
 */
using Renmevik.Math;
using System;
using System.Collections.Generic;

namespace Renmevik.Component.Media
{
    public class RecordingDocument : IRecordingDocument
    {
        public RecordingDocument()
        {
            // Defaults to Int64.MaxValue, the largest long, until a caller sets it.
            m_maxRecordingDuration = Int64.MaxValue;
            m_destFileDescriptorMap = new Dictionary<int, RecordingDestFileDescriptor>();
        }

        public long MaxRecordingDuration
        {
            get { return m_maxRecordingDuration; }
            set { m_maxRecordingDuration = value; }
        }

        /// <summary>
        /// The map is created once and has no setter; callers add and remove descriptors through
        /// the returned dictionary itself.
        /// </summary>
        public IDictionary<int, RecordingDestFileDescriptor> DestFileDescriptorMap
        {
            get { return m_destFileDescriptorMap; }
        }

        public ThumbnailDescriptor ThumbnailDescriptor
        {
            get { return m_thumbnailDescriptor; }
            set { m_thumbnailDescriptor = value; }
        }
        
        private long m_maxRecordingDuration;
        private Dictionary<int, RecordingDestFileDescriptor> m_destFileDescriptorMap;
        private ThumbnailDescriptor m_thumbnailDescriptor;
    }
}
