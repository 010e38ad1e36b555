/*
 * Shows the settings screen. It sets up a toolbar with a localized title, hosts a SettingsFragment
 * in the SettingsFragment container, and records an analytics page view on every resume. The up
 * arrow closes the activity.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common.Statistics;

namespace Renmevik.Application.EasyCapture
{

    [Android.App.Activity(Label = "@string/ApplicationName", Theme = "@style/RenmevikExpressTheme", ResizeableActivity = true)]
	public class SettingsActivity : AppCompatActivity
	{
		#region Methods

		public SettingsActivity() : base()
		{
		}

		protected SettingsActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		protected override void OnCreate (Bundle savedInstanceState)
		{

            base.OnCreate (savedInstanceState);
			SetContentView(Resource.Layout.SettingsLayout);

			var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
			toolbar.SetTitleTextColor(ContextCompat.GetColor(this, Resource.Color.tertiary_text));
			SetSupportActionBar(toolbar);
                
            SupportActionBar.Title = EasyCaptureStrings.IDS_SETTINGS;
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);

			// Layouts without the SettingsFragment container skip fragment creation entirely.
			if (FindViewById(Resource.Id.SettingsFragment) != null)
			{
				AndroidX.Fragment.App.Fragment fragment = this.SupportFragmentManager.FindFragmentById(Resource.Id.SettingsFragment);

				// A SettingsFragment restored by the fragment manager is kept. If the container is
				// empty or holds another type, a new SettingsFragment is added.
				if (fragment == null || !(fragment is SettingsFragment))
				{
					// Create a new fragment and a transaction.
					fragment = new SettingsFragment();

					var ft = this.SupportFragmentManager.BeginTransaction();
					ft.Add(Resource.Id.SettingsFragment, fragment);
					ft.Commit();
				}
			}
		}

		protected override void OnResume()
		{
			// This runs on every resume, including a return from another screen, so it counts
			// visits rather than creations.
			base.OnResume();

			// Send Analytics
			(this.Application as RenmevikExpressApplication).SendGoogleAnalyticsPageView(StatisticsTrackingEventPage.Settings.ToString());
		}

		public override bool OnOptionsItemSelected( Android.Views.IMenuItem item )
		{
			int id = item.ItemId;
			switch( id )
			{
				case global::Android.Resource.Id.Home:
					// Home simply finishes, which returns to whatever activity started this one.
					Finish();
					return true;
			}

			return base.OnOptionsItemSelected( item );
		}

		#endregion
	}
}
