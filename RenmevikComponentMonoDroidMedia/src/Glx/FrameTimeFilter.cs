/*
 * Thins a stream of frame timestamps down to an output frame rate. AddFrameTime converts each
 * nanosecond time, records the gap from the previous input, and either passes the frame to the
 * callback, returning 1, or drops it, returning 0. Until an input rate has been measured, each
 * call retries ComputeInputFramerate, which clusters the gaps once 100 exist. A measured input
 * rate outranks the external one, and SetFramerates restarts all timing when either rate changes.
 */
using System;
using System.Collections.Generic;
using Renmevik.Component.Media;

namespace Renmevik.Component.MonoDroidMedia.Glx
{
	public class FrameTimeFilter
	{
		/// <summary>
		/// Cluster of nearby input gaps; Delta is what new gaps are matched against, and it follows
		/// the running mean.
		/// </summary>
		private class InputDeltaDescriptor
		{
			public double Delta;

			public double DeltaSum;

			public double DeltaMean;

			public List<double> Deltas = new List<double>();

			public int Count => Deltas.Count;

			public double Framerate
			{
				get
				{
					// An emptied cluster has mean 0 and reports 0 instead of dividing.
					if (!(DeltaMean > 0.0))
					{
						return 0.0;
					}
					return 1.0 / DeltaMean;
				}
			}

			private void Clear()
			{
				Delta = 0.0;
				DeltaSum = 0.0;
				DeltaMean = 0.0;
				Deltas.Clear();
			}

			public void ComputeMean()
			{
				int count = Deltas.Count;
				if (count == 0)
				{
					Delta = 0.0;
					DeltaSum = 0.0;
					DeltaMean = 0.0;
					return;
				}
				double deltaSum = 0.0;
				for (int i = 0; i < count; i++)
				{
					deltaSum += Deltas[i];
				}
				DeltaSum = deltaSum;
				DeltaMean = deltaSum / count;
				Delta = DeltaMean;
			}

			/// <summary>
			/// Keeps the sorted positions floor(count × low) through ceil(count × high) inclusive,
			/// then refreshes the mean. With 40 gaps and 0.05/0.95 that is positions 2 to 38, which
			/// drops the two smallest gaps and the largest; under 20 gaps the range covers
			/// everything and nothing changes.
			/// </summary>
			public void RemoveOutliers(double lowPercentile, double highPercentile)
			{
				int count = Deltas.Count;
				int lowIndex = (int)System.Math.Floor((double)count * lowPercentile);
				int highIndex = (int)System.Math.Ceiling((double)count * highPercentile);
				if (lowIndex <= 0 && highIndex >= count)
				{
					return;
				}
				if (lowIndex > highIndex)
				{
					return;
				}
				List<double> sortedDeltas = new List<double>();
				sortedDeltas.AddRange(Deltas);
				sortedDeltas.Sort();
				Deltas.Clear();
				for (int i = lowIndex; i <= highIndex; i++)
				{
					Deltas.Add(sortedDeltas[i]);
				}
				ComputeMean();
			}

			/// <summary>
			/// Moves all of idd's gaps here; idd is left empty, not removed from any list.
			/// </summary>
			public void Merge(InputDeltaDescriptor idd)
			{
				Deltas.AddRange(idd.Deltas);
				ComputeMean();
				idd.Clear();
			}
		}

		private double m_externalInputFramerate;

		private double m_computedInputFramerate;

		private double m_inputFramerate;

		private double m_outputFramerate;

		/// <summary>
		/// double.MinValue means no frame yet; AddFrameTime tests for it and SetFramerates restores
		/// it.
		/// </summary>
		private double m_firstInputFrameTime = double.MinValue;

		private double m_lastInputFrameTime = double.MinValue;

		private int m_inputFrameCount;

		private double m_inputDeltaSum = double.MinValue;

		private double m_inputDeltaMean = double.MinValue;

		private double m_firstOutputFrameTime = double.MinValue;

		private double m_lastOutputFrameTime = double.MinValue;

		/// <summary>
		/// Output slots advanced since the first output, including slots skipped by late frames;
		/// GetComputedOutputFrameRate divides the elapsed time by it.
		/// </summary>
		private int m_frameCount;

		private List<double> m_inputDeltas;

		private List<InputDeltaDescriptor> m_inputDeltaDescriptors;

		public FrameTimeFilter()
		{
			m_inputDeltas = new List<double>();
			m_inputDeltaDescriptors = new List<InputDeltaDescriptor>();
			m_computedInputFramerate = 0.0;
		}

		public void SetExternalInputFramerate(double inputFramerate)
		{
			m_externalInputFramerate = inputFramerate;
			UpdateInputFramerate();
		}

		public void SetOutputFramerate(double outputFramerate)
		{
			SetFramerates(m_inputFramerate, outputFramerate);
		}

		private void UpdateInputFramerate()
		{
			if (m_computedInputFramerate > 0.0)
			{
				SetFramerates(m_computedInputFramerate, m_outputFramerate);
			}
			else
			{
				SetFramerates(m_externalInputFramerate, m_outputFramerate);
			}
		}

		private void SetFramerates(double inputFramerate, double outputFramerate)
		{
			// Exact comparison: any change clears the first/last times and the slot count so the
			// next frame starts fresh; recorded input gaps are kept.
			if (inputFramerate != m_inputFramerate || outputFramerate != m_outputFramerate)
			{
				Logger.LogInfo("****************************");
				Logger.LogInfo($"**************************** framerates changed input={inputFramerate} output={outputFramerate}");
				Logger.LogInfo("****************************");
				m_inputFramerate = inputFramerate;
				m_outputFramerate = outputFramerate;
				m_firstInputFrameTime = double.MinValue;
				m_lastInputFrameTime = double.MinValue;
				m_firstOutputFrameTime = double.MinValue;
				m_lastOutputFrameTime = double.MinValue;
				m_frameCount = 0;
			}
		}

		public double GetInputFrameRate()
		{
			return m_inputFramerate;
		}

		/// <summary>
		/// Example: 30 slots over an elapsed 1.0 gives 30; the result is 0 before any slot passes.
		/// </summary>
		public double GetComputedOutputFrameRate()
		{
			if (m_lastOutputFrameTime > m_firstOutputFrameTime && m_frameCount > 0)
			{
				double elapsed = m_lastOutputFrameTime - m_firstOutputFrameTime;
				double meanPeriod = elapsed / m_frameCount;
				return 1.0 / meanPeriod;
			}
			return 0.0;
		}

		public int AddFrameTime(long frameTimeNs, FrameTimeFilterAction frameTimeFilterAction)
		{
			double frameTime = Util.NsToSecs(frameTimeNs);
			// The first frame after a reset has no predecessor, so no gap is recorded.
			if (m_firstInputFrameTime == double.MinValue)
			{
				m_firstInputFrameTime = frameTime;
				m_inputDeltaSum = 0.0;
				m_inputDeltaMean = 0.0;
			}
			else
			{
				double delta = frameTime - m_lastInputFrameTime;
				m_inputDeltaSum += delta;
				m_inputDeltas.Add(delta);
			}
			if (m_computedInputFramerate == 0.0)
			{
				ComputeInputFramerate();
			}
			m_lastInputFrameTime = frameTime;
			// The first frame after a reset is always emitted and anchors later output slots.
			if (m_firstOutputFrameTime == double.MinValue)
			{
				m_firstOutputFrameTime = frameTime;
				m_lastOutputFrameTime = frameTime;
				frameTimeFilterAction(frameTimeNs, null);
				return 1;
			}
			// Without two positive rates there is nothing to decimate to, so the frame passes.
			if (m_inputFramerate <= 0.0 || m_outputFramerate <= 0.0)
			{
				m_lastOutputFrameTime = frameTime;
				frameTimeFilterAction(frameTimeNs, null);
				return 1;
			}
			double inputPeriod = 1.0 / m_inputFramerate;
			double outputPeriod = 1.0 / m_outputFramerate;
			double shorterPeriod = System.Math.Min(inputPeriod, outputPeriod);
			double nextOutputTime = m_lastOutputFrameTime + outputPeriod;
			// Frames within a quarter of the shorter period of the next slot are on time. Example:
			// input 60 and output 30 give a tolerance of 0.00417; after an output at 0, a frame at
			// 0.01667 is dropped and one at 0.0333 is emitted.
			double tolerance = 0.25 * shorterPeriod;
			if (frameTime < nextOutputTime - tolerance)
			{
				return 0;
			}
			if (frameTime < nextOutputTime + tolerance)
			{
				m_lastOutputFrameTime = frameTime;
				m_frameCount++;
				frameTimeFilterAction(frameTimeNs, null);
				return 1;
			}
			// A late frame landing within 0.1 period of a whole slot is emitted at its own time,
			// counting that many slots.
			double outputPeriods = (frameTime - m_lastOutputFrameTime) / outputPeriod;
			double roundedPeriods = System.Math.Round(outputPeriods);
			if (System.Math.Abs(outputPeriods - roundedPeriods) < 0.1)
			{
				m_lastOutputFrameTime = frameTime;
				m_frameCount += (int)roundedPeriods;
				frameTimeFilterAction(frameTimeNs, null);
				return 1;
			}
			// Otherwise the stamp is snapped back to the last whole slot. Example: with period
			// 0.0333, a frame 0.085 after the last output is 2.55 periods, so it is emitted
			// stamped 0.0667 later, and that becomes the new reference.
			int wholePeriods = (int)System.Math.Floor(outputPeriods);
			if (wholePeriods >= 1)
			{
				double snappedTime = m_lastOutputFrameTime + (double)wholePeriods * outputPeriod;
				long snappedTimeNs = Util.SecsToNs(snappedTime);
				m_lastOutputFrameTime = snappedTime;
				m_frameCount += wholePeriods;
				frameTimeFilterAction(snappedTimeNs, null);
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Returns early, leaving the computed rate at 0, until at least 100 gaps are recorded.
		/// </summary>
		private void ComputeInputFramerate()
		{
			int count = m_inputDeltas.Count;
			if (count < 100)
			{
				return;
			}
			double deltaTolerance = 0.001;
			List<InputDeltaDescriptor> groups = new List<InputDeltaDescriptor>();
			// Each gap joins the first cluster whose running mean is within 0.001; otherwise it
			// starts a new cluster, inserted before the first cluster with a larger Delta, so the
			// list is ascending when clusters are created.
			for (int i = 0; i < count; i++)
			{
				InputDeltaDescriptor group = null;
				double delta = m_inputDeltas[i];
				for (int j = 0; j < groups.Count; j++)
				{
					InputDeltaDescriptor candidate = groups[j];
					if (System.Math.Abs(delta - candidate.Delta) < deltaTolerance)
					{
						group = candidate;
						break;
					}
				}
				if (group == null)
				{
					group = new InputDeltaDescriptor();
					group.Delta = delta;
					group.DeltaSum = 0.0;
					bool inserted = false;
					for (int k = 0; k < groups.Count; k++)
					{
						InputDeltaDescriptor existing = groups[k];
						if (group.Delta < existing.Delta)
						{
							groups.Insert(k, group);
							inserted = true;
							break;
						}
					}
					if (!inserted)
					{
						groups.Add(group);
					}
				}
				group.Deltas.Add(delta);
				group.DeltaSum += delta;
				group.DeltaMean = group.DeltaSum / group.Count;
				group.Delta = group.DeltaMean;
			}
			Logger.LogInfo("---------------------- ComputeInputFramerate phase 1 ------------------------");
			for (int l = 0; l < groups.Count; l++)
			{
				InputDeltaDescriptor descriptor = groups[l];
				Logger.LogInfo($"InputDeltaDescriptor[{l}] n={descriptor.Count} deltaMean={descriptor.DeltaMean:F5} frameRate={descriptor.Framerate:F5}");
			}
			Logger.LogInfo("---------------------- ComputeInputFramerate phase 2: merge close neighbors ------------------------");
			// Neighbours within tolerance merge forward into the later cluster, leaving the
			// earlier one empty; the merged cluster is then compared with its own next neighbour,
			// so merges can chain.
			for (int m = 0; m < groups.Count - 1; m++)
			{
				InputDeltaDescriptor descriptor = groups[m];
				InputDeltaDescriptor next = groups[m + 1];
				if (System.Math.Abs(descriptor.DeltaMean - next.DeltaMean) < deltaTolerance)
				{
					Logger.LogInfo($"Merge [{m}] into [{m + 1}]");
					next.Merge(descriptor);
				}
				Logger.LogInfo($"InputDeltaDescriptor[{m}] n={descriptor.Count} deltaMean={descriptor.DeltaMean:F5} frameRate={descriptor.Framerate:F5}");
			}
			Logger.LogInfo("---------------------- ComputeInputFramerate phase 3: remove outliers ------------------------");
			for (int n = 0; n < groups.Count; n++)
			{
				InputDeltaDescriptor descriptor = groups[n];
				descriptor.RemoveOutliers(0.05, 0.95);
				Logger.LogInfo($"InputDeltaDescriptor[{n}] n={descriptor.Count} deltaMean={descriptor.DeltaMean:F5} frameRate={descriptor.Framerate:F5}");
			}
			Logger.LogInfo("---------------------- ComputeInputFramerate phase 4: select best idd ------------------------");
			// quarterIndex is the first cluster holding more than count / 4 gaps (integer
			// division); taking the earlier of it and the biggest cluster favours the shortest
			// common gap. Example: if, after trimming, 60 gaps sit near 0.0167 and 120 near 0.0333
			// out of 200 recorded, the first cluster is selected, giving about 60.
			int quarterIndex = -1;
			int largestCount = 0;
			int largestIndex = -1;
			for (int index = 0; index < groups.Count; index++)
			{
				InputDeltaDescriptor descriptor = groups[index];
				if (descriptor.Count > largestCount)
				{
					largestCount = descriptor.Count;
					largestIndex = index;
				}
				if (quarterIndex < 0 && descriptor.Count > count / 4)
				{
					quarterIndex = index;
				}
			}
			int selectedIndex = System.Math.Min(largestIndex, quarterIndex);
			if (quarterIndex < 0)
			{
				selectedIndex = largestIndex;
			}
			InputDeltaDescriptor selected = groups[selectedIndex];
			// Once this is positive, AddFrameTime stops calling here and UpdateInputFramerate
			// adopts it, restarting timing if it differs.
			m_computedInputFramerate = selected.Framerate;
			Logger.LogInfo($"Selected InputDeltaDescriptor[{selectedIndex}]. m_computedInputFramerate={m_computedInputFramerate:F5}");
			UpdateInputFramerate();
		}
	}
}
