/*
 * An abstract Android FrameLayout base for one row of a match navigator. It holds the presenter
 * item and the view model taken from that item's Extension, plus a weakly held audio player, an
 * index and an editable flag. An audio button click goes through an EventProxy to a static
 * forwarder and then to the instance handler. That handler toggles playback only when the item has
 * audio comments and is not a match with more than one child. A first name-label tap selects the
 * cell through the abstract OnCellSelected, and a later tap on a selected, editable item opens the
 * name editor. Detaching from the window clears the item and the audio references.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using System.Windows;
using Android.Widget;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Tagger;

namespace Renmevik.Application.EasyCapture
{
	public abstract class MatchNavigatorItemViewBase : FrameLayout, IWeakEventListener
	{
		public MatchNavigatorItemViewBase(Context context) : base(context)
		{
			// Each instance built from a Context takes the next value of the shared static
			// counter, so the first view gets 0 and the next gets 1. The JNI constructor leaves
			// the id at 0.
			m_id = g_nextId++;
		}

		protected MatchNavigatorItemViewBase(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		protected override void OnDetachedFromWindow()
		{
			// Clearing through the virtual properties rather than the fields lets overrides such
			// as MatchNavigatorItemViewCommon remove their property listeners before the base
			// teardown runs.
			PresenterItem = null;
			AudioAnnotationPlayerAndRecorderViewModel = null;
			base.OnDetachedFromWindow();
		}

		protected void Initialize(View view)
		{
		}

		#region Data
		public virtual IPresenterItem PresenterItem
		{
			get
			{
				return m_presenterItem;
			}
			set
			{
                m_presenterItem = value;
				// The view model is derived again on every set. It becomes null when the item is
				// null or its Extension is not an IPresenterItemViewModel, and handlers that need
				// both then do nothing.
				m_presenterItemViewModel = m_presenterItem != null ? m_presenterItem.Extension as IPresenterItemViewModel : null;
			}
		}

		public virtual IAudioAnnotationPlayerAndRecorderViewModel AudioAnnotationPlayerAndRecorderViewModel
		{
			get
			{
				IAudioAnnotationPlayerAndRecorderViewModel audioAnnotationPresenterViewModel = null;
				// Returns null when no player was set or its target has been collected, so every
				// read must be null-checked.
				if (m_weakAudioAnnotationPlayerAndRecorderViewModel != null)
				{
					IAudioAnnotationPlayerAndRecorderViewModel strongAudioAnnotationPresenterViewModel;
					if (m_weakAudioAnnotationPlayerAndRecorderViewModel.TryGetTarget(out strongAudioAnnotationPresenterViewModel))
					{
						audioAnnotationPresenterViewModel = strongAudioAnnotationPresenterViewModel;
					}
				}
				return audioAnnotationPresenterViewModel;
			}
			set
			{
				// Only a weak reference is stored, so this view does not keep the player alive.
				// Null clears the reference instead of wrapping null.
				if (value != null)
				{
					m_weakAudioAnnotationPlayerAndRecorderViewModel = new WeakReference<IAudioAnnotationPlayerAndRecorderViewModel>(value);
				}
				else
				{
					m_weakAudioAnnotationPlayerAndRecorderViewModel = null;
				}
			}
		}

		public IPresenterItemViewModel PresenterItemViewModel
        {
			get
            {
				return m_presenterItemViewModel;
            }
        }

		public int Index
		{
			get
			{
				return m_index;
			}
			set
			{
				m_index = value;
			}
		}

		public int InternalId
		{
			get
			{
				return m_id;
			}
		}

		public bool IsEditable
		{
			get
			{
				return m_isEditable;
			}
			set
			{
				m_isEditable = value;
			}
		}
		#endregion

		#region Weak Event Handling
		public abstract bool ReceiveWeakEvent(System.Type managerType, object sender, System.EventArgs e);
		#endregion

		#region Event Handling
		protected void InitEventHandlers()
		{
			if (m_audioButton != null)
			{
				// The proxy receives a static handler that takes the view as its first argument.
				// It is wired only if a subclass assigned m_audioButton before calling this.
				var eventProxy = new EventProxy<MatchNavigatorItemViewBase, EventArgs>(this);
				eventProxy.Handle = OnAudioButtonClicked;
				m_audioButton.Click += eventProxy.HandleEvent;
			}
		}

		static void OnAudioButtonClicked(MatchNavigatorItemViewBase sender, object s, EventArgs args)
		{
			if (sender != null)
			{
				sender.OnAudioButtonClicked(s, args);
			}
		}

		public void OnAudioButtonClicked(object sender, EventArgs e)
		{
			if (m_presenterItem == null)
				return;

			ToggleAudioPlayStop();
		}
		#endregion

		#region Data to View
		protected void UpdateAudioButton()
		{
		}
		#endregion

		/// <summary>
		/// The player is read once into a local, so the IsPlaying check and the Start or Stop call
		/// act on the same instance.
		/// </summary>
		protected void ToggleAudioPlayStop()
		{
			if (CanToggleAudioPlayStop())
			{
				var audioAnnotationPresenterViewModel = AudioAnnotationPlayerAndRecorderViewModel;
				if (audioAnnotationPresenterViewModel != null)
				{
					if (audioAnnotationPresenterViewModel.IsPlaying)
					{
						audioAnnotationPresenterViewModel.StopPlay();
					}
					else
					{
						audioAnnotationPresenterViewModel.StartPlay();
					}
				}
			}
		}

		protected bool CanToggleAudioPlayStop()
        {
			if (m_presenterItem == null)
            {
				return false;
            }

			// Example: a match with 3 children returns false here even if it has audio comments,
			// while a match with 1 child falls through to the comment check.
			var isMatchWithMultipleChildren = m_presenterItem is IPresenterItemMatch && m_presenterItem.GetChildCount() > 1;
			if (isMatchWithMultipleChildren == true)
			{
				return false;
			}

			var annotatableItem = m_presenterItem as IAnnotatableItem;
			// Items that are not IAnnotatableItem, or whose comment list is null or empty, cannot
			// toggle.
			if (annotatableItem != null && annotatableItem.AudioCommentList != null && annotatableItem.AudioCommentList.Count > 0)
			{
				return true;
			}
			return false;
		}

		public abstract void OnCellSelected(bool selected);

		public void OnNameLabelClicked(object sender, EventArgs e)
		{
			if (m_presenterItem == null || m_presenterItemViewModel == null)
				return;

			// The first tap on an unselected cell only selects it. The editor opens on a later
			// tap, once the view model reports IsSelected.
			if (m_presenterItemViewModel.IsSelected == false)
			{
				OnCellSelected(true);
				return;
			}

			if (m_isEditable == false)
				return;

			var command = PresenterCommands.OpenPresenterItemInfoEditorCommand;
			var commandParameter = new OpenPresenterItemInfoEditorParams();
			commandParameter.PresenterItem = m_presenterItem;
			commandParameter.PropertyToEdit = PropertyToEditEnum.Name;
			command.Execute(commandParameter, this);
		}

		#region Data
		protected IPresenterItem m_presenterItem;
		protected IPresenterItemViewModel m_presenterItemViewModel;
		/// <summary>
		/// Private, so subclasses reach the player only through the virtual property and its weak
		/// lookup.
		/// </summary>
		WeakReference<IAudioAnnotationPlayerAndRecorderViewModel> m_weakAudioAnnotationPlayerAndRecorderViewModel;
		protected ImageButton m_audioButton;
		protected bool m_isEditable;
		int m_index;
		#endregion

		int m_id;
		static int g_nextId;
	}
}
