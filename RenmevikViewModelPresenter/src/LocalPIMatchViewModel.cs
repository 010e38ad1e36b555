using System;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	/// <summary>
	/// The view model of a match stored on the device. One local match at a time is the current
	/// one (IsCurrent2): making a match current clears the flag of the previous one and raises
	/// CurrentMatchChanged, so every lister can select it again. A local match has its media on
	/// the device and no favorite on the back-end, so it can't be downloaded nor made a favorite;
	/// it can be edited and deleted while no job holds its lock.
	/// </summary>
	public class LocalPIMatchViewModel : PIMatchViewModelBase
	{
		#region Data members

		private static LocalPIMatchViewModel s_currentMatch;

		#endregion

		#region Events

		/// <summary>
		/// Raised when another local match becomes the current one.
		/// </summary>
		public static event Action CurrentMatchChanged;

		#endregion

		#region Constructors

		public LocalPIMatchViewModel(IPresenterItemMatch match)
			: base(match)
		{
		}

		#endregion

		#region Properties

		public override bool IsMatchFavorite
		{
			get { return false; }
		}

		public override bool CanAddMatchFavorite
		{
			get { return false; }
		}

		public override bool CanRemoveMatchFavorite
		{
			get { return false; }
		}

		public override bool CanToggleMatchFavorite
		{
			get { return false; }
		}

		/// <summary>
		/// A local match is the device's own: editable, also while the tagger that edits it holds
		/// its lock (the application locks the match before it asks).
		/// </summary>
		public override bool CanEditMatch
		{
			get { return true; }
		}

		public override bool CanDeleteMatch
		{
			get { return !IsLocked; }
		}

		/// <summary>
		/// Setting it on makes this match the current local match.
		/// </summary>
		public override bool IsCurrent2
		{
			get { return base.IsCurrent2; }
			set
			{
				base.IsCurrent2 = value;
				if (value && s_currentMatch != this)
				{
					LocalPIMatchViewModel previous = s_currentMatch;
					s_currentMatch = this;
					if (previous != null)
						previous.IsCurrent2 = false;
					Action handler = CurrentMatchChanged;
					if (handler != null)
						handler();
				}
				else if (!value && s_currentMatch == this)
				{
					s_currentMatch = null;
				}
			}
		}

		#endregion

		#region Methods

		public override void AddMatchFavorite()
		{
		}

		public override void RemoveMatchFavorite()
		{
		}

		public override void ToggleMatchFavorite()
		{
		}

		#endregion
	}
}
