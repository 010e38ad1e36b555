/*
 * Wraps a static playlist entry record (StaticPlaylistItemBasic, plus optional extended data) as a
 * presenter sector whose properties prefer the entry's own values and fall back to the base
 * sector's values. Cue points are stored on the basic record, and a negative value means not set.
 * The sector's own cues are used only when both are non-negative, so an entry either overrides the
 * whole cue pair or inherits it. Each setter raises PropertyChanged for the properties that depend
 * on it; for example, a cue change also raises Duration.
 */
using System;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Common;
using Renmevik.Model.PresenterCommon;

namespace Renmevik.Model.WebPresenter
{
	public class PIStaticPlaylistSector : PIPlaylistSector, IStaticPlaylistSector, IStaticPlaylistItemBasicOwner
	{
		// m_staticPlaylistItemBasic and m_staticPlaylistItemExtended
		// aggregates the data for the static playlist item
		private StaticPlaylistItemBasic m_staticPlaylistItemBasic;
		private StaticPlaylistItemExtended m_staticPlaylistItemExtended;

		private DCPReference m_originalReference;

		/// <summary>
		/// Holds a Description assigned before extended data exists.
		/// </summary>
		private string m_tempDescription;
		/// <summary>
		/// A zero-tick value means no override, so ModifiedDate reports the base value.
		/// </summary>
		private DateTime m_modifiedDate = new DateTime(0);

		private bool m_isRetrievingStaticPlaylistItemExtended = false;
		private bool m_isUpdatingBaseInfoAndCueInCueOut = false;

		public PIStaticPlaylistSector(long id, StaticPlaylistItemBasic staticPlaylistItemBasic, IPresenterItemSegment segment)
			: base(id, segment)
		{
			m_staticPlaylistItemBasic = staticPlaylistItemBasic;
		}

		public StaticPlaylistItemBasic StaticPlaylistItemBasic
		{
			get { return m_staticPlaylistItemBasic; }
		}

		public StaticPlaylistItemExtended StaticPlaylistItemExtended
		{
			get
			{
				// Yields null whenever GetStaticPlaylistItemExtended reports false, even if a
				// value was assigned.
				return GetStaticPlaylistItemExtended() ? m_staticPlaylistItemExtended : null;
			}
			set
			{
				m_staticPlaylistItemExtended = value;
				// Raises Description because the Description getter reads the extended data first.
				this.RaisePropertyChanged("Description");
			}
		}

		public DCPReference OriginalReference
		{
			get { return m_originalReference; }
			set
			{
				m_originalReference = value;
				this.RaisePropertyChanged("OriginalReference");
			}
		}

		public override string Name
		{
			get
			{
				return m_staticPlaylistItemBasic.Name;
			}
			set
			{
				m_staticPlaylistItemBasic.Name = value;
				this.RaisePropertyChanged("Name");
			}
		}

		public override string Description
		{
			get
			{
				// Lookup order is extended description, then the pending m_tempDescription, then
				// the base description.
				if (GetStaticPlaylistItemExtended() == true && m_staticPlaylistItemExtended.Description != null)
					return m_staticPlaylistItemExtended.Description;

				if (m_tempDescription != null)
					return m_tempDescription;

				return base.Description;
			}
			set
			{
				// Until extended data exists the value is held in m_tempDescription, which the
				// Description getter falls back to.
				if (m_staticPlaylistItemExtended != null)
					m_staticPlaylistItemExtended.Description = value;
				else
					m_tempDescription = value;
				this.RaisePropertyChanged("Description");
			}
		}

		public override DateTime ModifiedDate
		{
			get
			{
				return m_modifiedDate.Ticks > 0 ? m_modifiedDate : base.ModifiedDate;
			}
			set
			{
				m_modifiedDate = value;
				this.RaisePropertyChanged("ModifiedDate");
			}
		}

		public override long CueIn
		{
			get
			{
				// Returns the item's CueIn only if both of its cues are set, so a half-set pair
				// never mixes with base values.
				return m_staticPlaylistItemBasic.CueIn >= 0 && m_staticPlaylistItemBasic.CueOut >= 0
					? m_staticPlaylistItemBasic.CueIn : base.CueIn;
			}
			set
			{
				m_staticPlaylistItemBasic.CueIn = value;
				// Completes the pair so the override takes effect. Example: with base CueOut 5000
				// and item CueOut -1, setting CueIn to 1000 copies 5000 into CueOut, giving a
				// Duration of 4000.
				if (value >= 0 && m_staticPlaylistItemBasic.CueOut < 0)
					m_staticPlaylistItemBasic.CueOut = base.CueOut;

				this.RaisePropertyChanged("CueIn");
				this.RaisePropertyChanged("Duration");
			}
		}

		public override long CueOut
		{
			get
			{
				return m_staticPlaylistItemBasic.CueIn >= 0 && m_staticPlaylistItemBasic.CueOut >= 0
					? m_staticPlaylistItemBasic.CueOut : base.CueOut;
			}
			set
			{
				m_staticPlaylistItemBasic.CueOut = value;
				// Mirrors the CueIn setter: setting CueOut while CueIn is unset copies base.CueIn
				// into the item.
				if (value >= 0 && m_staticPlaylistItemBasic.CueIn < 0)
					m_staticPlaylistItemBasic.CueIn = base.CueIn;

				this.RaisePropertyChanged("CueOut");
				this.RaisePropertyChanged("Duration");
			}
		}

		public override long Duration
		{
			get
			{
				// Uses the overridden getters, so the result reflects the item's cue pair when set
				// and the base cues otherwise.
				long duration = this.CueOut - this.CueIn;

				return duration;
			}
		}

		public override bool IsDurationNotZero
		{
			get
			{
				// A duration at or below this 0.01 s threshold, in reference-time units, counts as
				// zero.
				long minimum = TimeConversion.SecondsToReferenceTime(0.01);
				long value = this.Duration;

				return value > minimum;
			}
		}



		public override bool HasValidCues
		{
			get
			{
				return m_staticPlaylistItemBasic.CueIn >= 0 && m_staticPlaylistItemBasic.CueOut >= 0
					? true : base.HasValidCues;
			}
		}

		public override bool IsPlayable
		{
			get
			{
				return m_staticPlaylistItemBasic.CanPlay;
			}
			set
			{
				// Sets or clears only the lowest bit of Rights; the getter reads CanPlay instead.
				if (value == true)
					m_staticPlaylistItemBasic.Rights |= 1;
				else
					m_staticPlaylistItemBasic.Rights &= ~1;

				this.RaisePropertyChanged("IsPlayable");
			}
		}

		#region IPresenterItem Members

		public void UpdateDB(PresenterItemPropertyEnum presenterItemPropertyEnumCombination)
		{
			// A zero combination means nothing changed, so no update runs and no notification is
			// raised.
			if(presenterItemPropertyEnumCombination != 0)
			{
				UpdateBaseInfoAndCueInCueOut(presenterItemPropertyEnumCombination);

				NotifyPresenterItemUpdated(this);
			}
		}

		#endregion

		#region Private Methods
		protected bool GetStaticPlaylistItemExtended()
		{
			return false;
		}

		protected void UpdateBaseInfoAndCueInCueOut(PresenterItemPropertyEnum presenterItemPropertyEnumCombination)
		{
		}

		private void Normalize()
		{
			// When both item cues equal the base cues, resets them to -1 so the entry inherits the
			// base cues instead of duplicating them.
			if (m_staticPlaylistItemBasic.CueIn >= 0 && m_staticPlaylistItemBasic.CueOut >= 0
				&& m_staticPlaylistItemBasic.CueIn == base.CueIn && m_staticPlaylistItemBasic.CueOut == base.CueOut)
			{
				m_staticPlaylistItemBasic.CueIn = -1;
				m_staticPlaylistItemBasic.CueOut = -1;
			}
		}
		#endregion
	}
}
