/*
 * Fills a tutorial screen of preferences for the shared camera setup. OnCreatePreferences loads
 * the XML, colors the section headers and sets each item's summary from localized strings. Only
 * the select item gets its text from ProvideSummaryFormatted, which italicizes one word. The
 * IDetailsFragment members do no work and return fixed answers.
 */
using Android.OS;
using AndroidX.Preference;
using System;
using Renmevik.Application.EasyCapture.PrefDialog;
using Renmevik.Application.EasyCaptureBase.Resources;
using Android.Text;
using Android.Text.Style;
using Java.Lang;
using Android.Graphics;

namespace Renmevik.Application.EasyCapture
{
    class SharedCameraTutorialFragment : PreferenceFragmentCompat, Preference.ISummaryProvider, IDetailsFragment
    {
        public override void OnCreatePreferences(Bundle savedInstanceState, string rootKey)
        {
            SetPreferencesFromResource(Resource.Xml.shared_camera_tutorial, rootKey);

            // The title section uses the category color, while the two device sections use the
            // theme background, so only the title stands out.
            var settingsCategoryColor = UIHelper.GetColor(Context, Resource.Color.settingsCategory);
            var settingsBackgroundColor = UIHelper.GetThemeBackgroundColor(Context);

            // Shared
            FindStyledCategory("section_title").BackgroundColor = settingsCategoryColor;
            FindCategory("section_title").Summary = EasyCaptureStrings.IDS_SHAREDCAMERATUTO_TITLE;
            FindPreference("twodevices").Summary = EasyCaptureStrings.IDS_SHAREDCAMERATUTO_TWODEVICES;
            FindPreference("wlan").Summary = EasyCaptureStrings.IDS_SHAREDCAMERATUTO_WLAN;

            // Other device
            FindStyledCategory("section_otherdevice").BackgroundColor = settingsBackgroundColor;
            // Device section headings are shown in upper case; the title is left as given.
            FindCategory("section_otherdevice").Summary = EasyCaptureStrings.IDS_SHAREDCAMERATUTO_OTHERDEVICE.ToUpper();
            FindPreference("launch").Summary = EasyCaptureStrings.IDS_SHAREDCAMERATUTO_LAUNCH;
            // Setting the provider makes the preference ask this fragment for its summary instead
            // of using a fixed Summary.
            FindPreference("select").SummaryProvider = this;
            FindPreference("orientation").Summary = EasyCaptureStrings.IDS_SHAREDCAMERATUTO_ORIENTATION;
            FindPreference("streaming").Summary = EasyCaptureStrings.IDS_SHAREDCAMERATUTO_START;

            // This device
            FindStyledCategory("section_thisdevice").BackgroundColor = settingsBackgroundColor;
            FindCategory("section_thisdevice").Summary = EasyCaptureStrings.IDS_SHAREDCAMERATUTO_THISDEVICE.ToUpper();
            FindPreference("scan").Summary = EasyCaptureStrings.IDS_SHAREDCAMERATUTO_SCAN;
            FindPreference("add").Summary = EasyCaptureStrings.IDS_SHAREDCAMERATUTO_ADD;
        }

        StyledPreference FindStyledPreference(string id)
        {
            return (StyledPreference)FindPreference(id);
        }

        /// <summary>
        /// The direct casts require these keys to be declared in the XML with matching preference
        /// types.
        /// </summary>
        StyledPreferenceCategory FindStyledCategory(string id)
        {
            return (StyledPreferenceCategory)FindPreference(id);
        }

        PreferenceCategory FindCategory(string id)
        {
            return (PreferenceCategory)FindPreference(id);
        }

        /// <summary>
        /// Returns a summary only for the select key and null for any other key. The live streaming
        /// name is inserted into the select template and italicized where it first occurs; with a
        /// template of "Pick {0} here" and a search of "Live", start is 5 and end is 9.
        /// </summary>
        public ICharSequence ProvideSummaryFormatted(Preference p0)
        {
            if (p0.Key == "select")
            {
                string template = EasyCaptureStrings.IDS_SHAREDCAMERATUTO_SELECT;
                string search = EasyCaptureStrings.IDS_LIVESTREAMING;

                string fullText = string.Format(template, search);

                int start = fullText.IndexOf(search);
                int end = start + search.Length;

                SpannableString spannable = (SpannableString) SpannableString.ValueOf(fullText);
                int length = spannable.Length();

                spannable.SetSpan(new StyleSpan(TypefaceStyle.Italic), start, end, 0);

                // The span-carrying text is returned as an ICharSequence through
                // SubSequenceFormatted over its full length.
                return spannable.SubSequenceFormatted(0, length);
            }
            else
            {
                return null;
            }
        }

        public event CanSaveChangedHandler CanSaveChanged;

        public void Save()
        {
            // Nothing to do for the time being.
        }

        public void AddNewCameraAndSave()
        {
            // Nothing to do for the time being.
        }

        public bool CanSave()
        {
            // Since we are just a help dialog, we can always save
            return true;
        }

        public bool MustUpdateOnClose()
        {
            // Since we are just a help dialog, we don't need to update.
            return false;
        }

    }

}
