/*
 * Describes one recording output: a destination URI plus an optional orientation, output media
 * properties and a crop rectangle in coordinates from 0 to 1. The crop area stays Rect2.Invalid()
 * unless it is set through the validating CropToArea setter.
 */
using Renmevik.Library.Base;
using Renmevik.Math;
using System;

namespace Renmevik.Component.Media
{
    public class RecordingDestFileDescriptor
    {
        public RecordingDestFileDescriptor(Uri destPath)
        {
            m_destPath = destPath;
            m_videoOrientation = null;
            m_outputMediaProperties = null;
        }

        /// <summary>
        /// A given crop area goes through the property setter, so an out-of-range rectangle makes
        /// this constructor throw ArgumentException.
        /// </summary>
        public RecordingDestFileDescriptor(Uri destPath, VideoOrientation videoOrientation, Rect2? cropToArea = default(Rect2?))
        {
            m_destPath = destPath;
            m_videoOrientation = videoOrientation;
            if (cropToArea != null && cropToArea.HasValue)
            {
                CropToArea = cropToArea.Value;
            }
        }

        public Uri DestPath
        {
            get { return m_destPath; }
            set { m_destPath = value; }
        }

        public VideoOrientation VideoOrientation
        {
            get { return m_videoOrientation; }
            set { m_videoOrientation = value; }
        }

        public Rect2 CropToArea
        {
            get { return m_cropToArea; }
            set
            {
                // Both corners must lie within [0,1] on each axis, and P00 must not exceed P11 on
                // either axis. For example, P00=(0.1,0.2) with P11=(0.9,0.8) is accepted, but
                // swapped corners are rejected. Zero-width or zero-height areas pass because the
                // comparisons are strict.
                if (value.P00.X < 0 || value.P00.X > 1 || value.P11.X < 0 || value.P11.X > 1 || value.P00.Y < 0 || value.P00.Y > 1 || value.P11.Y < 0 || value.P11.Y > 1)
                {
                    throw new ArgumentException("RecordingDestFileDescriptor: invalid crop area. Area coordiantes must be comprised between 0 and 1");
                }
                if (value.P00.X > value.P11.X || value.P00.Y > value.P11.Y)
                {
                    throw new ArgumentException("RecordingDestFileDescriptor: invalid crop area. Origin (P00) must be top-left");
                }

                m_cropToArea = value;
            }
        }

        public MediaProperties OutputMediaProperties
        {
            get { return m_outputMediaProperties; }
            set { m_outputMediaProperties = value; }
        }
        
        private Uri m_destPath;
        private VideoOrientation m_videoOrientation;
        private Rect2 m_cropToArea = Rect2.Invalid();
        private MediaProperties m_outputMediaProperties;
    }
}
