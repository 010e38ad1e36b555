using System;

using Renmevik.Component.Media;
using Renmevik.Model.Presenter;
using System.Windows.Input;
using Renmevik.Common;

namespace Renmevik.ViewModel.Media
{
	using Math = System.Math;

	/// <summary>Viewmodel for a tag player that displays a timeline with a zoom range feature.</summary>
	public class SectorTimelineViewModel : PlayerViewModelBase, ISectorTimelineViewModel
	{
		private IVideoPlayerInterfaceProvider m_videoPlayerInterfaceProvider; // never null
		private IVideoPlayerTransportBasic m_transportBasic; // never null

		private IPresenterItemSector m_sector;
		private int m_zoomDurationIndex;

		private bool m_firstTime = true;
		private long m_zoomRangeCenter;

		private long m_cueIn;
		private long m_cueOut;
		private long m_zoomRangeCueIn;
		private long m_zoomRangeCueOut;
		
		private bool m_restrictValues;

		/// <summary>This event is signal that the zoom range has been changed.</summary>
		public event ZoomRangeChangedHandler ZoomRangeChanged;

		/// <summary>Initializes a new SectorTimelineViewModel.</summary>
		/// <param name="videoPlayerInterfaceProvider">The player to use. Must not be null.</param>
		public SectorTimelineViewModel(IVideoPlayerInterfaceProvider videoPlayerInterfaceProvider)
		{
			m_videoPlayerInterfaceProvider = videoPlayerInterfaceProvider;
			m_transportBasic = videoPlayerInterfaceProvider.VideoPlayerTransportBasic;
			videoPlayerInterfaceProvider.VideoPlayerEvents.VideoPositionChanged += new VideoEventHandler(videoPlayer_VideoPositionChanged);

			InitCommandBindings();
		}

		/// <summary>Disposes the object.</summary>
		/// <remarks>This is called from ViewModelLocator.</remarks>
		protected override void DisposeDerived()
		{
			m_videoPlayerInterfaceProvider.VideoPlayerEvents.VideoPositionChanged -= new VideoEventHandler(videoPlayer_VideoPositionChanged);

			m_videoPlayerInterfaceProvider = null;
			m_transportBasic = null;

			base.DisposeDerived();
		}

		#region ISectorTimelineViewModel Members

		/// <summary>Gets or sets the sector to play.</summary>
		public IPresenterItemSector Sector
		{
			get
			{
				return m_sector;
			}
			set
			{
				m_sector = value;

				if (m_sector != null)
				{
					IsExpanded = true;
					// Resetting to the extremes before assigning the sector's cues lets the
					// Relative notifications and the cue setters start from a known state, so
					// stale cues from the previous sector never survive.
					m_cueIn = long.MinValue;
					m_cueOut = long.MaxValue;
					RaisePropertyChanged("RelativeCueIn");
					RaisePropertyChanged("RelativeCueOut");
					CueIn = m_sector.CueIn;
					CueOut = m_sector.CueOut;
					// The zoom range depends on the new cues, so it is built only after CueIn and
					// CueOut are set.
					InitZoomRange();
				}
				else
				{
					IsExpanded = false;
					m_cueIn = long.MinValue;
					m_cueOut = long.MaxValue;
					// Sentinel extremes mark the zoom range as unset when there is no sector.
					m_zoomRangeCueIn = long.MinValue;
					m_zoomRangeCueOut = long.MaxValue;
					m_zoomRangeCenter = 0;
				}
				RaisePropertyChanged("Sector");
				RaiseCanExecuteChanged(ZoomRangeZoomInCommand);
				RaiseCanExecuteChanged(ZoomRangeZoomOutCommand);
			}
		}

		/// <summary>Gets the start of the zoom range.</summary>
		public long ZoomRangeCueIn
		{
			get
			{
				return m_zoomRangeCueIn;
			}
			private set
			{
				m_zoomRangeCueIn = value;
				RaisePropertyChanged("ZoomRangeCueIn");
				RaisePropertyChanged("ZoomRangeDuration");
			}
		}

		/// <summary>Gets the end of the zoom range.</summary>
		public long ZoomRangeCueOut
		{
			get
			{
				return m_zoomRangeCueOut;
			}
			private set
			{
				m_zoomRangeCueOut = value;
				RaisePropertyChanged("ZoomRangeCueOut");
				RaisePropertyChanged("ZoomRangeDuration");
			}
		}

		/// <summary>Gets or sets the sector start time.</summary>
		public long CueIn
		{
			get
			{
				return m_cueIn;
			}
			set
			{
				m_cueIn = value;
				RaisePropertyChanged("CueIn");
				RaisePropertyChanged("SectorDuration");
				RaiseCanExecuteChanged(ZoomRangeZoomInCommand);
				RaiseCanExecuteChanged(ZoomRangeZoomOutCommand);
				RaiseCanExecuteChanged(PlayerCommands.SaveEditedContentCommand);
			}
		}

		/// <summary>Gets or sets the sector end time.</summary>
		public long CueOut
		{
			get
			{
				return m_cueOut;
			}
			set
			{
				m_cueOut = value;
				RaisePropertyChanged("CueOut");
				RaisePropertyChanged("SectorDuration");
				RaiseCanExecuteChanged(ZoomRangeZoomInCommand);
				RaiseCanExecuteChanged(ZoomRangeZoomOutCommand);
				RaiseCanExecuteChanged(PlayerCommands.SaveEditedContentCommand);
			}
		}

		/// <summary>Gets the duration of the zoom range.</summary>
		public long ZoomRangeDuration
		{
			get
			{
				return ZoomRangeCueOut - ZoomRangeCueIn;
			}
		}

		/// <summary>Gets the duration of the selected sector.</summary>
		public long SectorDuration
		{
			get
			{
				return CueOut - CueIn;
			}
		}

		private long VideoPosition
		{
			get
			{
				// The position is rounded with the same Fine mode used when saving, so the
				// playhead lines up with the stored cue values.
				long videoPosition = m_transportBasic.SmartVideoPosition;
				long videoPositionRounded = m_transportBasic.RoundVideoPosition(videoPosition, VideoPositionRoundingMode.Fine);
				return videoPositionRounded;
			}
		}

		/// <summary>Gets a value that indicates whether the playhead is visible.</summary>
		public bool IsPlayheadVisible
		{
			get
			{
				double relativeVideoPosition = RelativeVideoPosition;
				// GetRelativePosition clamps to 0 and 1, so a position outside the zoom range
				// still reads as an edge; the inclusive bounds keep the playhead visible there.
				return relativeVideoPosition >= 0 && relativeVideoPosition <= 1;
			}
		}

		/// <summary>Gets or sets the relative video position.</summary>
		public double RelativeVideoPosition
		{
			get
			{
				double relativeVideoPosition = GetRelativePosition(VideoPosition);
				return relativeVideoPosition;
			}
			set
			{
				long videoPosition = GetVideoPosition(value);
				// clients may depend on receiving at least one notification via VideoPlayerVM.VideoPlayerTransport.VideoPositionChanged
				// so we need to use SetVideoPosition instead of SetEditPosition
				m_transportBasic.SetVideoPosition(videoPosition, SetPositionPlayMode.None, PositioningMode.MainNavigation, VideoPositionRoundingMode.Fine);
			}
		}

		/// <summary>Determines whether the selected in value can be set to the specified value.</summary>
		/// <param name="relativeCueIn">The value to check.</param>
		/// <returns>true when the selected in value can be set to the specified value; otherwise false.</returns>
		public bool CanSetRelativeCueIn(double relativeCueIn)
		{
			if (relativeCueIn < 0 || relativeCueIn > 1)
			{
				return false;
			}

			// The bound is tested in relative terms, so a cue out beyond the zoom range counts as
			// 1.
			double relativeCueOut = GetRelativePosition(m_cueOut);
			return relativeCueIn <= relativeCueOut;
		}

		/// <summary>Determines whether the selected out value can be set to the specified value.</summary>
		/// <param name="relativeCueOut">The value to check.</param>
		/// <returns>true when the selected out value can be set to the specified value; otherwise false.</returns>
		public bool CanSetRelativeCueOut(double relativeCueOut)
		{
			if (relativeCueOut < 0 || relativeCueOut > 1)
			{
				return false;
			}

			double relativeCueIn = GetRelativePosition(m_cueIn);
			return relativeCueOut >= relativeCueIn;
		}

		/// <summary>Gets or sets the start point of the selected area.</summary>
		public double RelativeCueIn
		{
			get
			{
				double relativeCueIn = GetRelativePosition(m_cueIn);
				return relativeCueIn;
			}
			set
			{
				CueIn = GetVideoPosition(value);
				// Moving the playhead to the new in point lets the user see the frame being
				// chosen.
				RelativeVideoPosition = value;

				RaisePropertyChanged("RelativeCueIn");
				RaisePropertyChanged("MinRelativeCueOut");
				RaisePropertyChanged("MaxRelativeCueInOut");
				RaisePropertyChanged("RelativeCueInOut");
			}
		}

		/// <summary>Gets or sets the end point of the selected area.</summary>
		public double RelativeCueOut
		{
			get
			{
				double relativeCueOut = GetRelativePosition(m_cueOut);
				return relativeCueOut;
			}
			set
			{
				CueOut = GetVideoPosition(value);
				RelativeVideoPosition = value;

				RaisePropertyChanged("RelativeCueOut");
				RaisePropertyChanged("MaxRelativeCueIn");
				RaisePropertyChanged("MaxRelativeCueInOut");
				RaisePropertyChanged("RelativeCueInOut");
			}
		}

		/// <summary>Gets or sets the duration of the selected area.</summary>
		public double RelativeCueInOut
		{
			get
			{
				return RelativeCueIn;
			}
			set
			{
				long cueIn = m_cueIn;
				// Moving the whole selection keeps its length: the out point shifts by the same
				// amount the in point moved. For example, moving in from 100 to 150 moves out from
				// 400 to 450.
				CueIn = GetVideoPosition(value);
				// m_cueIn already holds the new value here, so the difference is the applied
				// shift, including any rounding in GetVideoPosition.
				CueOut += m_cueIn - cueIn;
				RelativeVideoPosition = value;

				RaisePropertyChanged("RelativeCueIn");
				RaisePropertyChanged("RelativeCueOut");
				RaisePropertyChanged("RelativeCueInOut");
				RaisePropertyChanged("MaxRelativeCueIn");
				RaisePropertyChanged("MinRelativeCueOut");
			}
		}

		/// <summary>Gets the maximum value for the RelativeCueIn property.</summary>
		public double MaxRelativeCueIn
		{
			get
			{
				if (m_restrictValues == false)
				{
					return 1;
				}
				return RelativeCueOut;
			}
		}

		/// <summary>Gets the minimum value for the RelativeCueOut property.</summary>
		public double MinRelativeCueOut
		{
			get
			{
				if (m_restrictValues == false)
				{
					return 0;
				}
				return RelativeCueIn;
			}
		}

		/// <summary>Gets the maximum value for the RelativeCueInOut property.</summary>
		public double MaxRelativeCueInOut
		{
			get
			{
				if (m_restrictValues == false)
				{
					return 1;
				}
				// The selection may slide only until its end reaches 1. For example, with in 0.2
				// and out 0.5 the limit is 0.7.
				return 1 - (RelativeCueOut - RelativeCueIn);
			}
		}

		/// <summary>Determines whether there are unsaved changes that can be saved to the sector.</summary>
		public bool IsDirty
		{
			get
			{
				if (m_sector == null)
				{
					return false;
				}
				if (m_sector.ParentSection == null)
				{
					return false;
				}

				// A cue that differs only before rounding is not a change, because
				// SaveEditedContent would write the same rounded value.
				if (m_cueIn != m_sector.CueIn)
				{
					long roundedCueIn = m_transportBasic.RoundVideoPosition(m_cueIn, VideoPositionRoundingMode.Fine);
					if (roundedCueIn != m_sector.CueIn)
					{
						return true;
					}
				}

				if (m_cueOut != m_sector.CueOut)
				{
					long roundedCueOut = m_transportBasic.RoundVideoPosition(m_cueOut, VideoPositionRoundingMode.Fine);
					if (roundedCueOut != m_sector.CueOut)
					{
						return true;
					}
				}

				return false;
			}
		}

		///<summary>Gets the recommended delay, in milliseconds, to insert before a navigation operation.</summary>
		public int PositioningDelayMS
		{
			get
			{
				// The default is 50 ms; it drops to 0 only when the player reports immediate
				// positioning.
				int result = 50;
				IVideoPlayerCapabilities capabilities = m_videoPlayerInterfaceProvider.VideoPlayerCapabilities;
				if (capabilities != null)
				{
					// Note: Providing immediate positioning is quite a strong guarantee. If the player does not
					// guarantee this we assume that there is a component (like an asynchronous proxy or a network player)
					// that may require time to complete positioning operations and in this case we keep the delay.
					if (capabilities.SupportsImmediatePositioning)
					{
						result = 0;
					}
				}
				return result;
			}
		}

		/// <summary>Stores changed data in the sector.</summary>
		public void SaveEditedContent(ref PresenterItemPropertyEnum presenterItemProperties)
		{
			if (m_sector == null)
			{
				return;
			}
			if (m_sector.ParentSection == null)
			{
				return;
			}

			// A temporary sector is checked even when the raw values match, so its rounded cues
			// still get written.
			if ((m_cueIn != m_sector.CueIn) || m_sector.IsTemporary)
			{
				long roundedCueIn = m_transportBasic.RoundVideoPosition(m_cueIn, VideoPositionRoundingMode.Fine);
				if (roundedCueIn != m_sector.CueIn)
				{
					m_sector.CueIn = roundedCueIn;
					// The caller's flags are ORed in and never cleared, so one ref variable can
					// collect changes from several editors.
					presenterItemProperties |= PresenterItemPropertyEnum.CueIn;
				}
			}

			if ((m_cueOut != m_sector.CueOut) || m_sector.IsTemporary)
			{
				long roundedCueOut = m_transportBasic.RoundVideoPosition(m_cueOut, VideoPositionRoundingMode.Fine);
				if (roundedCueOut != m_sector.CueOut)
				{
					m_sector.CueOut = roundedCueOut;
					presenterItemProperties |= PresenterItemPropertyEnum.CueOut;
				}
			}
		}

		/// <summary>Discards the changed data and resets the viewmodel to the original values.</summary>
		public void DiscardEditedContent()
		{
			if (m_sector == null)
			{
				return;
			}

			// Restrictions are lifted while the cues are reset, so bound views do not clamp the
			// restored values against stale limits.
			RestrictValues = false;
			CueIn = m_sector.CueIn;
			CueOut = m_sector.CueOut;
			RaisePropertyChanged("RelativeCueIn");
			RaisePropertyChanged("RelativeCueOut");
			RaisePropertyChanged("RelativeCueInOut");
			RestrictValues = true;
		}

		#endregion

		#region Zoom forward command

		/// <summary>Gets a command to zoom into the current zoom range.</summary>
		public ICommand ZoomRangeZoomInCommand
		{
			get
			{
				return PlayerCommands.ZoomRangeZoomInCommand;
			}
		}

		private void ZoomRangeZoomIn_Execute(object sender, ExecutedRoutedEventArgs e)
		{
			ZoomRangeZoomIn();
			e.Handled = true;
		}

		private void ZoomRangeZoomIn_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanZoomRangeZoomIn;
		}

		/// <summary>Zooms into the current zoom range.</summary>
		public void ZoomRangeZoomIn()
		{
			if (CanZoomRangeZoomIn)
			{
				// A lower index means a shorter duration in g_zoomDurations, which zooms in.
				m_zoomDurationIndex--;
				UpdateZoomRange();
			}
		}

		/// <summary>Determines whether the player can zoom into the current zoom range.</summary>
		public bool CanZoomRangeZoomIn
		{
			get
			{
				// no zoom when no sector or minimum zoom
				if (m_sector == null || m_zoomDurationIndex == 0)
				{
					return false;
				}

				long zoomRangeCueIn, zoomRangeCueOut;
				GetZoomRange(m_zoomDurationIndex - 1, out zoomRangeCueIn, out zoomRangeCueOut);

				// only zoom in when the selection stays fully visible
				return (zoomRangeCueIn <= m_cueIn) && (zoomRangeCueOut >= m_cueOut);
			}
		}

		#endregion

		#region Zoom backward command

		/// <summary>Gets a command to zoom out of the current zoom range.</summary>
		public ICommand ZoomRangeZoomOutCommand
		{
			get
			{
				return PlayerCommands.ZoomRangeZoomOutCommand;
			}
		}

		private void ZoomRangeZoomOut_Execute(object sender, ExecutedRoutedEventArgs e)
		{
			ZoomRangeZoomOut();
			e.Handled = true;
		}

		private void ZoomRangeZoomOut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanZoomRangeZoomOut;
		}

		/// <summary>Zooms out of the current zoom range.</summary>
		public void ZoomRangeZoomOut()
		{
			if (CanZoomRangeZoomOut)
			{
				m_zoomDurationIndex++;
				UpdateZoomRange();
			}
		}

		/// <summary>Determines whether the player can zoom out of the current zoom range.</summary>
		public bool CanZoomRangeZoomOut
		{
			get
			{
				// The last index is the longest, 24-hour zoom.
				if (m_sector == null || m_zoomDurationIndex == g_zoomDurations.Length - 1)
				{
					return false;
				}

				long zoomRangeCueIn, zoomRangeCueOut;
				GetZoomRange(m_zoomDurationIndex + 1, out zoomRangeCueIn, out zoomRangeCueOut);
				// Near the section edges, clamping can make the next level give the same range;
				// zooming out is then refused because it would change nothing.
				return !(zoomRangeCueIn == m_zoomRangeCueIn && zoomRangeCueOut == m_zoomRangeCueOut); // not equal
			}
		}

		#endregion

		private void InitCommandBindings()
		{
			AddLocalCommandBinding(PlayerCommands.ZoomRangeZoomInCommand, ZoomRangeZoomIn_Execute, ZoomRangeZoomIn_CanExecute);
			AddLocalCommandBinding(PlayerCommands.ZoomRangeZoomOutCommand, ZoomRangeZoomOut_Execute, ZoomRangeZoomOut_CanExecute);
		}

		private void InitZoomRange()
		{
			if (m_sector == null || m_sector.ParentSection == null)
			{
				return;
			}

			IPresenterItemSection parentSection = m_sector.ParentSection;
			// The section length caps how far zooming out is useful.
			long sectionDuration = parentSection.CueOut - parentSection.CueIn;

			// get the minimum zoom duration index that is not lower than the sector duration
			int minZoomDurationIndex = m_zoomDurationIndex;
			if (m_firstTime)
			{
				// On the first run the search starts at index 5, which is 30 seconds, and steps
				// down to the largest level no longer than the section, stopping at 0.
				minZoomDurationIndex = 5;
			}
			for (; minZoomDurationIndex > 0; minZoomDurationIndex--)
			{
				long zoomDuration = TimeConversion.SecondsToReferenceTime(g_zoomDurations[minZoomDurationIndex]);
				if (zoomDuration <= sectionDuration)
				{
					break;
				}
			}

			long sectorDuration = m_sector.CueOut - m_sector.CueIn;
			if (m_firstTime)
			{
				// initialize zoom duration index to minimum zoom and increase it when necessary

				m_zoomDurationIndex = g_zoomDurations.Length - 1;
				for (int index = minZoomDurationIndex; index < g_zoomDurations.Length - 1; index++)
				{
					long thisZoomDuration = TimeConversion.SecondsToReferenceTime(g_zoomDurations[index]);
					long nextZoomDuration = TimeConversion.SecondsToReferenceTime(g_zoomDurations[index + 1]);

					// The first zoom level chosen is the one where the sector fills at most a
					// quarter of the view, or where the next level would already cover the whole
					// section. If no level matches, the longest one is kept.
					if (sectorDuration * 4 <= thisZoomDuration || nextZoomDuration >= sectionDuration)
					{
						m_zoomDurationIndex = index;
						break;
					}
				}
				m_firstTime = false;
			}
			else
			{
				// initialize zoom duration index to at least the current zoom duration index, but increase when necessary

				for (int index = m_zoomDurationIndex; index < g_zoomDurations.Length - 1; index++)
				{
					long thisZoomDuration = TimeConversion.SecondsToReferenceTime(g_zoomDurations[index]);
					if (sectorDuration <= thisZoomDuration)
					{
						m_zoomDurationIndex = index;
						break;
					}
				}
			}

			// The zoom is centred on the sector's saved cues, not on the edited ones.
			m_zoomRangeCenter = (m_sector.CueIn + m_sector.CueOut) / 2;
			UpdateZoomRange();
		}

		/// <summary>
		/// Computes the zoom window for a level. If the range starts before the section, it is
		/// shifted right to start at the section's CueIn, and the end is clamped to the section's
		/// CueOut. Either way the window can come out shorter than the level's duration. Without a
		/// section both ends are 0.
		/// </summary>
		private void GetZoomRange(int zoomDurationIndex, out long zoomRangeCueIn, out long zoomRangeCueOut)
		{
			if (m_sector == null || m_sector.ParentSection == null)
			{
				zoomRangeCueIn = 0L;
				zoomRangeCueOut = 0L;
				return;
			}

			IPresenterItemSection parentSection = m_sector.ParentSection;

			long zoomDuration = TimeConversion.SecondsToReferenceTime(g_zoomDurations[zoomDurationIndex]);
			long start = m_zoomRangeCenter - (zoomDuration / 2);
			start = Math.Max(start, parentSection.CueIn);
			long end = start + zoomDuration;

			zoomRangeCueIn = start;
			zoomRangeCueOut = Math.Min(end, parentSection.CueOut);
		}

		private void UpdateZoomRange()
		{
			if (m_sector == null || m_sector.ParentSection == null)
			{
				return;
			}

			// Limits are relaxed while the range changes, so the sliders can move to their new
			// relative values without clamping against the old range.
			RestrictValues = false;
			long zoomRangeCueIn, zoomRangeCueOut;
			GetZoomRange(m_zoomDurationIndex, out zoomRangeCueIn, out zoomRangeCueOut);
			ZoomRangeCueIn = zoomRangeCueIn;
			ZoomRangeCueOut = zoomRangeCueOut;

			ZoomRangeChangedHandler handler = ZoomRangeChanged;
			if (handler != null)
			{
				handler();
			}
			RaisePropertyChanged("RelativeVideoPosition");
			RaisePropertyChanged("RelativeCueIn");
			RaisePropertyChanged("RelativeCueOut");
			RaisePropertyChanged("RelativeCueInOut");
			RestrictValues = true;

			RaiseCanExecuteChanged(ZoomRangeZoomInCommand);
			RaiseCanExecuteChanged(ZoomRangeZoomOutCommand);
		}

		private long GetVideoPosition(double relativePosition)
		{
			// The inverse of GetRelativePosition within the current zoom range. For example, a
			// range of 1000 to 3000 at 0.25 gives 1500.
			long videoPosition = m_zoomRangeCueIn + (long)Math.Round((m_zoomRangeCueOut - m_zoomRangeCueIn) * relativePosition);
			return videoPosition;
		}

		private double GetRelativePosition(long videoPosition)
		{
			if (videoPosition <= m_zoomRangeCueIn)
			{
				return 0;
			}

			if (videoPosition >= m_zoomRangeCueOut)
			{
				return 1;
			}

			long zoomRangeDuration = m_zoomRangeCueOut - m_zoomRangeCueIn;
			// This guards against division by zero when the zoom range collapses, as happens
			// before any sector is set.
			if (zoomRangeDuration == 0)
			{
				return 0;
			}

			long offsetInZoomRange = videoPosition - m_zoomRangeCueIn;
			double relativeViewTime = (double)offsetInZoomRange / (double)zoomRangeDuration;

			return relativeViewTime;
		}

		/// <summary>
		/// When false, the Min/Max limits fall back to the full 0 to 1 range.
		/// </summary>
		private bool RestrictValues
		{
			get
			{
				return m_restrictValues;
			}
			set
			{
				m_restrictValues = value;
				RaisePropertyChanged("MaxRelativeCueIn");
				RaisePropertyChanged("MinRelativeCueOut");
				RaisePropertyChanged("MaxRelativeCueInOut");
			}
		}

		//
		// Event handlers
		//

		private void videoPlayer_VideoPositionChanged(object sender, VideoEventArgs e)
		{
			RaisePropertyChanged("RelativeVideoPosition");
			RaisePropertyChanged("IsPlayheadVisible");
		}

		//
		// Zoom durations
		//

		// Duration of zoom range, in seconds
		private static double[] g_zoomDurations = new double[]
		{
			1, 2, 4, 8, 15, 30, 60, 2 * 60, 5 * 60, 10 * 60, 20 * 60, 30 * 60, 60 * 60, 2 * 60 * 60, 3 * 60 * 60, 4 * 60 * 60, 6 * 60 * 60, 8 * 60 * 60, 16 * 60 * 60, 24 * 60 * 60
		};
	}
}
