using System;
using System.Collections.Generic;
using Renmevik.Component.Media;

namespace Renmevik.Component.MonoDroidMedia.Glx
{
	public class FrameTimeFilter
	{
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
				double num = 0.0;
				for (int i = 0; i < count; i++)
				{
					num += Deltas[i];
				}
				DeltaSum = num;
				DeltaMean = num / (double)count;
				Delta = DeltaMean;
			}

			public void RemoveOutliers(double lowPercentile, double highPercentile)
			{
				int count = Deltas.Count;
				// Keeps the sorted deltas from floor(5%) to ceil(95%). Example: 100 deltas keep
				// indices 5 through 95.
				int num = (int)System.Math.Floor((double)count * lowPercentile);
				int num2 = (int)System.Math.Ceiling((double)count * highPercentile);
				if (num <= 0 && num2 >= count)
				{
					return;
				}
				if (num > num2)
				{
					return;
				}
				List<double> list = new List<double>();
				list.AddRange(Deltas);
				list.Sort();
				Deltas.Clear();
				for (int i = num; i <= num2; i++)
				{
					Deltas.Add(list[i]);
				}
				ComputeMean();
			}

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

		private double m_firstInputFrameTime = double.MinValue;

		private double m_lastInputFrameTime = double.MinValue;

		private int m_inputFrameCount;

		private double m_inputDeltaSum = double.MinValue;

		private double m_inputDeltaMean = double.MinValue;

		private double m_firstOutputFrameTime = double.MinValue;

		private double m_lastOutputFrameTime = double.MinValue;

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
			// A rate measured from timestamps always overrides the externally set one.
			if (m_computedInputFramerate > 0.0)
			{
				SetFramerates(m_computedInputFramerate, m_outputFramerate);
			}
			else
			{
				SetFramerates(m_externalInputFramerate, m_outputFramerate);
			}
		}

		/// <summary>
		/// Timing state is reset only when a rate really changes. A rate detected mid-stream
		/// therefore makes the next frame the new first output frame. The collected input deltas
		/// are kept.
		/// </summary>
		private void SetFramerates(double inputFramerate, double outputFramerate)
		{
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

		public double GetComputedOutputFrameRate()
		{
			// Average output rate over the frame slots counted since the last reset. It is 0 until
			// time has advanced.
			if (m_lastOutputFrameTime > m_firstOutputFrameTime && m_frameCount > 0)
			{
				double num = m_lastOutputFrameTime - m_firstOutputFrameTime;
				double num2 = num / (double)m_frameCount;
				return 1.0 / num2;
			}
			return 0.0;
		}

		/// <summary>
		/// Returns 1 when the action was called for this frame and 0 when the frame was dropped.
		/// The action may get a rewritten timestamp, not frameTimeNs.
		/// </summary>
		public int AddFrameTime(long frameTimeNs, FrameTimeFilterAction frameTimeFilterAction)
		{
			double num = Util.NsToSecs(frameTimeNs);
			// double.MinValue marks "no frame yet". The first frame only sets the start, so it
			// adds no delta.
			if (m_firstInputFrameTime == double.MinValue)
			{
				m_firstInputFrameTime = num;
				m_inputDeltaSum = 0.0;
				m_inputDeltaMean = 0.0;
			}
			else
			{
				double item = num - m_lastInputFrameTime;
				m_inputDeltaSum += item;
				m_inputDeltas.Add(item);
			}
			// Runs on every frame until a nonzero rate is found. Before 100 deltas exist it
			// returns at once.
			if (m_computedInputFramerate == 0.0)
			{
				ComputeInputFramerate();
			}
			m_lastInputFrameTime = num;
			if (m_firstOutputFrameTime == double.MinValue)
			{
				m_firstOutputFrameTime = num;
				m_lastOutputFrameTime = num;
				frameTimeFilterAction(frameTimeNs, null);
				return 1;
			}
			// With no known rate on either side, every frame passes unchanged.
			if (m_inputFramerate <= 0.0 || m_outputFramerate <= 0.0)
			{
				m_lastOutputFrameTime = num;
				frameTimeFilterAction(frameTimeNs, null);
				return 1;
			}
			double num2 = 1.0 / m_inputFramerate;
			double num3 = 1.0 / m_outputFramerate;
			double num4 = System.Math.Min(num2, num3);
			double num5 = m_lastOutputFrameTime + num3;
			double num6 = 0.25 * num4;
			// The frame comes earlier than the next output slot, by more than a quarter of the
			// shorter period. Example: input 30 fps and output 24 fps give a slot every 0.04167 s
			// and a tolerance of 0.25 × 0.03333 = 0.00833 s. So a frame earlier than last + 0.0333
			// s is dropped.
			if (num < num5 - num6)
			{
				return 0;
			}
			if (num < num5 + num6)
			{
				m_lastOutputFrameTime = num;
				m_frameCount++;
				frameTimeFilterAction(frameTimeNs, null);
				return 1;
			}
			// Number of output periods since the last passed frame. If this is within 0.1 of a
			// whole number, the frame keeps its own timestamp, and every slot it spans counts
			// toward m_frameCount.
			double num7 = (num - m_lastOutputFrameTime) / num3;
			double num8 = System.Math.Round(num7);
			if (System.Math.Abs(num7 - num8) < 0.1)
			{
				m_lastOutputFrameTime = num;
				m_frameCount += (int)num8;
				frameTimeFilterAction(frameTimeNs, null);
				return 1;
			}
			// The frame is off-grid. It is passed with its timestamp moved back to the last whole
			// output slot, so output timestamps stay on multiples of the output period.
			int num9 = (int)System.Math.Floor(num7);
			if (num9 >= 1)
			{
				double num10 = m_lastOutputFrameTime + (double)num9 * num3;
				long frameTimeNs2 = Util.SecsToNs(num10);
				m_lastOutputFrameTime = num10;
				m_frameCount += num9;
				frameTimeFilterAction(frameTimeNs2, null);
				return 1;
			}
			return 0;
		}

		private void ComputeInputFramerate()
		{
			int count = m_inputDeltas.Count;
			if (count < 100)
			{
				return;
			}
			double num = 0.001;
			List<InputDeltaDescriptor> list = new List<InputDeltaDescriptor>();
			// Phase 1 groups deltas within 1 ms of a group's running mean. Groups are kept sorted
			// by ascending delta, so a lower index means a higher frame rate.
			for (int i = 0; i < count; i++)
			{
				InputDeltaDescriptor inputDeltaDescriptor = null;
				double delta = m_inputDeltas[i];
				for (int j = 0; j < list.Count; j++)
				{
					InputDeltaDescriptor inputDeltaDescriptor2 = list[j];
					if (System.Math.Abs(delta - inputDeltaDescriptor2.Delta) < num)
					{
						inputDeltaDescriptor = inputDeltaDescriptor2;
						break;
					}
				}
				if (inputDeltaDescriptor == null)
				{
					inputDeltaDescriptor = new InputDeltaDescriptor();
					inputDeltaDescriptor.Delta = delta;
					inputDeltaDescriptor.DeltaSum = 0.0;
					bool flag = false;
					for (int k = 0; k < list.Count; k++)
					{
						InputDeltaDescriptor inputDeltaDescriptor3 = list[k];
						if (inputDeltaDescriptor.Delta < inputDeltaDescriptor3.Delta)
						{
							list.Insert(k, inputDeltaDescriptor);
							flag = true;
							break;
						}
					}
					if (!flag)
					{
						list.Add(inputDeltaDescriptor);
					}
				}
				inputDeltaDescriptor.Deltas.Add(delta);
				inputDeltaDescriptor.DeltaSum += delta;
				inputDeltaDescriptor.DeltaMean = inputDeltaDescriptor.DeltaSum / (double)inputDeltaDescriptor.Count;
				inputDeltaDescriptor.Delta = inputDeltaDescriptor.DeltaMean;
			}
			Logger.LogInfo("---------------------- ComputeInputFramerate phase 1 ------------------------");
			for (int l = 0; l < list.Count; l++)
			{
				InputDeltaDescriptor inputDeltaDescriptor4 = list[l];
				Logger.LogInfo($"InputDeltaDescriptor[{l}] n={inputDeltaDescriptor4.Count} deltaMean={inputDeltaDescriptor4.DeltaMean:F5} frameRate={inputDeltaDescriptor4.Framerate:F5}");
			}
			Logger.LogInfo("---------------------- ComputeInputFramerate phase 2: merge close neighbors ------------------------");
			// Neighbours whose means are within 1 ms merge forward into the later group. The
			// emptied group then reports count 0 and frame rate 0.
			for (int m = 0; m < list.Count - 1; m++)
			{
				InputDeltaDescriptor inputDeltaDescriptor4 = list[m];
				InputDeltaDescriptor inputDeltaDescriptor5 = list[m + 1];
				if (System.Math.Abs(inputDeltaDescriptor4.DeltaMean - inputDeltaDescriptor5.DeltaMean) < num)
				{
					Logger.LogInfo($"Merge [{m}] into [{m + 1}]");
					inputDeltaDescriptor5.Merge(inputDeltaDescriptor4);
				}
				Logger.LogInfo($"InputDeltaDescriptor[{m}] n={inputDeltaDescriptor4.Count} deltaMean={inputDeltaDescriptor4.DeltaMean:F5} frameRate={inputDeltaDescriptor4.Framerate:F5}");
			}
			Logger.LogInfo("---------------------- ComputeInputFramerate phase 3: remove outliers ------------------------");
			for (int n = 0; n < list.Count; n++)
			{
				InputDeltaDescriptor inputDeltaDescriptor6 = list[n];
				inputDeltaDescriptor6.RemoveOutliers(0.05, 0.95);
				Logger.LogInfo($"InputDeltaDescriptor[{n}] n={inputDeltaDescriptor6.Count} deltaMean={inputDeltaDescriptor6.DeltaMean:F5} frameRate={inputDeltaDescriptor6.Framerate:F5}");
			}
			Logger.LogInfo("---------------------- ComputeInputFramerate phase 4: select best idd ------------------------");
			int num2 = -1;
			int num3 = 0;
			int num4 = -1;
			for (int num5 = 0; num5 < list.Count; num5++)
			{
				InputDeltaDescriptor inputDeltaDescriptor7 = list[num5];
				if (inputDeltaDescriptor7.Count > num3)
				{
					num3 = inputDeltaDescriptor7.Count;
					num4 = num5;
				}
				// Picks the shortest-delta group that holds over a quarter of all deltas. If no
				// group qualifies, it picks the largest group. Taking the smaller index favours
				// the higher frame rate.
				if (num2 < 0 && inputDeltaDescriptor7.Count > count / 4)
				{
					num2 = num5;
				}
			}
			int num6 = System.Math.Min(num4, num2);
			if (num2 < 0)
			{
				num6 = num4;
			}
			InputDeltaDescriptor inputDeltaDescriptor8 = list[num6];
			m_computedInputFramerate = inputDeltaDescriptor8.Framerate;
			Logger.LogInfo($"Selected InputDeltaDescriptor[{num6}]. m_computedInputFramerate={m_computedInputFramerate:F5}");
			UpdateInputFramerate();
		}
	}
}
