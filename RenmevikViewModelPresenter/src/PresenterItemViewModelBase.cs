/*
 * Wraps one presenter item for list display: it keeps per-view flags that the item itself does not
 * hold, such as selection, current, highlight and expansion, and turns the item's PropertyChanged
 * events into change notifications on this view model. Every boolean setter goes through SetFlag,
 * so bindings hear a change only when a value really differs. Properties derived from the item
 * (HasDescription, HasAudioComment, PresentContentReference) are computed on each read.
 * PresenterItem_PropertyChanged raises each of them when the item property it reads changes, and
 * it is virtual so a derived class can relay more names.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	/// <summary>
	/// The view model hung on a presenter item (its Extension): the list state of the item
	/// (selected, editable, current, highlighted) and the item's own changes relayed as property
	/// changes of the view model. Used as is for the item kinds that have no view model of their own.
	/// </summary>
	public class PresenterItemViewModelBase : ViewModelBase, IPresenterItemViewModel
	{
		#region Data members

		private readonly IPresenterItem m_presenterItem;
		private readonly ObservableCollection<ICommand> m_commandForwardList;
		private readonly ICommand m_presentCommandForward;
		private readonly ICommand m_presentAndPlayCommandForward;

		private PresenterItemLayoutEnum m_presenterItemLayout;
		private bool m_isSelected;
		private bool m_isEditable;
		private bool m_isCurrent;
		private bool m_isCurrent1;
		private bool m_isCurrent2;
		private bool m_isHighlighted;
		private bool m_isAutoHighlighted;
		private bool m_showExtendedInfo;
		private bool m_isExpanded;
		private int m_expandedChildrenCount;

		#endregion

		#region Constructors

		public PresenterItemViewModelBase(IPresenterItem presenterItem)
		{
			// Every getter below dereferences the item without a null test, so the item must be
			// set here through Guard.
			m_presenterItem = Guard.ArgumentNull("presenterItem", presenterItem);
			m_commandForwardList = new ObservableCollection<ICommand>();
			// Forwarded commands: the screen that shows the item binds them.
			m_presentCommandForward = new RoutedCommand("Present", GetType());
			m_presentAndPlayCommandForward = new RoutedCommand("PresentAndPlay", GetType());
			// From here on every property change of the item is re-raised on this view model, so
			// views bound only to the view model still refresh.
			m_presenterItem.PropertyChanged += PresenterItem_PropertyChanged;
		}

		#endregion

		#region IPresenterItemViewModel

		public ObservableCollection<ICommand> CommandForwardList
		{
			get { return m_commandForwardList; }
		}

		public ICommand PresentCommandForward
		{
			get { return m_presentCommandForward; }
		}

		public ICommand PresentAndPlayCommandForward
		{
			get { return m_presentAndPlayCommandForward; }
		}

		public IPresenterItem PresenterItem
		{
			get { return m_presenterItem; }
		}

		public DCPReference PresentContentReference
		{
			get { return m_presenterItem.ContentReference; }
		}

		public PresenterItemLayoutEnum PresenterItemLayout
		{
			get { return m_presenterItemLayout; }
			set
			{
				// An unchanged layout raises nothing; a change also raises ShowNameRightThumbnail,
				// because that property is computed from the layout.
				if (m_presenterItemLayout == value)
					return;
				m_presenterItemLayout = value;
				RaisePropertyChanged("PresenterItemLayout");
				RaisePropertyChanged("ShowNameRightThumbnail");
			}
		}

		public bool ShowNameRightThumbnail
		{
			// Bitwise test: true whenever the ShowNameRightThumbnail bit is set in the layout,
			// whatever other layout flags are combined with it.
			get { return (m_presenterItemLayout & PresenterItemLayoutEnum.ShowNameRightThumbnail) != 0; }
		}

		public bool IsSelected
		{
			get { return m_isSelected; }
			set { SetFlag(ref m_isSelected, value, "IsSelected"); }
		}

		public bool IsEditable
		{
			get { return m_isEditable; }
			set { SetFlag(ref m_isEditable, value, "IsEditable"); }
		}

		public bool IsCurrent
		{
			get { return m_isCurrent; }
			set { SetFlag(ref m_isCurrent, value, "IsCurrent"); }
		}

		public bool IsCurrent1
		{
			get { return m_isCurrent1; }
			set { SetFlag(ref m_isCurrent1, value, "IsCurrent1"); }
		}

		/// <summary>
		/// Only this flag is virtual, so a derived view model can replace how IsCurrent2 is stored
		/// or notified.
		/// </summary>
		public virtual bool IsCurrent2
		{
			get { return m_isCurrent2; }
			set { SetFlag(ref m_isCurrent2, value, "IsCurrent2"); }
		}

		public bool IsHighlighted
		{
			get { return m_isHighlighted; }
			set { SetFlag(ref m_isHighlighted, value, "IsHighlighted"); }
		}

		public bool IsAutoHighlighted
		{
			get { return m_isAutoHighlighted; }
			set { SetFlag(ref m_isAutoHighlighted, value, "IsAutoHighlighted"); }
		}

		public bool ShowExtendedInfo
		{
			get { return m_showExtendedInfo; }
			set { SetFlag(ref m_showExtendedInfo, value, "ShowExtendedInfo"); }
		}

		public bool HasAudioComment
		{
			get
			{
				IAnnotatableItem annotatable = m_presenterItem as IAnnotatableItem;
				// False for items that are not annotatable, for a null comment list and for an
				// empty one; true from one comment up.
				return annotatable != null && annotatable.AudioCommentList != null && annotatable.AudioCommentList.Count > 0;
			}
		}

		public bool HasDescription
		{
			get { return !string.IsNullOrEmpty(m_presenterItem.Description); }
		}

		public int ExpandedChildrenCount
		{
			get { return m_expandedChildrenCount; }
			set
			{
				// Same guard as SetFlag but for an int: setting the current count again raises
				// nothing.
				if (m_expandedChildrenCount == value)
					return;
				m_expandedChildrenCount = value;
				RaisePropertyChanged("ExpandedChildrenCount");
			}
		}

		public bool IsExpanded
		{
			get { return m_isExpanded; }
			set { SetFlag(ref m_isExpanded, value, "IsExpanded"); }
		}

		#endregion

		#region Non public

		/// <summary>
		/// Shared by every boolean property: the field is written only when the value differs, and
		/// only then is the named property raised, so repeated sets such as reselecting the same
		/// row stay silent.
		/// </summary>
		protected void SetFlag(ref bool field, bool value, string propertyName)
		{
			if (field == value)
				return;
			field = value;
			RaisePropertyChanged(propertyName);
		}

		/// <summary>
		/// Relays a change of the item as the change of the same property of the view model, and of
		/// the view model properties read from it.
		/// </summary>
		protected virtual void PresenterItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The item's property name is re-raised unchanged, so it reaches bindings only where
			// this view model has a property of the same name; the tests below add the derived
			// properties that read Description, AudioCommentList and ContentReference.
			RaisePropertyChanged(e.PropertyName);
			if (BindableObject.IsProperty(sender, e, "Description"))
				RaisePropertyChanged("HasDescription");
			if (BindableObject.IsProperty(sender, e, "AudioCommentList"))
				RaisePropertyChanged("HasAudioComment");
			if (BindableObject.IsProperty(sender, e, "ContentReference"))
				RaisePropertyChanged("PresentContentReference");
		}

		#endregion
	}
}
