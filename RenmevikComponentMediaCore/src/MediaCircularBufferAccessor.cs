/*
 * Presents a media circular buffer through a cue in and cue out window, shifting positions so that
 * cue in becomes position zero. Producer and consumer methods are forwarded unchanged, and
 * property changes of the wrapped buffer are re-raised from this object. Span, duration and
 * position conversions apply the cues, while the Native methods skip the shift. The internal
 * SetCueIn and SetCueOut clamp their input to the buffer's span, and video cue in is also moved
 * onto a keyframe. Destroy detaches from the buffer; every other member dereferences it, so none
 * can be used afterwards.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

using Renmevik.Common;
using Renmevik.Component.ReporterLib;

namespace Renmevik.Component.MediaCore
{
	public class MediaCircularBufferAccessor : BindableObject, IMediaCircularBufferAccessor
	{
		/// <summary>
		/// The circular buffer we are accessing
		/// </summary>
		IMediaCircularBuffer m_circularBuffer;

        /// <summary>
        /// With these defaults SpanIn and SpanOut follow the buffer's own span, as long as that
        /// span starts at or above 0.
        /// </summary>
        long m_accessorCueIn;
        long m_accessorCueOut = long.MaxValue;

        /// <summary>
        /// The constructor
        /// </summary>
        public MediaCircularBufferAccessor(IMediaCircularBuffer circularBuffer)
		{
			m_circularBuffer = circularBuffer;
            // This subscription lets OnCircularBufferPropertyChanged re-raise buffer changes;
            // Destroy removes it.
            m_circularBuffer.PropertyChanged += OnCircularBufferPropertyChanged;
		}

		/// <summary>
		/// Destroy this circular buffer 
		/// </summary>
		public void Destroy()
		{
            m_circularBuffer.PropertyChanged -= OnCircularBufferPropertyChanged;
            m_circularBuffer = null;
		}

		public uint NbrOfElements
		{
			get 
			{
				return (m_circularBuffer.NbrOfElements);
			}
		}

		/// <summary>
		/// The producer index
		/// </summary>
		public long ProducerIndex
		{
			get
			{
				return (m_circularBuffer.ProducerIndex);
			}
		}

        #region Thread Safe Methods

        /// <summary>
        /// Each method in this region passes its arguments straight to the wrapped buffer; the cue
        /// window does not alter indices, offsets or consumer tokens here.
        /// </summary>
        public void ProduceNextElement(MediaBufferElementInfo element)
        {
            m_circularBuffer.ProduceNextElement(element);
        }

        public ConsumerRegistrationToken GetRegistrationToken(string threadName = "undefined")
        {
            return m_circularBuffer.GetRegistrationToken(threadName);
        }

        public void ReleaseRegistrationToken(ConsumerRegistrationToken token)
        {
            m_circularBuffer.ReleaseRegistrationToken(token);
        }

        public long GetConsumerIndex(ConsumerRegistrationToken token)
        {
            return m_circularBuffer.GetConsumerIndex(token);
        }

        public void AddEventToConsumer(ConsumerRegistrationToken token, EventWaitHandle ev)
        {
            m_circularBuffer.AddEventToConsumer(token, ev);
        }

        public void RemoveEventFromConsumer(ConsumerRegistrationToken token, EventWaitHandle ev)
        {
            m_circularBuffer.RemoveEventFromConsumer(token, ev);
        }

        /// <summary>
        /// This method will block until the next element is present!!!   The offset will be set to the offsetToProducer after the function has returned
        /// </summary>
        public MediaBufferElementInfo ConsumeFirstElement(ConsumerRegistrationToken token, ref uint index, Predicate<MediaBufferElementInfo> condition, PositionConstraint posConstraint = PositionConstraint.WAIT_FOR_ELEMENT | PositionConstraint.MAINTAIN_OFFSET, ConsumerRegistrationToken stayBehindOf = null)
        {
            return m_circularBuffer.ConsumeFirstElement(token, ref index, condition, posConstraint, stayBehindOf);
        }

        /// <summary>
        /// This method will block until the next element is present!!!   The offset will be set to the offsetToProducer after the function has returned
        /// </summary>
        public MediaBufferElementInfo ConsumeFirstElement(ConsumerRegistrationToken token, ref uint offsetToProducer, Predicate<MediaBufferElementInfo> condition, bool maintainOffset, PositionConstraint posConstraint = PositionConstraint.WAIT_FOR_ELEMENT | PositionConstraint.MAINTAIN_OFFSET, ConsumerRegistrationToken stayBehindOf = null)
        {
            return m_circularBuffer.ConsumeFirstElement(token, ref offsetToProducer, condition, maintainOffset, posConstraint, stayBehindOf);
        }

        /// <summary>
        /// This method will block until the next element is present!!!   The offset will be set to the offsetToProducer after the function has returned
        /// </summary>
        public MediaBufferElementInfo ConsumeFirstElement(ConsumerRegistrationToken token, ref uint offsetToProducer, bool waitForElement, bool maintainOffset)
        {
            return m_circularBuffer.ConsumeFirstElement(token, ref offsetToProducer, waitForElement, maintainOffset);
        }

        /// <summary>
        /// This method will block until the next element is present!!!
        /// It will keep the offset of the consumer to its offsetToOtherConsumer. 
        /// </summary>
        public MediaBufferElementInfo ConsumeFirstElement(ConsumerRegistrationToken token, ref uint offsetToOtherConsumer, ConsumerRegistrationToken otherConsumerToken, bool waitForElement, bool maintainOffset, bool stayBehind)
        {
            return m_circularBuffer.ConsumeFirstElement(token, ref offsetToOtherConsumer, otherConsumerToken, waitForElement, maintainOffset, stayBehind);
        }

        /// <summary>
        /// This method will block until the next element is present!!!
        /// </summary>
        public MediaBufferElementInfo ConsumeNextElement(ConsumerRegistrationToken token)
        {
            return m_circularBuffer.ConsumeNextElement(token);
        }

        #endregion

        #region Circular Buffer Methods

        void OnCircularBufferPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Re-raises under the same property name, so listeners of this accessor see the
            // buffer's changes.
            RaisePropertyChanged(e.PropertyName);
        }

        public MediaType MediaType
        {
            get
            {
                return (m_circularBuffer.MediaType);
            }
        }

        /// <summary>
        /// The later of cue in and the buffer's start: for a buffer spanning 1000 to 9000, cue in
        /// 2500 gives 2500 and cue in 500 gives 1000.
        /// </summary>
        public long SpanIn
        {
            get
            {
                // It not possible to shrink this range (for the video) 
                if (m_accessorCueIn <= m_circularBuffer.SpanIn)
                    return (m_circularBuffer.SpanIn);

                return (m_accessorCueIn);
            }
        }

        /// <summary>
        /// The earlier of cue out and the buffer's end, so the default long.MaxValue leaves the
        /// buffer end, 9000 in the example above.
        /// </summary>
        public long SpanOut
        {
            get
            {
                // It not possible to shrink this range (for the video) 
                if (m_accessorCueOut >= m_circularBuffer.SpanOut)
                    return (m_circularBuffer.SpanOut);

                return (m_accessorCueOut);
            }
        }

        /// <summary>
        /// With cue in 2500 and the default cue out on that buffer, 9000 - 2500 = 6500.
        /// </summary>
        public long Duration
        {
            get
            {
                return (SpanOut - SpanIn);
            }
        }

        /// <summary>
        /// Subtracts CueIn from the native position and keeps -1 as the not-found result; native
        /// 4000 with cue in 2500 gives 1500.
        /// </summary>
        public long IndexToPosition(int index)
        {
            long nativePosition = m_circularBuffer.IndexToPosition(index);
            if (nativePosition == -1)
                return (-1);
            return (nativePosition - CueIn);
        }

        /// <summary>
        /// Inverse of IndexToPosition: adds CueIn back before asking the buffer, so 1500 maps to
        /// native 4000 when cue in is 2500.
        /// </summary>
        public int PositionToIndex(long position)
        {
            long nativePosition = position + CueIn;
            return (m_circularBuffer.PositionToIndex(nativePosition));
        }

        public long AverageElementDuration
        {
            get
            {
                return (m_circularBuffer.AverageElementDuration);
            }
        }
        #endregion

        #region Cue In / Cue Out

        /// <summary>
        /// Clamps against the wrapped buffer's native span, not this accessor's SpanIn and SpanOut.
        /// A position at or before the buffer start becomes that start and returns at once without
        /// keyframe search; a position past the end becomes the end. Non-video media store the
        /// clamped value as is.
        /// </summary>
        internal long SetCueIn(long position)
        {
            long correctPosition = position;

            // test if within range
            if (position <= m_circularBuffer.SpanIn)
            {
                correctPosition = m_circularBuffer.SpanIn;
                return (m_accessorCueIn = correctPosition);
            }

            if (position > m_circularBuffer.SpanOut)
                correctPosition = m_circularBuffer.SpanOut;

            if(MediaType != MediaType.Video)
            {
                m_accessorCueIn = correctPosition;
                return (m_accessorCueIn);
            }

            // try to snap on keyframe
            Predicate<MediaBufferElementInfo> findIFrame = cbe => ((cbe.Flags & MediaElementFlag.IsIFrameFlag) != 0);

            // If the clamped position maps to no index, the previous cue in is kept and returned.
            int index = m_circularBuffer.PositionToIndex(correctPosition);
            if(index == -1)
                return(m_accessorCueIn);

            uint uIndex = (uint)index;

            // A temporary consumer is registered just for this search and released once the
            // timestamp has been read.
            ConsumerRegistrationToken consumerToken = m_circularBuffer.GetRegistrationToken("MediaCircularBufferAccesssor.SetCueIn");

            // Starting at the index of the clamped position, the first element with IsIFrameFlag
            // set is taken and its timestamp becomes the cue in, so the result can differ from the
            // request; only WAIT_FOR_ELEMENT is passed, without MAINTAIN_OFFSET.
            MediaBufferElementInfo element = m_circularBuffer.ConsumeFirstElement(consumerToken, ref uIndex, findIFrame, PositionConstraint.WAIT_FOR_ELEMENT, null);

            m_accessorCueIn = element.TimeStamp;

            m_circularBuffer.ReleaseRegistrationToken(consumerToken);

            return (m_accessorCueIn);
        }

        public long CueIn
        {
            get
            {
                return (m_accessorCueIn);
            }
        }

        /// <summary>
        /// Clamps into the native buffer span with no keyframe search: for a buffer spanning 1000
        /// to 9000, 12000 becomes 9000, 500 becomes 1000 and 5000 stays 5000.
        /// </summary>
        internal long SetCueOut(long position)
        {
            // test if within range
            if (position >= m_circularBuffer.SpanOut)
            {
                m_accessorCueOut = m_circularBuffer.SpanOut;
                return (m_accessorCueOut);
            }

            if (position < m_circularBuffer.SpanIn)
            {
                m_accessorCueOut = m_circularBuffer.SpanIn;
                return (m_accessorCueOut);
            }

            m_accessorCueOut = position;
            return (m_accessorCueOut);
        }

        public long CueOut
        {
            get
            {
                return (m_accessorCueOut);
            }
        }

        /// <summary>
        /// These helpers bypass the cue shift; NativePositionToPosition only subtracts CueIn, so
        /// native 4000 with cue in 2500 gives 1500.
        /// </summary>
        public int NativePositionToIndex(long nativePosition)
        {
            return (m_circularBuffer.PositionToIndex(nativePosition));
        }

        public long IndexToNativePosition(int index)
        {
            return (m_circularBuffer.IndexToPosition(index));
        }

        public long NativePositionToPosition(long position)
        {
            return (position - CueIn);
        }

        #endregion
    }
}
