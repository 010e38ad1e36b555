using System.Collections.Generic;
using System.ComponentModel;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Organizer
{
	/// <summary>
	/// Something the user can share: its texts for the share screen, its link (Code) and up to
	/// three option flags.
	/// </summary>
	public interface IShareItem : INotifyPropertyChanged
	{
		ShareItemTypeEnum Type { get; }
		IList<IPresenterItemCollection> CollectionList { get; }
		string Name { get; }
		string Description { get; }
		string Thumbnail { get; }
		bool HasSocialNetworkView { get; }
		string Code { get; }

		bool Flag0 { get; set; }
		bool Flag1 { get; set; }
		bool Flag2 { get; set; }
		bool HasSubTitles { get; }
		bool HasFlags { get; }
		bool HasFlag0 { get; }
		bool HasFlag1 { get; }
		bool HasFlag2 { get; }
		string Title { get; }
		string SubTitle1 { get; }
		string SubTitle2 { get; }
		string FlagsTitle { get; }
		string Flag0Text { get; }
		string Flag1Text { get; }
		string Flag2Text { get; }

		void Update();
	}
}
