/*
 * Base for the view models of one match. It keeps the match and relays the match's promoted,
 * retrieved and locked states under the names the view binds to. The constructor creates four
 * routed commands owned by the concrete type and binds them locally to members that subclasses
 * supply, so the favorite state and whether a match can be edited or deleted are decided by each
 * kind of match.
 */
using System.ComponentModel;
using System.Windows.Input;

using Renmevik.Common;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	/// <summary>
	/// What the view models of a local and of a server match share: their favorite and download
	/// commands, bound to the members each kind decides, the match's promoted, retrieved and locked
	/// states, and no download from here.
	/// </summary>
	public abstract class PIMatchViewModelBase : PresenterItemViewModelBase, IPresenterItemMatchViewModel
	{
		#region Data members

		private readonly IPresenterItemMatch m_match;
		private readonly ICommand m_addMatchFavoriteCommand;
		private readonly ICommand m_removeMatchFavoriteCommand;
		private readonly ICommand m_toggleMatchFavoriteCommand;
		private readonly ICommand m_downloadMatchCommand;

		#endregion

		#region Constructors

		/// <summary>
		/// The match goes to the base class as the presenter item and is also kept typed for the
		/// match-only members.
		/// </summary>
		protected PIMatchViewModelBase(IPresenterItemMatch match)
			: base(match)
		{
			m_match = match;
			// GetType() gives the concrete subclass, so each kind of match owns its own commands.
			m_addMatchFavoriteCommand = new RoutedCommand("AddMatchFavorite", GetType());
			m_removeMatchFavoriteCommand = new RoutedCommand("RemoveMatchFavorite", GetType());
			m_toggleMatchFavoriteCommand = new RoutedCommand("ToggleMatchFavorite", GetType());
			m_downloadMatchCommand = new RoutedCommand("DownloadMatch", GetType());
			// CanExecute reads the abstract property on every query, so a subclass's current
			// answer always decides.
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

		public abstract bool IsMatchFavorite { get; }

		public abstract bool CanAddMatchFavorite { get; }

		public abstract bool CanRemoveMatchFavorite { get; }

		public abstract bool CanToggleMatchFavorite { get; }

		public bool CanDownloadMatch
		{
			get { return false; }
		}

		public abstract bool CanEditMatch { get; }

		public abstract bool CanDeleteMatch { get; }

		public bool IsLocked
		{
			get { return m_match.IsLocked; }
		}

		#endregion

		#region Methods

		public abstract void AddMatchFavorite();

		public abstract void RemoveMatchFavorite();

		public abstract void ToggleMatchFavorite();

		public void DownloadMatch()
		{
		}

		#endregion

		#region Non public

		/// <summary>
		/// The base handler runs first. The match's property names differ from the names exposed
		/// here, so each one is raised again under its view name.
		/// </summary>
		protected override void PresenterItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.PresenterItem_PropertyChanged(sender, e);
			if (BindableObject.IsProperty(sender, e, "IsLocked"))
			{
				// Edit and delete availability are abstract, so a lock change announces both and
				// bindings read the subclass's values again.
				RaisePropertyChanged("CanEditMatch");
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
