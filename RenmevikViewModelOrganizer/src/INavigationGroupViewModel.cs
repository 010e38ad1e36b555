/*
 * Describes one navigation group as shown in a list: its name, topic keyword, content type, video
 * count, optional thumbnail and a forward command. IComparable lets groups be sorted. The Ex
 * variant adds a mutable selection flag, the reference used for the thumbnail, and adding and
 * removing the group's presenter items.
 */
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;

namespace Renmevik.ViewModel.Organizer
{
	public interface INavigationGroupViewModel :  INotifyPropertyChanged, IComparable
	{
		ICommand NavigationForwardCommand { get; }
		string GroupName { get; }
		Keyword GroupTopic { get; }
		NavigationGroupContentType ContentType { get; }
        int VideoCount { get; }
		string Thumbnail { get; }
		bool HasThumbnail { get; }
        NavigationGroupLayoutEnum NavigationGroupLayout { get; set; }
        bool ShowNameRightThumbnail { get; }
        bool IsGroupRoot { get; }
    }

	public interface INavigationGroupViewModelEx : INavigationGroupViewModel
	{
        bool IsNavGroupSelected { get; set; }
		DCPReference PresenterItemForThumbnail { get; set; }
		IEnumerable<IPresenterItem> PresenterItemList { get; }
		void AddPresenterItem(IPresenterItem presenterItem);
		void RemovePresenterItem(IPresenterItem presenterItem);
	}
}
