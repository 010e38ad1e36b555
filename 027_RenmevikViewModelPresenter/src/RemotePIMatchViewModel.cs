using System.ComponentModel;
using System.Windows.Input;

using Renmevik.Common;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	/// <summary>
	/// The view model of a match on the server. Its favorite is the user's on the back-end (set on
	/// the match, then sent with UpdateDB); it can be edited and deleted when the match is editable
	/// and no job holds its lock. A server match is not downloaded from here.
	/// </summary>
	public class RemotePIMatchViewModel : PresenterItemViewModelBase, IPresenterItemMatchViewModel
	{
		#region Data members

		private readonly Renmevik.Model.PresenterCommon.PIMatch m_match;
		private readonly ICommand m_addMatchFavoriteCommand;
		private readonly ICommand m_removeMatchFavoriteCommand;
		private readonly ICommand m_toggleMatchFavoriteCommand;
		private readonly ICommand m_downloadMatchCommand;

		#endregion

		#region Constructors

		public RemotePIMatchViewModel(Renmevik.Model.PresenterCommon.PIMatch match)
			: base(match)
		{
			m_match = match;
			m_addMatchFavoriteCommand = new RoutedCommand("AddMatchFavorite", typeof(RemotePIMatchViewModel));
			m_removeMatchFavoriteCommand = new RoutedCommand("RemoveMatchFavorite", typeof(RemotePIMatchViewModel));
			m_toggleMatchFavoriteCommand = new RoutedCommand("ToggleMatchFavorite", typeof(RemotePIMatchViewModel));
			m_downloadMatchCommand = new RoutedCommand("DownloadMatch", typeof(RemotePIMatchViewModel));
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
			get { return m_match.IsFavorite; }
		}

		public bool CanAddMatchFavorite
		{
			get { return !IsMatchFavorite; }
		}

		public bool CanRemoveMatchFavorite
		{
			get { return IsMatchFavorite; }
		}

		public bool CanToggleMatchFavorite
		{
			get { return true; }
		}

		public bool CanDownloadMatch
		{
			get { return false; }
		}

		public bool CanEditMatch
		{
			get { return m_match.IsEditable && !m_match.IsLocked; }
		}

		public bool CanDeleteMatch
		{
			get { return m_match.IsEditable && !m_match.IsLocked; }
		}

		public bool IsLocked
		{
			get { return m_match.IsLocked; }
		}

		#endregion

		#region Methods

		public void AddMatchFavorite()
		{
			SetFavorite(true);
		}

		public void RemoveMatchFavorite()
		{
			SetFavorite(false);
		}

		public void ToggleMatchFavorite()
		{
			SetFavorite(!IsMatchFavorite);
		}

		public void DownloadMatch()
		{
		}

		#endregion

		#region Non public

		private void SetFavorite(bool favorite)
		{
			m_match.IsFavorite = favorite;
			m_match.UpdateDB(PresenterItemPropertyEnum.IsFavorite);
		}

		protected override void PresenterItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.PresenterItem_PropertyChanged(sender, e);
			if (BindableObject.IsProperty(sender, e, "IsLocked"))
			{
				RaisePropertyChanged("CanEditMatch");
				RaisePropertyChanged("CanDeleteMatch");
			}
			if (BindableObject.IsProperty(sender, e, "IsFavorite"))
			{
				RaisePropertyChanged("IsMatchFavorite");
				RaisePropertyChanged("CanAddMatchFavorite");
				RaisePropertyChanged("CanRemoveMatchFavorite");
			}
			if (BindableObject.IsProperty(sender, e, "IsPromoted"))
				RaisePropertyChanged("ShowIsPromoted");
			if (BindableObject.IsProperty(sender, e, "IsRetrieved"))
				RaisePropertyChanged("IsNameRetrieved");
		}

		#endregion
	}
}
