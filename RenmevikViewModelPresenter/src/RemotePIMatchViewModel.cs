using System.ComponentModel;

using Renmevik.Common;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	/// <summary>
	/// The view model of a match on the server. Its favorite is the user's on the back-end (set on
	/// the match, then sent with UpdateDB); it can be edited and deleted when the match is editable
	/// and no job holds its lock. A server match is not downloaded from here.
	/// </summary>
	public class RemotePIMatchViewModel : PIMatchViewModelBase
	{
		#region Data members

		private readonly Renmevik.Model.PresenterCommon.PIMatch m_match;

		#endregion

		#region Constructors

		public RemotePIMatchViewModel(Renmevik.Model.PresenterCommon.PIMatch match)
			: base(match)
		{
			m_match = match;
		}

		#endregion

		#region Properties

		public override bool IsMatchFavorite
		{
			get { return m_match.IsFavorite; }
		}

		public override bool CanAddMatchFavorite
		{
			get { return !IsMatchFavorite; }
		}

		public override bool CanRemoveMatchFavorite
		{
			get { return IsMatchFavorite; }
		}

		public override bool CanToggleMatchFavorite
		{
			get { return true; }
		}

		public override bool CanEditMatch
		{
			get { return m_match.IsEditable && !m_match.IsLocked; }
		}

		public override bool CanDeleteMatch
		{
			get { return m_match.IsEditable && !m_match.IsLocked; }
		}

		#endregion

		#region Methods

		public override void AddMatchFavorite()
		{
			SetFavorite(true);
		}

		public override void RemoveMatchFavorite()
		{
			SetFavorite(false);
		}

		public override void ToggleMatchFavorite()
		{
			SetFavorite(!IsMatchFavorite);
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
			if (BindableObject.IsProperty(sender, e, "IsFavorite"))
			{
				RaisePropertyChanged("IsMatchFavorite");
				RaisePropertyChanged("CanAddMatchFavorite");
				RaisePropertyChanged("CanRemoveMatchFavorite");
			}
		}

		#endregion
	}
}
