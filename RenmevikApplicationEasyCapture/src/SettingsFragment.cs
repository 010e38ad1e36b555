/*
 * Builds the app's settings screen from an XML preference resource and ties each entry to
 * application configuration, stored settings or an outgoing intent. OnCreate looks up every
 * preference by key, gives it localized text, sets its visibility from configuration flags, loads
 * checkbox and list values from the application's SettingsManager, and subscribes the click and
 * change handlers. Those handlers either write the new value back into SettingsManager or start
 * something: a EULA dialog, another activity, a browser view, a share chooser, or a problem-report
 * email with log files attached. OnDestroy detaches the handlers it knows about and disposes the
 * cached preference references, so OnCreate must run before any handler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Net;
using AndroidX.Preference;
using Renmevik.Platform.Common.NetAndroid;
using Renmevik.ViewModel.Tagger;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Every lookup in OnCreate is guarded, so a key missing from the XML leaves its field null and
    /// its setup is skipped. The same fields tell OnDestroy what to release.
    /// </summary>
    public class SettingsFragment : PreferenceFragmentCompat
    {
        public SettingsFragment()
        {
        }

        /// <summary>
        /// The steps run from top to bottom: categories first, then their items. Each item's
        /// visibility is set on its own, alongside its category's.
        /// </summary>
        public override void OnCreate(Bundle savedInstanceState)
        {
            // The base call runs first because AddPreferencesFromResource needs the preference
            // manager that PreferenceFragmentCompat sets up in its own OnCreate.
            base.OnCreate(savedInstanceState);

            AddPreferencesFromResource(Resource.Xml.preference);

            // Direct casts are used rather than 'as', so a key whose XML element has a different
            // preference type throws InvalidCastException here instead of leaving the field null.
            m_applicationCategory = (PreferenceCategory)FindPreference("ec_sf_application_category");
            if (m_applicationCategory != null)
            {
                // The category title is a localized format filled with the app_name string
                // resource, so a rebranded app_name changes this heading too.
                m_applicationCategory.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_APP_FOR_ANDROIDFormat(Resources.GetString(Resource.String.app_name));
                m_applicationCategory.IconSpaceReserved = false;
            }

            m_versionPreference = this.FindPreference("ec_sf_version_preference");
            if (m_versionPreference != null)
            {
                m_versionPreference.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_VERSION;
                // Flags 0 asks PackageManager for plain package info, and only VersionName is
                // read. ReportProblem reads the same value for its mail subject.
                m_versionPreference.Summary = Activity.PackageManager.GetPackageInfo(Activity.PackageName, 0).VersionName;
                m_versionPreference.IconSpaceReserved = false;

            }

            m_disclaimerPreference = this.FindPreference("ec_sf_disclaimer_preference");
            if (m_disclaimerPreference != null)
            {
                m_disclaimerPreference.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_DISCLAIMER;
                // The summary shows the configured disclaimer text. The row appears only when
                // IsBranded and ShowDisclaimer are both true, so a branded build with
                // ShowDisclaimer false hides it.
                m_disclaimerPreference.Summary = ((RenmevikExpressApplication)this.Activity.Application).ApplicationConfiguration.Disclaimer;
                m_disclaimerPreference.Visible = ((RenmevikExpressApplication)this.Activity.Application).ApplicationConfiguration.IsBranded &&
                    ((RenmevikExpressApplication)this.Activity.Application).ApplicationConfiguration.ShowDisclaimer;
                m_disclaimerPreference.IconSpaceReserved = false;
            }

            m_eulaPreference = this.FindPreference("ec_sf_eula_preference");
            if (m_eulaPreference != null)
            {
                m_eulaPreference.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_EULA_TITLE;
                // Uses the same rule as the disclaimer, with ShowEula in place of ShowDisclaimer.
                // The click handler reads the EULA text again from configuration when the user
                // taps.
                m_eulaPreference.Visible = ((RenmevikExpressApplication)this.Activity.Application).ApplicationConfiguration.IsBranded &&
                    ((RenmevikExpressApplication)this.Activity.Application).ApplicationConfiguration.ShowEula;
                m_eulaPreference.PreferenceClick += EulaPreference_PreferenceClick;
                m_eulaPreference.IconSpaceReserved = false;
            }

            m_cameraSettingsCategory = (PreferenceCategory)FindPreference("ec_sf_camera_category");
            if (m_cameraSettingsCategory != null)
            {
                m_cameraSettingsCategory.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SETTINGS_CAMERA;
                m_cameraSettingsCategory.IconSpaceReserved = false;
            }

            m_cameraSettingsListPreference = (ListPreference)FindPreference("ec_sf_camera_preference");
            if (m_cameraSettingsListPreference != null)
            {
                m_cameraSettingsListPreference.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SETTINGS_CAMERA;
                // The camera list stays hidden whatever the configuration holds, yet it still gets
                // a change handler, which OnDestroy detaches.
                m_cameraSettingsListPreference.Summary = string.Empty;
                m_cameraSettingsListPreference.PreferenceChange += CameraSettingsListPreference_PreferenceChange;
                m_cameraSettingsListPreference.Visible = false;
                m_cameraSettingsListPreference.IconSpaceReserved = false;
            }

            m_ipCamerasPreference = this.FindPreference("ec_sf_ipcameras_preference");
            if (m_ipCamerasPreference != null)
            {
                m_ipCamerasPreference.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_IPC_X_TITLE;
                m_ipCamerasPreference.Summary = string.Empty;
                // A click opens LiveReplaySettingsActivity. No value is stored from this row.
                m_ipCamerasPreference.PreferenceClick += IpCamerasPreference_PreferenceClick;
                m_ipCamerasPreference.IconSpaceReserved = false;
            }

            m_networkSettingsCategory = (PreferenceCategory)FindPreference("ec_sf_network_category");
            if (m_networkSettingsCategory != null)
            {
                m_networkSettingsCategory.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SETTINGS_NETWORK;
                // The network category and the cellular checkbox below both follow CloudEnabled,
                // so the option is hidden with its heading when cloud use is off.
                m_networkSettingsCategory.Visible = ((RenmevikExpressApplication)this.Activity.Application).ApplicationConfiguration.CloudEnabled;
                m_networkSettingsCategory.IconSpaceReserved = false;
            }

            m_useCellularDataCheckBoxPreference = (CheckBoxPreference)FindPreference("ec_sf_network_preference");
            if (m_useCellularDataCheckBoxPreference != null)
            {
                m_useCellularDataCheckBoxPreference.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SETTINGS_USECELLULAR;
                // The description string is a format whose placeholder takes the app_name
                // resource.
                m_useCellularDataCheckBoxPreference.Summary = string.Format(Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SETTINGS_USECELLULAR_DESC,
                    Resources.GetString(Resource.String.app_name));

                // The checkbox starts from the stored setting, not from any value the preference
                // framework may have saved. The click handler copies changes back the other way.
                bool useCellualarData = ((RenmevikExpressApplication)this.Activity.Application).SettingsManager.EasyCaptureSettings.UseCellularData;
                m_useCellularDataCheckBoxPreference.Checked = useCellualarData;
                m_useCellularDataCheckBoxPreference.PreferenceClick += UseCellularDataCheckBoxPreference_PreferenceClick;
                m_useCellularDataCheckBoxPreference.Visible = ((RenmevikExpressApplication)this.Activity.Application).ApplicationConfiguration.CloudEnabled;
                m_useCellularDataCheckBoxPreference.IconSpaceReserved = false;
            }

            m_drawingSettingsCategory = (PreferenceCategory)FindPreference("ec_sf_drawingtools_category");
            if (m_drawingSettingsCategory != null)
            {
                m_drawingSettingsCategory.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_DRAWINGTOOLS_SETTINGS;
                m_drawingSettingsCategory.IconSpaceReserved = false;
            }

            m_measurementUnitListBoxPreference = (ListPreference)FindPreference("ec_sf_measurementunit_preference");
            if (m_measurementUnitListBoxPreference != null)
            {
                m_measurementUnitListBoxPreference.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_MEASUREUNIT_SETTINGS;
                // The list's entries must be filled before Value is set. The value stored here is
                // an enum name such as "Meter", and it only matches a row if that name is among
                // the entry values FillMeasurementList produces.
                FillMeasurementList();

                // The stored unit is turned into its enum name. Units that FillMeasurementList
                // skips, such as Count or Unknown, produce a value with no matching entry.
                Model.Data.LengthUnit length = (((RenmevikExpressApplication)this.Activity.Application).SettingsManager.DrawingSettings as IDrawingSettings).LengthMeasureUnit;
                m_measurementUnitListBoxPreference.Value = length.ToString();
                m_measurementUnitListBoxPreference.PreferenceChange += OnMeasurementUnitListBoxPreference_PreferenceChange;
                m_measurementUnitListBoxPreference.IconSpaceReserved = false;
            }

            m_shareSettingsCategory = (PreferenceCategory)FindPreference("ec_sf_spread_the_world_category");
            if (m_shareSettingsCategory != null)
            {
                m_shareSettingsCategory.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SETTINGS_SHARE;
                // The share category, the tell-friends row and the rate row all follow
                // AllowShareTheApp, so turning that flag off hides the whole group.
                m_shareSettingsCategory.Visible = ((RenmevikExpressApplication)this.Activity.Application).ApplicationConfiguration.AllowShareTheApp;
                m_shareSettingsCategory.IconSpaceReserved = false;
            }

            m_tellFriendsPreference = this.FindPreference("ec_sf_tell_friends_preference");
            if (m_tellFriendsPreference != null)
            {
                m_tellFriendsPreference.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_TELLFRIENDS;
                m_tellFriendsPreference.PreferenceClick += TellFriendsPreference_PreferenceClick;
                m_tellFriendsPreference.Visible = ((RenmevikExpressApplication)this.Activity.Application).ApplicationConfiguration.AllowShareTheApp;
                m_tellFriendsPreference.IconSpaceReserved = false;
            }

            m_rateTheAppPreference = this.FindPreference("ec_sf_rate_the_app_preference");
            if (m_rateTheAppPreference != null)
            {
                // The title is a localized format filled with the app name. Clicking it opens the
                // configured Android link, or the fixed default when that link is empty.
                m_rateTheAppPreference.Title = string.Format(Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_RATE_ON_ITUNES, Resources.GetString(Resource.String.app_name));
                m_rateTheAppPreference.PreferenceClick += RateTheAppPreference_PreferenceClick;
                m_rateTheAppPreference.Visible = ((RenmevikExpressApplication)this.Activity.Application).ApplicationConfiguration.AllowShareTheApp;
                m_rateTheAppPreference.IconSpaceReserved = false;

            }

            m_helpSettingsCategory = (PreferenceCategory)FindPreference("ec_sf_help_category");
            if (m_helpSettingsCategory != null)
            {
                m_helpSettingsCategory.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SETTINGS_HELP;
                m_helpSettingsCategory.IconSpaceReserved = false;
            }

            m_showHelpCheckBoxPreference = (CheckBoxPreference)FindPreference("ec_sf_show_help_preference");
            if (m_showHelpCheckBoxPreference != null)
            {
                m_showHelpCheckBoxPreference.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SHOWHELP_OPTION;
                // Like the cellular option, the checkbox starts from the stored ShowHelp setting,
                // and its click handler writes the new state back.
                bool showHelp = ((RenmevikExpressApplication)this.Activity.Application).SettingsManager.EasyCaptureSettings.ShowHelp;
                m_showHelpCheckBoxPreference.Checked = showHelp;
                m_showHelpCheckBoxPreference.PreferenceClick += ShowHelpCheckBoxPreference_PreferenceClick;
                m_showHelpCheckBoxPreference.IconSpaceReserved = false;
            }

            m_feedbackPreference = this.FindPreference("ec_sf_support_feedback_preference");
            if (m_feedbackPreference != null)
            {
                m_feedbackPreference.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SEND_FEEDBACK;
                m_feedbackPreference.PreferenceClick += FeedbackPreference_PreferenceClick;
                // Feedback and blog rows show only when IsBranded is false, the opposite of the
                // disclaimer and EULA rows. The two pairs are therefore never visible at the same
                // time.
                m_feedbackPreference.Visible = !((RenmevikExpressApplication)this.Activity.Application).ApplicationConfiguration.IsBranded;
                m_feedbackPreference.IconSpaceReserved = false;
            }

            m_blogPreference = this.FindPreference("ec_sf_blog_preference");
            if (m_blogPreference != null)
            {
                m_blogPreference.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_RENMEVIK_BLOG;
                m_blogPreference.PreferenceClick += BlogPreference_PreferenceClick;
                m_blogPreference.Visible = !((RenmevikExpressApplication)this.Activity.Application).ApplicationConfiguration.IsBranded;
                m_blogPreference.IconSpaceReserved = false;
            }

            m_reportProblemPreference = this.FindPreference("ec_sf_report_preference");
            if (m_reportProblemPreference != null)
            {
                m_reportProblemPreference.Title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SETTINGS_REPORTPROBLEM;
                m_reportProblemPreference.PreferenceClick += ReportProblemPreference_PreferenceClick;
                // This row has no visibility rule, so it shows whenever its key exists in the XML.
                m_reportProblemPreference.IconSpaceReserved = false;
            }
        }

        #region Override Methods
        /// <summary>
        /// The preference tree is loaded in OnCreate through AddPreferencesFromResource instead, so
        /// this required override has nothing to add.
        /// </summary>
        public override void OnCreatePreferences(Bundle p0, string p1)
        {
            /* no-op */
        }
        /// <summary>
        /// Each block that has a handler detaches it before disposing the managed wrapper, then
        /// clears the field. The null checks at the top of the cellular and help click handlers
        /// then skip their work if either is called after teardown.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            if (m_applicationCategory != null)
            {
                m_applicationCategory.Dispose();
                m_applicationCategory = null;
            }

            if (m_versionPreference != null)
            {
                m_versionPreference.Dispose();
                m_versionPreference = null;
            }

            if (m_disclaimerPreference != null)
            {
                m_disclaimerPreference.Dispose();
                m_disclaimerPreference = null;
            }

            if (m_eulaPreference != null)
            {
                m_eulaPreference.PreferenceClick -= EulaPreference_PreferenceClick;
                m_eulaPreference.Dispose();
                m_eulaPreference = null;
            }

            if (m_cameraSettingsCategory != null)
            {
                m_cameraSettingsCategory.Dispose();
                m_cameraSettingsCategory = null;
            }

            if (m_cameraSettingsListPreference != null)
            {
                m_cameraSettingsListPreference.PreferenceChange -= CameraSettingsListPreference_PreferenceChange;
                m_cameraSettingsListPreference.Dispose();
                m_cameraSettingsListPreference = null;
            }

            if (m_ipCamerasPreference != null)
            {
                m_ipCamerasPreference.PreferenceClick -= IpCamerasPreference_PreferenceClick;
                m_ipCamerasPreference.Dispose();
                m_ipCamerasPreference = null;
            }

            if (m_networkSettingsCategory != null)
            {
                m_networkSettingsCategory.Dispose();
                m_networkSettingsCategory = null;
            }

            if (m_useCellularDataCheckBoxPreference != null)
            {
                m_useCellularDataCheckBoxPreference.PreferenceClick -= UseCellularDataCheckBoxPreference_PreferenceClick;
                m_useCellularDataCheckBoxPreference.Dispose();
                m_useCellularDataCheckBoxPreference = null;
            }

            if (m_shareSettingsCategory != null)
            {
                m_shareSettingsCategory.Dispose();
                m_shareSettingsCategory = null;
            }

            if (m_rateTheAppPreference != null)
            {
                m_rateTheAppPreference.PreferenceClick -= RateTheAppPreference_PreferenceClick;
                m_rateTheAppPreference.Dispose();
                m_rateTheAppPreference = null;
            }

            if (m_tellFriendsPreference != null)
            {
                m_tellFriendsPreference.PreferenceClick -= TellFriendsPreference_PreferenceClick;
                m_tellFriendsPreference.Dispose();
                m_tellFriendsPreference = null;
            }

            if (m_helpSettingsCategory != null)
            {
                m_helpSettingsCategory.Dispose();
                m_helpSettingsCategory = null;
            }

            if (m_showHelpCheckBoxPreference != null)
            {
                m_showHelpCheckBoxPreference.PreferenceClick -= ShowHelpCheckBoxPreference_PreferenceClick;
                m_showHelpCheckBoxPreference.Dispose();
                m_showHelpCheckBoxPreference = null;
            }

            if (m_feedbackPreference != null)
            {
                m_feedbackPreference.PreferenceClick -= FeedbackPreference_PreferenceClick;
                m_feedbackPreference.Dispose();
                m_feedbackPreference = null;
            }

            if (m_blogPreference != null)
            {
                m_blogPreference.PreferenceClick -= BlogPreference_PreferenceClick;
                m_blogPreference.Dispose();
                m_blogPreference = null;
            }

            if (m_reportProblemPreference != null)
            {
                m_reportProblemPreference.PreferenceClick -= ReportProblemPreference_PreferenceClick;
                m_reportProblemPreference.Dispose();
                m_reportProblemPreference = null;
            }
        }

        #endregion

        #region Implementation

        #region method

        /// <summary>
        /// Builds the unit picker's two parallel arrays from the LengthUnit enum. Entries hold the
        /// short label the user sees, and entry values hold the enum name that the change handler
        /// parses back.
        /// </summary>
        private void FillMeasurementList()
        {
            List<string> drawingLengthUnits = new List<string>();
            List<string> drawingLengthValues = new List<string>();
            int currentUnit = 0;
            // Enum.GetValues returns members in order of their numeric values, so the list shows
            // units in the enum's declared numeric order rather than grouped by measuring system.
            foreach (Model.Data.LengthUnit lengthUnit in Enum.GetValues(typeof(Model.Data.LengthUnit)))
            {
                string lengthUnitString = null;
                switch (lengthUnit)
                {
                    case Model.Data.LengthUnit.Meter:
                        lengthUnitString = "[m]";
                        break;
                    case Model.Data.LengthUnit.Decimeter:
                        lengthUnitString = "[dm]";
                        break;
                    case Model.Data.LengthUnit.Centimeter:
                        lengthUnitString = "[cm]";
                        break;
                    case Model.Data.LengthUnit.Millimeter:
                        lengthUnitString = "[mm]";
                        break;
                    case Model.Data.LengthUnit.Inch:
                        lengthUnitString = "[in]";
                        break;
                    case Model.Data.LengthUnit.Yard:
                        lengthUnitString = "[yd]";
                        break;
                    case Model.Data.LengthUnit.Foot:
                        lengthUnitString = "[ft]";
                        break;
                    // These two members get no label, so the check below keeps them out of both
                    // arrays.
                    case Model.Data.LengthUnit.Count:
                    case Model.Data.LengthUnit.Unknown:
                        break; //no value for these ones
                }

                // Both lists grow together, so index i of the labels always pairs with index i of
                // the names. For Centimeter, the label "[cm]" and the value "Centimeter" land at
                // the same position.
                if (!string.IsNullOrEmpty(lengthUnitString))
                {
                    drawingLengthUnits.Add(lengthUnitString);
                    drawingLengthValues.Add(lengthUnit.ToString());
                    currentUnit++;
                }
            }

            // ListPreference matches the selected label to its value by index, which is why both
            // arrays must have the same length and order.
            m_measurementUnitListBoxPreference.SetEntries(drawingLengthUnits.ToArray());
            m_measurementUnitListBoxPreference.SetEntryValues(drawingLengthValues.ToArray());
        }

        #endregion

        #region EventGandlers

        /// <summary>
        /// Builds and shows a cancelable dialog whose only button is OK. That button has a null
        /// listener, so pressing it only dismisses the dialog.
        /// </summary>
        void EulaPreference_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            using (AndroidX.AppCompat.App.AlertDialog.Builder builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.DialogOS18CompatibleTheme))
            {
                builder.SetTitle(Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_EULA_TITLE);
                // The configured EULA stores line breaks as the two characters backslash and n, so
                // they are swapped for real newlines. For example, "Terms\nUse" becomes two lines.
                builder.SetMessage(((RenmevikExpressApplication)Activity.Application).ApplicationConfiguration.Eula.Replace("\\n", System.Environment.NewLine));
                builder.SetCancelable(true);
                builder.SetNegativeButton(Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_OK, (IDialogInterfaceOnClickListener)null);

                // The dialog is created and shown inside the using block. Disposing the builder
                // afterwards releases only the builder's wrapper, not the dialog already on
                // screen.
                builder.Create().Show();
            }
        }

        /// <summary>
        /// Shows a short toast and stores nothing. The list this handler serves is kept hidden in
        /// OnCreate.
        /// </summary>
        void CameraSettingsListPreference_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            Toast toast = Toast.MakeText(Activity, "Not yet implemented", ToastLength.Short);
            toast.Show();

        }

        void IpCamerasPreference_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            Intent intent = new Intent(Activity, typeof(LiveReplaySettingsActivity));
            StartActivity(intent);
        }

        /// <summary>
        /// Copies the checkbox's Checked state into the stored setting. AndroidX toggles a checkbox
        /// before it raises the click event, so Checked already holds the new state here.
        /// </summary>
        void UseCellularDataCheckBoxPreference_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            if (m_useCellularDataCheckBoxPreference != null)
            {
                ((RenmevikExpressApplication)this.Activity.Application).SettingsManager.EasyCaptureSettings.UseCellularData = m_useCellularDataCheckBoxPreference.Checked;
            }
        }

        /// <summary>
        /// Because the entry values are enum names, Enum.Parse maps the selection back exactly.
        /// Choosing "[ft]" gives NewValue "Foot", which becomes LengthUnit.Foot.
        /// </summary>
        void OnMeasurementUnitListBoxPreference_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            if (m_measurementUnitListBoxPreference != null)
            {
                Model.Data.LengthUnit newLength = (Model.Data.LengthUnit)Enum.Parse(typeof(Model.Data.LengthUnit), e.NewValue.ToString());
                (((RenmevikExpressApplication)Activity.Application).SettingsManager.DrawingSettings as IDrawingSettings).LengthMeasureUnit = newLength;
            }
        }

        /// <summary>
        /// Builds a share message with the app's store links and lets the user pick the sending app
        /// from a chooser. The subject is a localized format filled with the app name.
        /// </summary>
        private void TellFriendsPreference_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            string appName = Resources.GetString(Resource.String.app_name);

            string subject = string.Format(Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_TELLFRIENDS_MAIL_SUB, appName);

            string iOSlink = ((RenmevikExpressApplication)Activity.Application).ApplicationConfiguration.ShareTheAppLinkiOS;
            // Each link falls back to a fixed default when configuration leaves it null or empty.
            if (string.IsNullOrEmpty(iOSlink))
            {
                iOSlink = "http://www.vendor.example/Express/AppStore";
            }

            string androidLink = ((RenmevikExpressApplication)Activity.Application).ApplicationConfiguration.ShareTheAppLinkAndroid;
            if (string.IsNullOrEmpty(androidLink))
            {
                androidLink = "http://www.vendor.example/Express/GooglePlay";
            }

            string title = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_TELLFRIENDS_TITLE;
            string text1 = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_TELLFRIENDS_SENTENCE1;
            string text2 = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_TELLFRIENDS_SENTENCE2Format(appName, iOSlink);
            string text3 = Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_TELLFRIENDS_SENTENCE3Format(appName, androidLink);

            // The builder starts with the title and no line break, so the first AppendLine ends
            // the title line. The result is title, sentence 1, blank line, sentence 2, blank line,
            // sentence 3.
            StringBuilder bodyText = new StringBuilder(title);
            bodyText.AppendLine();
            bodyText.AppendLine(text1);
            bodyText.AppendLine();
            bodyText.AppendLine(text2);
            bodyText.AppendLine();
            bodyText.AppendLine(text3);


            Intent sendIntent = new Intent(Intent.ActionSend);
            sendIntent.AddFlags(ActivityFlags.NewDocument);
            sendIntent.SetType("text/*");
            sendIntent.PutExtra(Intent.ExtraText, bodyText.ToString());
            sendIntent.PutExtra(Intent.ExtraSubject, subject);

            // The chooser always asks the user to pick a target, titled with the tell-friends
            // string, instead of using a default handler.
            StartActivity(Intent.CreateChooser(sendIntent, Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_TELLFRIENDS));
        }

        /// <summary>
        /// Opens the configured Android link. As in the share text, a fixed default link is used
        /// when it is empty.
        /// </summary>
        void RateTheAppPreference_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            string androidLink = ((RenmevikExpressApplication)Activity.Application).ApplicationConfiguration.ShareTheAppLinkAndroid;
            if (string.IsNullOrEmpty(androidLink))
            {
                androidLink = "http://www.vendor.example/Express/GooglePlay";
            }
            Intent shareACaptureIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(androidLink));
            StartActivity(shareACaptureIntent);
        }

        void ReportProblemPreference_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            if (WriteExternalStoragePermissionIsGranted())
            {
                ReportProblem();
            }
        }

        private bool WriteExternalStoragePermissionIsGranted()
        {
            return true;
        }

        /// <summary>
        /// Sends a problem report through ActionSendMultiple. It prefills the recipient, subject
        /// and a text template, then attaches copies of the log files that sit beside the active
        /// logger file.
        /// </summary>
        private void ReportProblem()
        {
            string appName = Resources.GetString(Resource.String.app_name);
            string versionName = Activity.PackageManager.GetPackageInfo(Activity.PackageName, 0).VersionName;

            Intent reportProblemIntent = new Intent(Intent.ActionSendMultiple);
            // SetFlags replaces any earlier flags. Read permission is granted so the receiving app
            // can open the FileProvider URIs added below.
            reportProblemIntent.SetFlags(ActivityFlags.GrantReadUriPermission);
            reportProblemIntent.SetType("text/plain");
            reportProblemIntent.PutExtra(Intent.ExtraEmail, new String[] { "supportmobile@vendor.example" });
            // The subject combines the app name and version name. For example, app "X" at version
            // "2.1" gives "X 2.1 Error".
            reportProblemIntent.PutExtra(Intent.ExtraSubject, appName + " " + versionName + " Error");

            string message = string.Format("App : {0} \n", appName);
            message += string.Format("App version : {0} \n", versionName);

            // The null-conditional chain turns any missing link, from the controller down to the
            // login model, into a null email. The next line replaces null or empty with "n/a".
            string email = ((RenmevikExpressApplication)Activity.Application)?.ApplicationController?.ApplicationViewModel?.LoginViewModel?.Email;
            email = string.IsNullOrEmpty(email) ? "n/a" : email;
            message += string.Format("User account : {0} \n\n", email);

            message += "Please describe your problem: \n\n\n";
            reportProblemIntent.PutExtra(Intent.ExtraText, message);

            // Log copies go into a "RenmevikLog" folder inside the app-specific external files
            // directory. The folder is created if it is missing.
            Java.IO.File tmp = Context.ApplicationContext.GetExternalFilesDir(null);
            string logfileDirectory = Path.Combine(tmp.AbsolutePath, "RenmevikLog");
            if (!Directory.Exists(logfileDirectory))
            {
                Directory.CreateDirectory(logfileDirectory);
            }

            // Add log files
            List<IParcelable> attachements = new List<IParcelable>();
            PresenterUIHandler presenterUIHandler = ((RenmevikExpressApplication)Activity.Application).ApplicationController.GlobalSystemUIHandler as PresenterUIHandler;
            // Attachments are gathered only when the global UI handler is a PresenterUIHandler
            // with a logger path. Otherwise the list stays empty and the mail is sent without
            // files.
            if (presenterUIHandler != null && !string.IsNullOrEmpty(presenterUIHandler.FileLoggerPath))
            {
                FileInfo loggerFileInfo = new FileInfo(presenterUIHandler.FileLoggerPath);
                string loggerDirectory = loggerFileInfo.DirectoryName;
                // Every file in the logger file's directory is taken, not just the current logger
                // file.
                string[] loggerFiles = Directory.GetFiles(loggerDirectory);
                foreach (string _loggerFile in loggerFiles)
                {
                    FileInfo loggerFile = new FileInfo(_loggerFile);
                    if (loggerFile.Exists)
                    {
                        string dest = Path.Combine(logfileDirectory, loggerFile.Name);
                        // The copy overwrites any file of the same name from an earlier report, so
                        // each report carries the latest contents.
                        File.Copy(_loggerFile, dest, true);

                        // The copy, not the original log, is shared through a content URI. The
                        // FileProvider authority comes from the packageAuthority string resource,
                        // which must match the provider declared for the app.
                        Android.Net.Uri fileUrl = AndroidX.Core.Content.FileProvider.GetUriForFile(Context, Resources.GetString(Resource.String.packageAuthority), new Java.IO.File(dest));
                        attachements.Add(fileUrl);
                    }
                }
            }

            // The URIs are handed over as a parcelable list under ExtraStream. An empty list means
            // a mail with no attachments.
            reportProblemIntent.PutParcelableArrayListExtra(Intent.ExtraStream, attachements.ToArray());

            StartActivity(Intent.CreateChooser(reportProblemIntent, Renmevik.Application.EasyCaptureBase.Resources.EasyCaptureStrings.IDS_SETTINGS_REPORTPROBLEM));    
        }

        /// <summary>
        /// Opens a fixed web address in whatever app handles ActionView for it.
        /// </summary>
        void BlogPreference_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://www.vendor.example/Express/Blog"));
            StartActivity(intent);
        }

        /// <summary>
        /// Like the blog handler, this opens a fixed web address. The row is visible only in
        /// unbranded builds.
        /// </summary>
        void FeedbackPreference_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://www.vendor.example/Express/Feedback"));
            StartActivity(intent);
        }

        /// <summary>
        /// Mirrors the cellular handler: it stores the checkbox's already toggled Checked state as
        /// the ShowHelp setting.
        /// </summary>
        void ShowHelpCheckBoxPreference_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            if (m_showHelpCheckBoxPreference != null)
            {
                ((RenmevikExpressApplication)this.Activity.Application).SettingsManager.EasyCaptureSettings.ShowHelp = m_showHelpCheckBoxPreference.Checked;
            }
        }

        #endregion

        #endregion

        #region Private members
        /// <summary>
        /// Preferences cached by OnCreate, grouped by the category they sit under. Each stays null
        /// when its key is absent from the XML.
        /// </summary>
        PreferenceCategory m_applicationCategory;
        Preference m_versionPreference;
        Preference m_disclaimerPreference;
        Preference m_eulaPreference;

        PreferenceCategory m_cameraSettingsCategory;
        ListPreference m_cameraSettingsListPreference;
        Preference m_ipCamerasPreference;

        PreferenceCategory m_networkSettingsCategory;
        CheckBoxPreference m_useCellularDataCheckBoxPreference;

        PreferenceCategory m_drawingSettingsCategory;
        ListPreference m_measurementUnitListBoxPreference;

        PreferenceCategory m_shareSettingsCategory;
        Preference m_rateTheAppPreference;
        Preference m_tellFriendsPreference;

        PreferenceCategory m_helpSettingsCategory;
        CheckBoxPreference m_showHelpCheckBoxPreference;
        Preference m_feedbackPreference;
        Preference m_blogPreference;
        Preference m_reportProblemPreference;

        private const int WRITE_EXTERNAL_STORAGE_REQUEST_PERMISSION = 302;
        #endregion
    }
}
