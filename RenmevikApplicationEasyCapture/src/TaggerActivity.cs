/*
 * Hosts the tagger screen: it wires the application's tagger, configuration and screen-recorder
 * view models into a TaggerFragment, and it unloads and restores the open document across pause
 * and resume. OnPause saves the video position, section, sector and mode into a static
 * TaggerActivityState and then closes the document. OnResume reopens the document and replays that
 * state once the player reports it is ready, either at once or through a PropertyChanged
 * subscription. Leaving happens only after m_userWantToLeave is set by the back button or a view
 * request; OnDestroy then deactivates, may schedule a sync, and disposes the view model. Virtual
 * hooks let subclasses take part in create, destroy, close and state saving.
 */
using System;
using System.ComponentModel;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.AppCompat.App;
using AndroidX.Core.View;

using Renmevik.Common;
using Renmevik.Common.Statistics;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Media;
using Renmevik.ViewModel.Tagger;
using Renmevik.Library.Base;
using Java.Util.Zip;
using Android.Content.PM;
using Android.Graphics;

namespace Renmevik.Application.EasyCapture
{
	/// <summary>
	/// Because orientation, screen size and keyboard changes are listed here, Android delivers them
	/// to OnConfigurationChanged instead of recreating the activity.
	/// </summary>
	[Activity (
		Label = "@string/ApplicationName",
		Theme = "@style/RenmevikExpressTaggerTheme",
		WindowSoftInputMode = SoftInput.AdjustPan,
		ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.Orientation,
		ResizeableActivity = true)]
	public class TaggerActivity : AppCompatActivity
	{
		#region member variables

		protected TaggerFragment m_taggerFragment;
		protected ITaggerViewModel m_taggerViewModel;
		protected TaggerViewModelConfiguration m_taggerViewModelConfiguration;
		private IScreenRecorderViewModel m_screenRecorderViewModel;

		private GestureDetectorCompat m_gestureDetector;

		private Android.Content.Res.Orientation m_orientation;

		#endregion

		#region properties and public methods

		public TaggerActivity () : base ()
		{ }

		protected TaggerActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{ }

		public TaggerViewModelConfiguration TaggerViewModelConfiguration
		{
			get { return m_taggerViewModelConfiguration; }
			set { m_taggerViewModelConfiguration = value; }
		}

		public TaggerFragment TaggerFragment
		{
			get { return m_taggerFragment; }
		}

		#endregion

		#region Activity overrides

		/// <summary>
		/// Handles the answer to the permission request with code 147; recording is toggled only
		/// when the first result is Granted, and an empty result array counts as denied.
		/// </summary>
		public async override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

			if (requestCode == 147)
			{
				var HasRecordAudioPermission =
				grantResults.Length > 0
				&& grantResults[0] == Permission.Granted;

				if (HasRecordAudioPermission)
				{
					await m_screenRecorderViewModel.ToggleRecordAsync();
				}
			}

		}

		/// <summary>
		/// The fragment is looked up first because Android may have restored it after the activity
		/// was recreated; adding a second one would stack two fragments in fragment_parent.
		/// </summary>
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			SetContentView (Resource.Layout.tagger_activity);

			var applicationViewModel = (Application as RenmevikExpressApplication).ApplicationController.ApplicationViewModel;
			m_taggerViewModel = applicationViewModel.TaggerViewModel;
			m_taggerViewModelConfiguration = applicationViewModel.TaggerViewModelConfiguration;
			m_screenRecorderViewModel = applicationViewModel.ScreenRecorderViewModel;

			var fragment = SupportFragmentManager.FindFragmentById (Resource.Id.fragment_parent);
			if (fragment != null && fragment as TaggerFragment != null)
			{
				m_taggerFragment = (TaggerFragment)fragment;
				m_taggerFragment.TaggerViewModel = m_taggerViewModel;
				m_taggerFragment.TaggerViewModelConfiguration = m_taggerViewModelConfiguration;
				m_taggerFragment.ScreenRecorderViewModel = m_screenRecorderViewModel;

				// CreateDerived runs after the view models are assigned, so subclasses see a
				// configured fragment.
				CreateDerived ();
			}
			else
			{
				m_taggerFragment = new TaggerFragment ();
				m_taggerFragment.TaggerViewModel = m_taggerViewModel;
				m_taggerFragment.TaggerViewModelConfiguration = m_taggerViewModelConfiguration;
				m_taggerFragment.ScreenRecorderViewModel = m_screenRecorderViewModel;

				// In this branch CreateDerived runs before the transaction commits, so the
				// fragment is not yet attached.
				CreateDerived ();

				AndroidX.Fragment.App.FragmentTransaction transaction = SupportFragmentManager.BeginTransaction ();
				transaction.Add (Resource.Id.fragment_parent, m_taggerFragment);
				transaction.Commit ();
			}

			// Stored so OnConfigurationChanged can tell a real orientation change from other
			// configuration changes.
			m_orientation = Resources.Configuration.Orientation;
		}

		/// <summary>
		/// Subscriptions made here are removed in OnStop, keeping them paired across repeated start
		/// and stop cycles.
		/// </summary>
		protected override void OnStart ()
		{
			base.OnStart ();

			m_taggerFragment.TaggerView.CloseTaggerRequested += TaggerView_CloseTaggerRequested;
			m_taggerFragment.TaggerView.ReviewDocumentRequested += TaggerView_ReviewDocumentRequested;
		}
		protected override void OnResume () 
		{
			base.OnResume ();

			// When help is due, the carousel activity is launched and the rest of resume is
			// skipped. OnPause makes the same check, so the document is neither closed nor
			// reopened around the help screen.
			UIHelper.HideStatusBar (this);

			//Decide what activities to show and depending on wheter help will be shown, track the tagger page
			if (CanShowHelp () && (Application as RenmevikExpressApplication).SettingsManager.EasyCaptureSettings.ShowHelp)
			{
				var intent = new Intent (this, typeof (TaggerPromoCarouselActivity));
				intent.AddFlags (ActivityFlags.NewTask);
				StartActivity (intent);
				return;
			}
			else
			{
				(Application as RenmevikExpressApplication).SendGoogleAnalyticsPageView (StatisticsTrackingEventPage.Tagger.ToString ());
			}

			//open document
			if (m_taggerViewModel != null)
			{
				IVideoPlayerViewModel playerViewModel = null;
				// There are three cases. With no video composition, the document is activated on
				// first use or reopened after a pause. With a composition still exporting, the
				// match is reopened once export finishes and saved state is dropped. With a
				// composition that is ready, its own document and player are used.
				if (m_taggerViewModel.VideoCompositionViewModel == null)
				{
					if (!m_taggerViewModel.IsActive)
					{
						m_taggerViewModel.Activate (true);

						if (m_taggerViewModel.PresenterItemDocument != null)
						{
							// This modification date is the baseline OnDestroy compares against to
							// decide whether a sync is needed.
							g_modifiedDateOnLoad = m_taggerViewModel.PresenterItemDocument.ModifiedDate;
						}

						g_oldState = null;
					}
					else
					{
						ReopenDocument ();
					}

					playerViewModel = m_taggerViewModel.VideoPlayerViewModel;
				}
				else if (m_taggerViewModel.VideoCompositionViewModel.ExportState != VideoCompositionExportState.READY)
				{
					m_taggerFragment.CloseSplitscreenAndReopenMatchIfExportFinished ();
					g_oldState = null;
				}
				else
				{
					m_taggerViewModel.VideoCompositionViewModel.OpenDocument ();
					playerViewModel = m_taggerViewModel.VideoCompositionViewModel.VideoPlayerViewModel;
				}

				// Saved state can be restored only once the player is ready. Otherwise the player
				// is watched and TempVideoPlayerViewModel_PropertyChanged restores the state
				// later.
				if (g_oldState != null)
				{
					m_taggerFragment.UpdateView ();

					if (playerViewModel.IsReady)
					{
						RestoreTaggerState (playerViewModel, g_oldState);
						g_oldState = null;
					}
					else
					{
						m_tempVideoPlayerViewModel = playerViewModel;
						m_tempVideoPlayerViewModel.PropertyChanged += TempVideoPlayerViewModel_PropertyChanged;
					}
				}
			}
		}

		/// <summary>
		/// Captures the viewing state and then closes the document to unload it. The state goes
		/// into a static field, so the next instance of this activity can read it after recreation.
		/// </summary>
		protected override void OnPause ()
		{
			base.OnPause ();

			//If help will be shown, do not close tagger and save state
			if (CanShowHelp () && (Application as RenmevikExpressApplication).SettingsManager.EasyCaptureSettings.ShowHelp)
				return;

			if (m_taggerViewModel != null)
			{
				//save state if appropriate (not in splitscreen mode, etc.)
				if (m_taggerViewModel.VideoCompositionViewModel == null)
				{
					g_oldState = new TaggerActivityState ();
					
					{
						if (m_taggerViewModel.VideoPlayerViewModel != null)
						{
							// Drops a pending readiness subscription from the last resume, so a
							// stale state restore cannot fire after the document closes.
							if (m_tempVideoPlayerViewModel != null)
							{
								m_tempVideoPlayerViewModel.PropertyChanged -= TempVideoPlayerViewModel_PropertyChanged;
								m_tempVideoPlayerViewModel = null;
							}

							g_oldState.VideoPosition = m_taggerViewModel.VideoPlayerViewModel.VideoPosition;

							// A section is saved only when the current section index is above
							// zero; otherwise the restore falls back to the raw video position.
							if (m_taggerViewModel.VideoPlayerViewModel.CurrentSectionIndex > 0)
								g_oldState.Section = m_taggerViewModel.VideoPlayerViewModel.CurrentSection;

							g_oldState.SpecialSector = m_taggerViewModel.VideoPlayerViewModel.SpecialSector;
						}

						g_oldState.TaggerMode = m_taggerViewModel.TaggerMode;
						// Instance mode is recorded in the state and then switched to Annotate
						// before the document closes.
						if (m_taggerViewModel.TaggerMode == TaggerMode.Instance)
							m_taggerViewModel.TaggerMode = TaggerMode.Annotate;

						StoreDerivedTaggerState (m_taggerViewModel.VideoPlayerViewModel, g_oldState);

						//close player (to unload document, release audio resources etc.)
						CloseDocument ();
					}
				}
				else
				{
					if (m_tempVideoPlayerViewModel != null)
					{
						m_tempVideoPlayerViewModel.PropertyChanged -= TempVideoPlayerViewModel_PropertyChanged;
						m_tempVideoPlayerViewModel = null;
					}

					// In composition mode only the video position is saved. If the player is null,
					// g_oldState keeps whatever it held before.
					if (m_taggerViewModel.VideoCompositionViewModel.VideoPlayerViewModel != null)
					{
						g_oldState = new TaggerActivityState ();
						g_oldState.VideoPosition = m_taggerViewModel.VideoCompositionViewModel.VideoPlayerViewModel.VideoPosition;
					}

					m_taggerViewModel.VideoCompositionViewModel.CloseDocument ();
				}
			}
		}

		protected override void OnStop ()
		{
			m_taggerFragment.TaggerView.CloseTaggerRequested -= TaggerView_CloseTaggerRequested;
			m_taggerFragment.TaggerView.ReviewDocumentRequested -= TaggerView_ReviewDocumentRequested;

			base.OnStop ();
		}

		protected override void OnDestroy ()
		{
			base.OnDestroy ();

			// The fragment is cut loose from the shared view models, which belong to the
			// application view model and outlive this activity.
			if (m_taggerFragment != null)
			{
				m_taggerFragment.TaggerViewModel = null;
				m_taggerFragment.TaggerViewModelConfiguration = null;
				m_taggerFragment.ScreenRecorderViewModel = null;

				DestroyDerived ();
			}

			//if user wan to leave then deactive, dispose and leave
			if (m_userWantToLeave)
			{
				var presenterItemMatch = m_taggerViewModel.PresenterItemDocument as IPresenterItemMatch;

				m_taggerViewModel.Activate (false);

				//sync when deactive to allow any changes (zoom, etc.) to be ssent out
				if (presenterItemMatch != null)
				{
					// A sync is scheduled only if the match was changed after it was loaded and it
					// is already part of a synchronized collection.
					bool hasModifiedDataChanged = g_modifiedDateOnLoad < presenterItemMatch.ModifiedDate;
					if (hasModifiedDataChanged)
					{
						var presenterItemSynchronization = presenterItemMatch as IPresenterItemSynchronization;
						if (presenterItemSynchronization != null && presenterItemSynchronization.IsInSyncCollection && presenterItemSynchronization.HasBeenSynchronized)
						{
							Renmevik.Library.Synchronization.SynchronizationScheduler.Instance.DocumentModified (presenterItemMatch);
						}
					}
				}

				(Application as RenmevikExpressApplication).ApplicationController.LeaveTaggerMode();

				if (m_taggerViewModel != null)
				{
					(m_taggerViewModel as IDisposable).Dispose ();
					m_taggerViewModel = null;
				}
			}
		}

		protected virtual void CreateDerived ()
		{
		}

		protected virtual void DestroyDerived ()
		{
		}

		public override void OnConfigurationChanged (Android.Content.Res.Configuration newConfig)
		{
			base.OnConfigurationChanged (newConfig);

			//if orientation has changed
			if (m_orientation != newConfig.Orientation)
			{
				m_orientation = newConfig.Orientation;

				//update layout
				UpdateLayout ();
			}
		}

		/// <summary>
		/// The checks run in order: the subclass veto, then closing splitscreen, then leaving
		/// Instance mode, then blocking while recording. Each one consumes the press, and only when
		/// none applies does the activity mark itself for leaving and finish.
		/// </summary>
		public override void OnBackPressed ()
		{
			if (!TryCloseTaggerDerived ())
				return;

			//put here the code to determine if we should leave the activity when the back button is pressed.
			if (m_taggerFragment != null && m_taggerFragment.TaggerView != null && m_taggerFragment.TaggerView.IsSplitscreen ())
			{
				//if splitscreen mode close splitscreen and bail
				m_taggerFragment.TaggerView.CloseSplitscreenAndReopenMatch ();
				return;
			}
			else if (m_taggerViewModel != null && m_taggerViewModel.TaggerMode == TaggerMode.Instance)
			{
				//if in definition mode annotation mode then close
				m_taggerViewModel.TaggerMode = TaggerMode.Annotate;
				return;
			}
			else if (m_screenRecorderViewModel != null && m_screenRecorderViewModel.IsInRecording)
			{
				//bail if recording
				return;
			}

			//Otherwise bail
			m_userWantToLeave = true;
			base.OnBackPressed ();
		}

		#endregion

		private void UpdateLayout ()
		{
		}
		#region Event handlers

		private void TaggerView_ReviewDocumentRequested (IPresenterItemMatch documentToReview)
		{
			// The leave flag is set before Finish so that OnDestroy deactivates and disposes the
			// tagger view model.
			m_userWantToLeave = true;
			Finish ();

			if (documentToReview != null)
				(Application as RenmevikExpressApplication).ApplicationController.ReviewLocalDocument (documentToReview);
		}

		private void TaggerView_CloseTaggerRequested ()
		{
			if (!TryCloseTaggerDerived ())
				return;

			m_userWantToLeave = true;
			Finish ();
		}

		#endregion

		#region load / save specific elements

		protected bool m_userWantToLeave = false;
		/// <summary>
		/// Static, so it survives activity recreation and is shared by every instance in the
		/// process; it is cleared once the state is restored.
		/// </summary>
		private static TaggerActivityState g_oldState = null;
		private IVideoPlayerViewModel m_tempVideoPlayerViewModel;

		/// <summary>
		/// Static for the same reason: the load date must still be there when a later instance is
		/// destroyed.
		/// </summary>
		private static DateTime g_modifiedDateOnLoad;

		/// <summary>
		/// Fires on any property change of the pending player but acts only on IsReady or IsBusy.
		/// For video compositions, readiness means not busy rather than IsReady.
		/// </summary>
		void TempVideoPlayerViewModel_PropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if (Renmevik.Common.BindableObject.IsProperty (sender, e, "IsReady") || Renmevik.Common.BindableObject.IsProperty (sender, e, "IsBusy"))
			{
				var isReady = m_tempVideoPlayerViewModel.IsReady;
				if (m_taggerViewModel.VideoCompositionViewModel != null)
				{
					//for video compostions as well
					isReady = !m_tempVideoPlayerViewModel.IsBusy;
				}

				if (isReady)
				{
					// A local copy is kept because the field is cleared before RestoreTaggerState
					// runs.
					var videoPlayerViewModel = m_tempVideoPlayerViewModel;
					if (m_tempVideoPlayerViewModel != null)
					{
						m_tempVideoPlayerViewModel.PropertyChanged -= TempVideoPlayerViewModel_PropertyChanged;
						m_tempVideoPlayerViewModel = null;
					}

					if (g_oldState != null)
					{
						RestoreTaggerState (videoPlayerViewModel, g_oldState);
						g_oldState = null;
					}
				}
			}
		}

		/// <summary>
		/// Subclasses return false to block both the back button and close requests.
		/// </summary>
		protected virtual bool TryCloseTaggerDerived ()
		{
			return true;
		}

		protected virtual bool CanShowHelp ()
		{
			return true;
		}

		protected virtual void CloseDocument ()
		{
			m_taggerViewModel.VideoPlayerViewModel.CloseDocument ();
		}

		protected virtual void ReopenDocument ()
		{
			m_taggerViewModel.VideoPlayerViewModel.OpenDocument (m_taggerViewModel.PresenterItemDocument);
		}

		protected virtual void StoreDerivedTaggerState (IVideoPlayerViewModel videoPlayerViewModel, TaggerActivityState state)
		{
		}

		/// <summary>
		/// A special sector takes precedence over a section, and a section over a bare position. A
		/// section is presented and then the exact position is set without playing. The position
		/// alone is used only when it is zero or more, so the default Int64.MinValue means no
		/// position was saved.
		/// </summary>
		protected virtual void RestoreTaggerState (IVideoPlayerViewModel videoPlayerViewModel, TaggerActivityState oldState)
		{
			if (oldState == null || videoPlayerViewModel == null)
				return;

			if (oldState.SpecialSector != null)
			{
				m_taggerViewModel.PresentSector (oldState.SpecialSector, PlayModeEnum.SetPosition);
			}
			else if (oldState.Section != null)
			{
				m_taggerViewModel.PresentSection (oldState.Section, PlayModeEnum.SetPosition);
				videoPlayerViewModel.SetVideoPosition (oldState.VideoPosition, Renmevik.Component.Media.SetPositionPlayMode.NoPlay);
			}
			else if (oldState.VideoPosition >= 0)
			{
				videoPlayerViewModel.SetVideoPosition (oldState.VideoPosition, Renmevik.Component.Media.SetPositionPlayMode.NoPlay);
			}
		}
		#endregion
	}


	public class TaggerActivityState
	{
		/// <summary>
		/// Int64.MinValue marks "no position saved", because RestoreTaggerState ignores negative
		/// positions.
		/// </summary>
		public long VideoPosition = Int64.MinValue;
		public IPresenterItemSection Section;
		public IPresenterItemSector SpecialSector;

		public TaggerMode TaggerMode;
		public bool IsLive;
	}
}
