/*
 * Defines the base contract that the presenter item view-models here extend. It combines change
 * notification, expansion, forwarded commands and per-item display state such as selection,
 * highlight and layout.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Utility;

namespace Renmevik.ViewModel.Presenter
{
	/// <summary>
	/// Each value is a separate bit, so layouts combine: ListItem | IconShowsMatchThumbnail gives
	/// 0x000A. None is 0, so HasFlag(None) is true for any layout.
	/// </summary>
	[Flags]
	public enum PresenterItemLayoutEnum
	{
		None = 0x0000,
		ShowNameRightThumbnail = 0x0001,
		ListItem = 0x0002,
		Normal = 0x0004,
		IconShowsMatchThumbnail = 0x0008
	}

	public interface IPresenterItemViewModel : INotifyPropertyChanged, IAggregatedObject, ISystemUIHandlerClient, IExpandable
	{
		#region Properties

		/// <summary>
		/// Observable list of forwarded commands; the present and present-and-play forwards are
		/// also exposed as separate properties.
		/// </summary>
		ObservableCollection<ICommand> CommandForwardList { get; }

		ICommand PresentCommandForward { get; }

		ICommand PresentAndPlayCommandForward { get; }

		IPresenterItem PresenterItem { get; }
		DCPReference PresentContentReference { get; }

		/// <summary>
		/// Settable layout flags; ShowNameRightThumbnail is a read-only bool with the same name as
		/// one flag.
		/// </summary>
		PresenterItemLayoutEnum PresenterItemLayout { get; set; }
		bool ShowNameRightThumbnail { get; }

		bool IsSelected { get; set; }

		bool IsEditable { get; set; }

		bool IsCurrent { get; set; }
		bool IsCurrent1 { get; set; }
		bool IsCurrent2 { get; set; }
		bool IsHighlighted { get; set; }
		bool IsAutoHighlighted { get; set; }
		bool ShowExtendedInfo { get; set; }
		bool HasAudioComment { get; }
		bool HasDescription { get; }

		/// <summary>
		/// Settable count of expanded children.
		/// </summary>
		int ExpandedChildrenCount { get; set; }

		#endregion Properties
	}
}
