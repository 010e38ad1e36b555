using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.ViewPager.Widget;
using Renmevik.Application.EasyCapture;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.Common;
using Renmevik.Library.Synchronization;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Session;
using Google.Android.Material.Navigation;
using Square.Picasso;

namespace Renmevik.Application.EasyCapture
{
    public static class NavigationHelpers
    {
        public const int VIDEOS_NAV_MENU_ID = 30;
        public const int COLLECTION_NAV_MENU_ID = 31;
        public const int FAVORITE_NAV_MENU_ID = 32;
        public const int SUBSCRIPTION_NAV_MENU_ID = 33;
        private const int SETTINGS_NAV_MENU_ID = 34;
        public const int WEBSITE_NAV_MENU_ID = 35;
        public const int PLAYLIST_NAV_MENU_ID = 36;

        private const int GROUP_TOP_NAV_MENU_ID = 1;
        private const int GROUP_SETTINGS_MENU_ID = 2;
        private const int GROUP_WEBSITE_MENU_ID = 3;
        private const int GROUP_BRANDED_CHANNELS_MENU_ID = 4;
        private const int FIRST_BRANDED_CHANNEL_MENU_ID = 100;
        private const int MAX_BRANDED_CHANNEL_NUMBER = 99;

        private static readonly MenuBuilder.MenuDesc[] NAV_DRAWER_MENU_GROUP_2 = new MenuBuilder.MenuDesc[]
        {
            new MenuBuilder.MenuDesc(SETTINGS_NAV_MENU_ID, EasyCaptureStrings.IDS_SETTINGS, Resource.Drawable.ic_settings_white_24dp)
        };

        private static readonly MenuBuilder.MenuDesc[] NAV_DRAWER_MENU_GROUP_3 = new MenuBuilder.MenuDesc[]
        {
            new MenuBuilder.MenuDesc(WEBSITE_NAV_MENU_ID, EasyCaptureStrings.IDS_WEBNAVIGATION, Resource.Drawable.ic_settings_white_24dp)
        };

        // The handler waiting for the controller to enter the tagger mode asked by EnterTaggerMode.
        private static TaggerModeEnteredHandler s_pendingTaggerModeEntered;

        public static void CreateLeftDrawerMenu(AppCompatActivity activity, NavigationView navView)
        {
#if !X86ONLY
            var headerView = navView?.GetHeaderView(0);
            if (headerView != null)
            {
                var avatar = headerView.FindViewById<ImageView>(Resource.Id.avatar);
                if (avatar != null)
                {
                    var applicationConfiguration = ((RenmevikExpressApplication)activity.Application).ApplicationConfiguration;

                    if (applicationConfiguration.IsBranded)
                    {
                        Picasso.With(avatar.Context).Load(Resource.Drawable.fullblack_logo_branded).Into(avatar);
                    }
                    else
                    {
                        Picasso.With(avatar.Context).Load(Resource.Drawable.fullblack_logo).Into(avatar);
                    }
                }
            }

            if (navView?.Menu != null)
            {

              var barMenuDescs = new List<MenuBuilder.MenuDesc>();

              var applicationInstance = (RenmevikExpressApplication)activity.Application;
              var applicationConfiguration = applicationInstance.ApplicationConfiguration;

              if (applicationConfiguration.HasWebNavigation)
              {
                  var websiteMenuDesc = new MenuBuilder.MenuDesc(WEBSITE_NAV_MENU_ID, EasyCaptureStrings.IDS_WEBNAVIGATION, Resource.Drawable.ic_public_white_24dp);
                  MenuBuilder.BuildWithGroup(
                      activity.ApplicationContext,
                      GROUP_WEBSITE_MENU_ID,
                      navView.Menu,
                      new MenuBuilder.MenuDesc[] { websiteMenuDesc });
              }

              if (applicationConfiguration.ShowAllVideosMenu)
                  barMenuDescs.Add(new MenuBuilder.MenuDesc(VIDEOS_NAV_MENU_ID, EasyCaptureStrings.IDS_MYVIDEOS, Resource.Drawable.ic_readstate2_white24));
              if (applicationConfiguration.ShowCollectionsMenu)
                  barMenuDescs.Add(new MenuBuilder.MenuDesc(COLLECTION_NAV_MENU_ID, EasyCaptureStrings.IDS_MYCOLLECTIONS, Resource.Drawable.ic_collections_white_24dp));
              if (applicationConfiguration.ShowFavoritesMenu)
                  barMenuDescs.Add(new MenuBuilder.MenuDesc(FAVORITE_NAV_MENU_ID, EasyCaptureStrings.IDS_FAVORITES, Resource.Drawable.ic_star_white24dp));
              if (applicationConfiguration.ShowPlaylistsMenu)
                  barMenuDescs.Add(new MenuBuilder.MenuDesc(PLAYLIST_NAV_MENU_ID, EasyCaptureStrings.IDS_PLAYLISTS, Resource.Drawable.ic_playlist_play_white_24dp));
              if (applicationConfiguration.ShowSubscriptionsMenu)
                  barMenuDescs.Add(new MenuBuilder.MenuDesc(SUBSCRIPTION_NAV_MENU_ID, EasyCaptureStrings.IDS_SUBSCRIPTIONS, Resource.Drawable.ic_subscriptions_white_24dp));

              MenuBuilder.BuildWithGroup(
                 activity.ApplicationContext,
                 GROUP_TOP_NAV_MENU_ID,
                 navView.Menu,
                 barMenuDescs);

              var settingsMenuDesc = new MenuBuilder.MenuDesc(SETTINGS_NAV_MENU_ID, EasyCaptureStrings.IDS_SETTINGS, Resource.Drawable.ic_settings_white_24dp);
              MenuBuilder.BuildWithGroup(
                  activity.ApplicationContext,
                  GROUP_SETTINGS_MENU_ID,
                  navView.Menu,
                  new MenuBuilder.MenuDesc[] { settingsMenuDesc });
            }
#endif
        }

        public static void ProcessNavigationItemSelected(
            AppCompatActivity activity,
            IMenuItem menuItem,
            int Iam)
        {
            menuItem.SetChecked(false);
            if (menuItem.ItemId == Iam)
                return;

            switch (menuItem.ItemId)
            {
                case COLLECTION_NAV_MENU_ID:
                    {
                        var intent = new Intent(activity, typeof(CollectionActivity));
                        activity.Finish();
                        activity.StartActivity(intent);
                    }
                    break;

                case VIDEOS_NAV_MENU_ID:
                    {
                        var intent = new Intent(activity, typeof(OrganizerActivity));
                        activity.Finish();
                        activity.StartActivity(intent);
                    }
                    break;

                case FAVORITE_NAV_MENU_ID:
                {
                    ImyRenmevikSubscription msub = SynchronizationScheduler.Instance.myRenmevikSubscription;
                    bool isLoggedOrOffline =
                        ((RenmevikExpressApplication)activity.Application).ApplicationController.ApplicationViewModel.LoginViewModel.IsUserLoggedIn ||
                        !NetworkInformation.Instance.IsNetworkAvailable;
                    bool isValid = (msub != null) && msub.IsValid;
                    var config = ((RenmevikExpressApplication)activity.Application).ApplicationConfiguration;
                    if (config.IsBranded)
                        isValid = true;

                    if (isLoggedOrOffline && isValid)
                    {
                        var intentFav = new Intent(activity, typeof(FavoritesActivity));
                        activity.Finish();
                        activity.StartActivity(intentFav);
                    }
                    else
                    {
                        var intentPromo = new Intent(activity, typeof(PromoMyRenmevikActivity));
                        intentPromo.PutExtra(PromoMyRenmevikActivity.PromoTitle, EasyCaptureStrings.IDS_MISSINGMYDDFSUBS_SUBSCRIPTIONSANDFAVORITES_TITLE);
                        intentPromo.PutExtra(
                            PromoMyRenmevikActivity.PromoText,
                            EasyCaptureStrings.IDS_MISSINGMYDDFSUBS_SUBSCRIPTIONSANDFAVORITES_MSG);
                        intentPromo.PutExtra(PromoMyRenmevikActivity.PromoImageId, Resource.Drawable.login_favorites);
                        activity.StartActivity(intentPromo);
                    }
                    break;
                }

                case SUBSCRIPTION_NAV_MENU_ID:
                    {
                        ImyRenmevikSubscription msub = SynchronizationScheduler.Instance.myRenmevikSubscription;
                        bool isLoggedOrOffline =
                            ((RenmevikExpressApplication)activity.Application).ApplicationController.ApplicationViewModel.LoginViewModel.IsUserLoggedIn ||
                            !NetworkInformation.Instance.IsNetworkAvailable;
                        bool isValid = (msub != null) && msub.IsValid;
                        var config = ((RenmevikExpressApplication)activity.Application).ApplicationConfiguration;
                        if (config.IsBranded)
                            isValid = true;

                        if (isLoggedOrOffline && isValid)
                        {
                            var intentSub = new Intent(activity, typeof(SubscriptionActivity));
                            activity.Finish();
                            activity.StartActivity(intentSub);
                        }
                        else
                        {
                            var intentPromo = new Intent(activity, typeof(PromoMyRenmevikActivity));
                            intentPromo.PutExtra(PromoMyRenmevikActivity.PromoTitle, EasyCaptureStrings.IDS_MISSINGMYDDFSUBS_SUBSCRIPTIONSANDFAVORITES_TITLE);
                            intentPromo.PutExtra(
                                PromoMyRenmevikActivity.PromoText,
                                EasyCaptureStrings.IDS_MISSINGMYDDFSUBS_SUBSCRIPTIONSANDFAVORITES_MSG);
                            intentPromo.PutExtra(PromoMyRenmevikActivity.PromoImageId, Resource.Drawable.login_favorites);
                            activity.StartActivity(intentPromo);
                        }
                    }
                    break;

                case SETTINGS_NAV_MENU_ID:
                    {
                        var intent = new Intent(activity, typeof(SettingsActivity));
                        activity.StartActivity(intent);
                    }
                    break;

                case WEBSITE_NAV_MENU_ID:
                    {
                        var intent = new Intent(activity, typeof(WebNavigatorActivity));
                        activity.StartActivity(intent);
                    }
                    break;

                case PLAYLIST_NAV_MENU_ID:
                    {
                        var intent = new Intent(activity, typeof(PlaylistListActivity));
                        activity.StartActivity(intent);
                    }
                    break;

                default:

                    //---- Must be Channel menus start at 100
                    if (menuItem.ItemId >= FIRST_BRANDED_CHANNEL_MENU_ID && menuItem.ItemId < FIRST_BRANDED_CHANNEL_MENU_ID + MAX_BRANDED_CHANNEL_NUMBER)
                    {
                        int selectedChannel = menuItem.ItemId - FIRST_BRANDED_CHANNEL_MENU_ID;
                        var bCtrl = (BrandedNavigationController)((RenmevikExpressApplication)activity.Application).ApplicationController.BrandedNavigationController;
                        if (bCtrl != null && bCtrl.ChannelList != null && bCtrl.ChannelList.Count > selectedChannel)
                            bCtrl.ChannelId = bCtrl.ChannelList[selectedChannel].Id;

                        if (!(activity is NavigationTreeRootActivity))
                        {
                            Intent intent = new Intent(activity, typeof(NavigationTreeRootActivity));
                            activity.Finish();
                            activity.StartActivity(intent);
                        }
                    }
                    break;
            }
        }


        public static void UpdateNavigationDrawerHeader(NavigationView navView, ILoginViewModel loginViewModel)
        {
            if (navView != null)
            {
                var headerView = navView.GetHeaderView(0);
                if (headerView != null && loginViewModel != null)
                {
                    var isLoggedIn = loginViewModel.IsUserLoggedIn;
                    var loginViewModelUserName = loginViewModel.UserName;
                    var loginViewModelEmail = loginViewModel.Email;

                    if (!isLoggedIn && (!NetworkInformation.Instance.IsNetworkAvailable) &&
                        loginViewModel.LoginSettings != null &&
                        !string.IsNullOrEmpty(loginViewModel.LoginSettings.AutomaticLoginId))
                    {
                        loginViewModelUserName = loginViewModel.LoginSettings.Username;
                        loginViewModelEmail = string.Empty;
                        isLoggedIn = true;
                    }

                    using (var tvUserName = headerView.FindViewById(Resource.Id.drawerHeaderPrimaryTitle) as TextView)
                    {
                        tvUserName.Text = isLoggedIn ? loginViewModelUserName : EasyCaptureStrings.IDS_LOGIN;
                    }

                    using (var tvEmail = headerView.FindViewById(Resource.Id.drawerHeaderSecondaryTitle) as TextView)
                    {
                        tvEmail.Text = isLoggedIn ? loginViewModelEmail : string.Empty;
                    }

                    var imgAvatar = headerView.FindViewById(Resource.Id.menu_avatar) as ImageView;
                    if (imgAvatar != null)
                    {
                        if (isLoggedIn)
                        {
                            if (loginViewModel.HasDefaultAvatar)
                            {
                                imgAvatar.SetImageBitmap(
                                    AvatarBuilder.Build(
                                        imgAvatar.Context,
                                        loginViewModel.AvatarBgdColor,
                                        loginViewModel.AvatarInitial,
                                        new Point(200, 200)));
                            }
                            else if (!string.IsNullOrEmpty(loginViewModel.AvatarUrl))
                            {
                                Picasso
                                    .With(imgAvatar.Context)
                                    .Load(loginViewModel.AvatarUrl)
                                    .Transform(new CirclePicassoTransform())
                                    .Placeholder(Resource.Drawable.ic_account_circle_white_24dp)
                                    .Error(Resource.Drawable.ic_account_circle_white_24dp)
                                    .Into(imgAvatar);
                            }
                            else
                            {
                                imgAvatar.SetImageResource(Resource.Drawable.ic_account_circle_white_24dp);
                            }
                        }
                        else
                        {
                            imgAvatar.SetImageResource(Resource.Drawable.ic_account_circle_white_24dp);
                        }
                    }
                }
            }
        }

        public static void ProcessNavigationHeaderClick(AppCompatActivity activity, ILoginViewModel loginViewModel)
        {
            if (loginViewModel != null && loginViewModel.IsUserLoggedIn)
            {
                SignOutAlert(activity, loginViewModel);
            }
            else if (loginViewModel != null && !loginViewModel.IsUserLoggedIn &&
                     (!NetworkInformation.Instance.IsNetworkAvailable) && loginViewModel.LoginSettings != null &&
                     !string.IsNullOrEmpty(loginViewModel.LoginSettings.AutomaticLoginId))
            {
                SignOutAlert(activity, loginViewModel);
            }
            else
            {
                var application = activity.Application as RenmevikExpressApplication;
                application.ApplicationController.LoginDialog(false, null);
            }
        }

        /// <summary>
        /// Enters the tagger mode for the item (or the live replay mode) and, once the controller
        /// has entered it, starts the tagger screen (or the live replay screen) from the activity,
        /// as PlaylistListFragment does. A request still waiting is replaced by the new one.
        /// </summary>
        public static void EnterTaggerMode(Activity activity, IPresenterItem presenterItem, bool liveReplay = false)
        {
            var controller = ((RenmevikExpressApplication)activity.Application).ApplicationController;
            if (s_pendingTaggerModeEntered != null)
                controller.TaggerModeEntered -= s_pendingTaggerModeEntered;
            TaggerModeEnteredHandler handler = null;
            handler = delegate (IPresenterItem piItem)
            {
                controller.TaggerModeEntered -= handler;
                s_pendingTaggerModeEntered = null;
                if (piItem == null || controller.ApplicationViewModel.TaggerViewModel == null)
                    return;
                activity.StartActivity(new Intent(activity, liveReplay ? typeof(LiveReplayActivity) : typeof(TaggerActivity)));
            };
            s_pendingTaggerModeEntered = handler;
            controller.TaggerModeEntered += handler;
            if (liveReplay)
                controller.EnterLiveReplayMode();
            else
                controller.EnterTaggerMode(presenterItem);
        }

        private static void SignOutAlert(AppCompatActivity activity, ILoginViewModel loginViewModel)
        {
            if (loginViewModel != null)
            {
                AndroidX.AppCompat.App.AlertDialog.Builder builder = new AndroidX.AppCompat.App.AlertDialog.Builder(activity, Resource.Style.AlertDialogThemeX);
                builder.SetTitle(EasyCaptureStrings.IDS_CONFIRM_LOGOUT_TITLE);
                builder.SetMessage(EasyCaptureStrings.IDS_CONFIRM_LOGOUT_MSG);
                builder.SetPositiveButton(EasyCaptureStrings.IDS_LOG_OUT, (sender2, e2) =>
                {
                    loginViewModel.Logout();
                });
                builder.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, (IDialogInterfaceOnClickListener)null);
                builder.Create().Show();
            }
        }


        public static void UpdateNavigationDrawerBrandedChannelListWithViewModel(AppCompatActivity activity, int navViewId, BrandedNavigationController ctrl)
        {
            if (ctrl != null && ctrl.ChannelList != null && ctrl.ChannelList.Count > 0)
            {
                using (var navView = activity.FindViewById(navViewId) as NavigationView)
                {
                    if (navView != null)
                    {
                        var barMenuDescs = new List<MenuBuilder.MenuDesc>();
                        int menuNumber = 0;
                        foreach (MDContentPoolInfo channel in ctrl.ChannelList)
                        {
                            barMenuDescs.Add(new MenuBuilder.MenuDesc(FIRST_BRANDED_CHANNEL_MENU_ID + menuNumber, channel.Name, channel.LogoUrl, channel.Id));
                            menuNumber++;
                        }
                        navView.LayoutChange += (sender, e) =>
                        {
                            var bigView = sender as NavigationView;
                            if (bigView != null)
                            {
                                var items = bigView.FindViewById<ViewGroup>(Resource.Id.design_menu_item_text_item_layout);
                                if (items != null)
                                {
                                    var itemSize = items.ChildCount;
                                    for(int i=0; i<itemSize; i++)
                                    {
                                        var it = items.GetChildAt(i);
                                        if (it != null)
                                        {
                                            var itv = it.FindViewById<CheckedTextView>(Resource.Id.design_menu_item_action_area_stub);
                                            if (itv != null)
                                                itv.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
                                        }
                                    }
                                }
                            }
                        };
                        MenuBuilder.BuildWithGroupInSubMenu(
                                                activity.ApplicationContext,
                                                GROUP_BRANDED_CHANNELS_MENU_ID,
                                                navView.Menu,
                                                barMenuDescs,
                                                EasyCaptureStrings.IDS_CHANNEL_HEADER_TITLE);
                    }
                }
            }
        }
    }

    public class CirclePicassoTransform : Java.Lang.Object, Square.Picasso.ITransformation
    {
        public Bitmap Transform(Bitmap source)
        {
            int size = System.Math.Min(source.Width, source.Height);

            int x = (source.Width - size) / 2;
            int y = (source.Height - size) / 2;

            var squaredBitmap = Bitmap.CreateBitmap(source, x, y, size, size);
            if (squaredBitmap != source)
            {
                source.Recycle();
            }

            var bitmap = Bitmap.CreateBitmap(size, size, source.GetConfig());

            Canvas canvas = new Canvas(bitmap);
            Paint paint = new Paint();
            BitmapShader shader = new BitmapShader(squaredBitmap,
                    Shader.TileMode.Clamp, Shader.TileMode.Clamp);
            paint.SetShader(shader);
            paint.AntiAlias = true;

            float r = size / 2f;
            canvas.DrawCircle(r, r, r, paint);

            squaredBitmap.Recycle();
            return bitmap;
        }

        public string Key => "CroppedCircular()";
    }
}
