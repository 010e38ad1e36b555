using System;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
    /// <summary>
    /// IMediaCircularBuffer implementation with observable properties taht drop each time an element is pushed 
    // into the buffer (while the property name remains the same as until now, the value indicated is the count
    // of element pushed into the in the circular buffer
    /// </summary>
    public class MediaCircularBuffer : CircularBuffer<MediaBufferElementInfo>, IMediaCircularBuffer
    {
        /// <summary>
        /// Circular buffer of media samples that turns production indices into timestamps and back.
        /// </summary>
        private MediaType m_mediaType;
        public MediaCircularBuffer(uint nbrOfElements, MediaType mediaType)
            : base(nbrOfElements)
        {
            // Set up logging
            if (Logger.LoggingLevel >= Renmevik.Component.ReporterLib.LoggingLevel.Info)
                LogInfo = Logger.LogInfo;
            if (Logger.LoggingLevel >= Renmevik.Component.ReporterLib.LoggingLevel.Warning)
                LogWarning = Logger.LogWarning;
            if (Logger.LoggingLevel >= Renmevik.Component.ReporterLib.LoggingLevel.Verbose)
                LogVerbose = Logger.Log;

            m_mediaType = mediaType;
        }

        #region IMediaAdvBuffer implementation

        /// <summary>
        /// The type of media for this buffer
        /// </summary>
        public MediaType MediaType
        {
            get { return m_mediaType; }
        }

        /// <summary>
        /// Returns the duration from SpanIn to SpanOut interval
        /// </summary>
        public Int64 Duration
        {
            get { return (SpanOut - SpanIn); }
        }

        /// <summary>
        /// Returns the timestamp of the earliest element in the buffer
        /// </summary>
        public Int64 SpanIn
        {
            get
            {
                // Returns 0 when nothing has been produced, so Duration is 0 for an empty buffer.
                if (ProducerIndex <= 0)
                {
                    return 0;
                }
                if ((m_elementInfoArray == null) || (m_elementInfoArray.Length == 0))
                {
                    return 0;
                }
                UInt32 uEarliestElementIndexInBuffer = IndexInBuffer(EarliestElementIndex());
                return (m_elementInfoArray[(Int32)uEarliestElementIndexInBuffer].Element.TimeStamp);
            }
        }

        /// <summary>
        /// Returns the timestamp of the latest element in the buffer
        /// </summary>
        public Int64 SpanOut
        {
            get
            {
                if (ProducerIndex <= 0)
                {
                    return 0;
                }
                if ((m_elementInfoArray == null) || (m_elementInfoArray.Length == 0))
                {
                    return 0;
                }
                UInt32 uLatestElementIndexInBuffer = IndexInBuffer(LatestElementIndex());
                return (m_elementInfoArray[(Int32)uLatestElementIndexInBuffer].Element.TimeStamp);
            }
        }

        /// <summary>
        /// Returns the timestamp at the given consumer cursor pos
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Int64 IndexToPosition(Int32 index)
        {
            // Returns -1 for an index not yet produced, for a negative index, and for a slot that
            // holds no valid element, such as one already overwritten.
            if (index > ProducerIndex)
            {
                return -1;
            }

            if ((m_elementInfoArray == null) || (m_elementInfoArray.Length == 0) || (index < 0))
            {
                return -1;
            }

            UInt32 uIndexInBuffer = IndexInBuffer(index);
            if (!m_elementInfoArray[(Int32)uIndexInBuffer].IsValid
                || (int)m_elementInfoArray[(Int32)uIndexInBuffer].ProductionIndex != index)
            {
                return -1;   // empty element
            }
            else
            {
                return m_elementInfoArray[(Int32)uIndexInBuffer].Element.TimeStamp;
            }
        }

        /// <summary>
        /// Returns the last available index for the given timestamp
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public Int32 PositionToIndex(Int64 position)
        {
            //Perf: could keep everything sorted to different effect in the circular buffer, like a search in log(N) rather than N
            int mathingStart = -1; // index of element available pointing to a position before the requested timestamp
            int matchingLast = -1; // same thing, but pointing to a timestamp <= requested

            const int SearchMaxOffset = 16; //Addition to the latest element to avoid searching the whole buffer each time.

            Predicate<ElementInfo<MediaBufferElementInfo>> matchingLargestPredicateMatch =
                x => x.IsValid && x.Element.TimeStamp >= position;
            //in circular buffer, the LargestPredicateMatch is empty
            //the smallest match is the latest element, we first try just after latest element, if not then on
            //the whole buffer, which is a two-step hit...
            uint mostEarly = EarliestElementIndex();
            if (mostEarly != 0)
            {
                uint startIdx = IndexInBuffer(mostEarly);
                mathingStart = Array.FindIndex(m_elementInfoArray, (int)startIdx, (int)(m_nbrOfElements - startIdx), matchingLargestPredicateMatch);
            }
            if (mathingStart == -1)
            {
                mathingStart = Array.FindIndex(m_elementInfoArray, matchingLargestPredicateMatch);
            }

            if (mathingStart == -1)
                return -1;//not found

            long ts1 = m_elementInfoArray[mathingStart].Element.TimeStamp;


            Predicate<ElementInfo<MediaBufferElementInfo>> matchingSecondMatch =
                x => x.IsValid && x.Element.TimeStamp >= position && x.Element.TimeStamp < ts1;
            int startIndexSecondSearch = mathingStart + 1;
            // The second search is clamped so it never runs past the end of the array and never
            // wraps around.
            int secondSearchCount = (int)System.Math.Min(SearchMaxOffset, m_nbrOfElements - startIndexSecondSearch);
            matchingLast = Array.FindIndex(m_elementInfoArray,
                                           startIndexSecondSearch, // try just after latest element
                                           secondSearchCount, // in a range of SearchMaxOffset
                                           matchingSecondMatch);

            int elementFound = (matchingLast != -1) ? matchingLast : mathingStart;
            return (int)m_elementInfoArray[elementFound].ProductionIndex;
        }

        /// <summary>
        /// Average distance between element timestamp
        /// </summary>
        public Int64 AverageElementDuration
        {
            // With fewer than 2 elements there is no interval, so 0 is returned. For example, 5
            // elements spanning timestamps 0 to 400 give 400 / 4 = 100.
            get
            {
                // Can't compute average if less than 2 element
                if (ProducerIndex <= 1)
                {
                    return 0;
                }
                uint EarliestElementIndexInBuffer = IndexInBuffer(EarliestElementIndex());
                uint LatestElementIndexInBuffer = IndexInBuffer(LatestElementIndex());

                long ts1 = m_elementInfoArray[EarliestElementIndexInBuffer].Element.TimeStamp;
                long ts2 = m_elementInfoArray[LatestElementIndexInBuffer].Element.TimeStamp;
                if (ProducerIndex < m_nbrOfElements)
                {
                    return (ts2 - ts1) / (ProducerIndex - 1);
                }

                // Once the buffer has wrapped, the divisor is the capacity and not capacity - 1.
                return (ts2 - ts1) / m_nbrOfElements;
            }
        }
        #endregion

    }
}
