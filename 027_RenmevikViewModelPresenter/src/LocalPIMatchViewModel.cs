using System;
using System.ComponentModel;
using System.Windows.Input;

using Renmevik.Common;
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
	public class LocalPIMatchViewModel : PresenterItemViewModelBase, IPresenterItemMatchViewModel
	{
		#region Data members

		private static LocalPIMatchViewModel s_currentMatch;

		private readonly IPresenterItemMatch m_match;
		private readonly ICommand m_addMatchFavoriteCommand;
		private readonly ICommand m_removeMatchFavoriteCommand;
		private readonly ICommand m_toggleMatchFavoriteCommand;
		private readonly ICommand m_downloadMatchCommand;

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
			m_match = match;
			m_addMatchFavoriteCommand = new RoutedCommand("AddMatchFavorite", typeof(LocalPIMatchViewModel));
			m_removeMatchFavoriteCommand = new RoutedCommand("RemoveMatchFavorite", typeof(LocalPIMatchViewModel));
			m_toggleMatchFavoriteCommand = new RoutedCommand("ToggleMatchFavorite", typeof(LocalPIMatchViewModel));
			m_downloadMatchCommand = new RoutedCommand("DownloadMatch", typeof(LocalPIMatchViewModel));
			AddLocalCommandBinding(m_addMatchFavoriteCommand, (s, e) => AddMatchFavorite(), (s, e) => e.CanExecute = CanAddMatchFavorite);
			AddLocalCommandBinding(m_removeMatchFavoriteCommand, (s, e) => RemoveMatchFavorite(), (s, e) => e.CanExecute = CanRemoveMatchFavorite);
			AddLocalCommandBinding(m_toggleMatchFavoriteCommand, (s, e) => ToggleMatchFavorite(), (s, e) => e.CanExecute = CanToggleMatchFavorite);
			AddLocalCommandBinding(m_downloadMatchCommand, (s, e) => DownloadMatch(), (s, e) => e.CanExecute = CanDownloadMatch);
		}

		#endregion

		#region Properties

		public ICommand AddMatchFavoriteCommand
		{
			get { return m_addMatchFavoriteCommand; }
		}

		public ICommand RemoveMatchFavoriteCommand
		{
			get { return m_removeMatchFavoriteCommand; }
		}

		public ICommand ToggleMatchFavoriteCommand
		{
			get { return m_toggleMatchFavoriteCommand; }
		}

		public ICommand DownloadMatchCommand
		{
			get { return m_downloadMatchCommand; }
		}

		public IPresenterItemMatch Match
		{
			get { return m_match; }
		}

		public bool ShowIsPromoted
		{
			get { return m_match.IsPromoted; }
		}

		public bool IsNameRetrieved
		{
			get { return m_match.IsRetrieved; }
		}

		public bool IsMatchFavorite
		{
			get { return false; }
		}

		public bool CanAddMatchFavorite
		{
			get { return false; }
		}

		public bool CanRemoveMatchFavorite
		{
			get { return false; }
		}

		public bool CanToggleMatchFavorite
		{
			get { return false; }
		}

		public bool CanDownloadMatch
		{
			get { return false; }
		}

		/// <summary>
		/// A local match is the device's own: editable, also while the tagger that edits it holds
		/// its lock (the application locks the match before it asks).
		/// </summary>
		public bool CanEditMatch
		{
			get { return true; }
		}

		public bool CanDeleteMatch
		{
			get { return !m_match.IsLocked; }
		}

		public bool IsLocked
		{
			get { return m_match.IsLocked; }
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

		public void AddMatchFavorite()
		{
		}

		public void RemoveMatchFavorite()
		{
		}

		public void ToggleMatchFavorite()
		{
		}

		public void DownloadMatch()
		{
		}

		#endregion

		#region Non public

		protected override void PresenterItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.PresenterItem_PropertyChanged(sender, e);
			if (BindableObject.IsProperty(sender, e, "IsLocked"))
			{
				RaisePropertyChanged("CanDeleteMatch");
			}
			if (BindableObject.IsProperty(sender, e, "IsPromoted"))
				RaisePropertyChanged("ShowIsPromoted");
			if (BindableObject.IsProperty(sender, e, "IsRetrieved"))
				RaisePropertyChanged("IsNameRetrieved");
		}

		#endregion
	}
}
