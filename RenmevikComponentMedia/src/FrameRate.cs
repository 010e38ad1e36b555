/*
 * Holds a video frame rate as an integer numerator/denominator pair and converts it to frames per
 * second and to an average time per frame, in ticks at 10,000,000 per second. A rate can be built
 * from a double, a raw fraction, a MediaProperties object or a list of sample timestamps, and
 * Standardize snaps near-standard rates to exact fractions. A zero or negative numerator or
 * denominator makes IsValid false, and the derived properties then return 0 instead of dividing by
 * zero.
 */
using System.Collections.Generic;
using System;
using Renmevik.Library.Base;
using Renmevik.Common;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Represents a frame rate, i.e. the number of video frames per second.
    /// </summary>
    public struct FrameRate
    {
        /// <summary>
        /// A struct constructor must assign both fields before it can call the FramesPerSec setter,
        /// which then overwrites them.
        /// </summary>
        public FrameRate(double framesPerSec)
        {
            m_numerator = 0;
            m_denominator = 0;
            this.FramesPerSec = framesPerSec;
        }

		public FrameRate(int numerator, int denominator)
        {
            m_numerator = numerator;
            m_denominator = denominator;
        }

        /// <summary>
        /// Builds a frame rate object from a media properties object.
        /// </summary>
        /// <param name="mediaProperties"></param>
        public FrameRate(MediaProperties mediaProperties)
        {
            // A null object yields the invalid 0/0 rate.
            if (mediaProperties == null)
            {
                m_numerator = 0;
                m_denominator = 0;
            }
            else
            {
                // An explicit positive fraction takes priority; otherwise the rate is derived from
                // AverageTimePerFrame, and the tick value 333667 is replaced by the exact fraction
                // 30000/1001, which 10,000,000/333667 would only approximate.
                if (mediaProperties.FrameRateNumerator > 0 && mediaProperties.FrameRateDenominator > 0)
                {
                    m_numerator = mediaProperties.FrameRateNumerator;
                    m_denominator = mediaProperties.FrameRateDenominator;
                }
                else
                {
                    if (mediaProperties.AverageTimePerFrame == 333667L)
                    {
                        m_numerator = 30000;
                        m_denominator = 1001;
                    }
                    else
                    {
                        m_numerator = 10000000;
                        // Any other value gives 10,000,000 over the ticks, e.g. 400000 gives 25
                        // fps; an AverageTimePerFrame of 0 leaves the denominator at 0, which is
                        // an invalid rate.
                        m_denominator = (int) mediaProperties.AverageTimePerFrame;
                    }
                }
            }
        }

        public int Numerator
        {
            get { return m_numerator; }
            private set { m_numerator = value; }
        }

        public int Denominator
        {
            get { return m_denominator; }
            private set { m_denominator = value; }
        }

        public bool IsValid
        {
            get { return (m_numerator > 0 && m_denominator > 0); }
        }

        public double FramesPerSec
        {
            get
            {
                if (m_denominator <= 0)
                {
                    return 0.0;
                }
                else
                {
                    return (double)m_numerator / (double)m_denominator;
                }
            }
            set
            {
                // Zero or negative input stores the invalid 0/0 rate.
                if (value <= 0.0)
                {
                    m_numerator = 0;
                    m_denominator = 0;
                    return;
                }

                // The rate is scaled to ticks over a denominator of 10,000,000, and both are
                // divided by 10 until the numerator fits in an int, so precision is lost only for
                // large rates. For example, 29.97 gives 299700000/10000000 with no division, while
                // 300 gives 3000000000, which becomes 300000000/1000000.
                double numerator = 10000000.0 * value;
                double maxIntPrecision = 2147483646.0;
                m_denominator = 10000000;

                while (numerator >= maxIntPrecision && m_denominator >= 10)
                {
                    numerator /= 10.0;
                    m_denominator /= 10;
                }

                m_numerator = (int)System.Math.Round(numerator);
            }
        }

        public double AverageTimePerFrame
        {
            get
            {
                if (m_numerator <= 0)
                {
                    return 0.0;
                }
                // Ticks per frame, e.g. 30000/1001 gives 1001 * 10,000,000 / 30000 ≈ 333666.67.
                return ((double)m_denominator * 10000000.0) / m_numerator;
            }
        }

        public long AverageTimePerFrameRoundedAsLong
        {
            get
            {
                long roundedAtpf = (long) System.Math.Round(this.AverageTimePerFrame);
                return roundedAtpf;
            }
        }

        /// <summary>
        /// Snaps a rate within 0.02 fps of 29.97 to 30000/1001, one near 23.975 to 24000/1001, and
        /// one near a whole number to n/1, e.g. 25.01 becomes 25/1. The first match wins and other
        /// rates stay unchanged. An invalid rate reads as 0 fps and becomes 0/1, which is still
        /// invalid.
        /// </summary>
        public void Standardize()
        {
            double framesPerSec = this.FramesPerSec;
            double rounded = System.Math.Round(framesPerSec);
            double eps = 0.02;

            if (System.Math.Abs(framesPerSec - 29.97) < eps)
            {
                m_numerator = 30000;
                m_denominator = 1001;
                return;
            }
            if (System.Math.Abs(framesPerSec - 23.975) < eps)
            {
                m_numerator = 24000;
                m_denominator = 1001;
                return;
            }
            if (System.Math.Abs(framesPerSec - rounded) < eps)
            {
                m_numerator = (int)rounded;
                m_denominator = 1;
                return;
            }
        }

        /// <summary>
        /// Computes a frame rate from a list of sample timestamps (from the raw PTS stream) by computing the average interval time used between samples.
        /// The smallest and largest intervals are discarded when more than 2 intervals exist, and discarded once more when 12 or more remain, as they are likely to be innaccurate.
        /// </summary>
        /// <param name="sampleTimes">The sample timestamps, from within the raw PTS stream of a media file.</param>
        /// <returns>The computed frame rate.</returns>
        public static FrameRate ComputeFrameRateFromSampleTimes(List<long> sampleTimes)
        {
            // Fewer than two timestamps give no interval, so the invalid 0/0 rate is returned.
            if (sampleTimes.Count < 2)
            {
                return new FrameRate(0, 0);
            }

            // Working on a sorted copy leaves the caller's list untouched and makes every interval
            // non-negative.
            var dessu = new List<long>();
            dessu.AddRange(sampleTimes);
            dessu.Sort();

            var baseInterval = new List<long>();
            for (int i = 1; i < dessu.Count; i++)
            {
                long exactInterval = dessu[i] - dessu[i-1];
                baseInterval.Add(exactInterval);
            }
            // After sorting, the extremes sit at both ends of the list. Example: 5 timestamps give
            // 4 intervals, trimmed to 2; 14 intervals are trimmed to 12 and then again to 10; 2
            // intervals are kept as they are.
            baseInterval.Sort();
            if (baseInterval.Count > 2)
            {
                baseInterval.RemoveAt(0);
                baseInterval.RemoveAt(baseInterval.Count - 1);
            }
            if (baseInterval.Count >= 12)
            {
                baseInterval.RemoveAt(0);
                baseInterval.RemoveAt(baseInterval.Count - 1);
            }

            double ticksInterval = 0;
            for (int i = 0; i < baseInterval.Count; i++)
            {
                ticksInterval += baseInterval[i];
            }
            ticksInterval /= (double)baseInterval.Count;

            // The result is 10,000,000 over the mean interval rounded to whole ticks, e.g. a mean
            // of 400000 gives 25 fps. Duplicate timestamps add zero intervals, and a mean of 0
            // leaves the denominator at 0, so FramesPerSec reports 0.
            return new FrameRate(10000000, (int) System.Math.Round(ticksInterval));
        }

        /// <summary>
        /// Represents this frame rate as a string of the shape "framesPerSec=numerator/denominator, avg=averageTimePerFrame".
        /// </summary>
        public override string ToString()
        {
            string str = String.Format("{0}={1}/{2}, avg={3}",
                FramesPerSec, m_numerator, m_denominator, AverageTimePerFrame
            );
            return str;
        }

        private int m_numerator;
        private int m_denominator;
    }
}
