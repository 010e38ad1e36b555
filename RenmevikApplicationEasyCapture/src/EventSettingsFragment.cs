/*
 * Shows an editable settings screen for one event button, covering its label, colour, preroll and
 * duration. OnCreatePreferences inflates the preference XML, looks each preference up by key and
 * styles it. OnResume attaches change handlers and copies the button's values into the
 * preferences. OnPause calls Save and then detaches the handlers. As the user edits, the change
 * handlers write straight into the button, turning typed seconds into a TimeSpan. EventButton must
 * be set before OnResume, because ViewModelToView and UpdateColor read it without a null check.
 */
using Android.App;
using Android.OS;
using Android.Text;
using Android.Widget;
using AndroidX.Preference;
using AndroidX.Fragment.App;
using Renmevik.Application.EasyCapture.PrefDialog;
using Renmevik.Common;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Tagger;
using Renmevik.ViewModel.Presenter;
using Renmevik.Application.EasyCaptureBase.Resources;
using System;
using Renmevik.Control.Presenter;
using Renmevik.Model.Presenter;
using Android.Content;
using Android.Graphics;

namespace Renmevik.Application.EasyCapture
{
    [Application.Attributes.Preserve(AllMembers = true)]
    internal class EventSettingsFragment : PreferenceFragmentCompat
    {
        /// <summary>
        /// The button being edited, supplied through the write-only EventButton property; the
        /// change handlers write into it as the user edits.
        /// </summary>
        private EventButton m_eventButton;

        private StyledPreferenceCategory m_section1;
        private StyledPreferenceCategory m_section2;
        private StyledPreferenceCategory m_section3;

        private StyledEditTextPreference m_labelPreference;
        private ColorPreference m_colorPreference;
        private StyledEditTextPreference m_prerollPreference;
        private StyledEditTextPreference m_durationPreference;

        public EventSettingsFragment()
        {
        }

        public EventButton EventButton
        {
            set
            {
                m_eventButton = value;
            }
        }

        public override void OnCreatePreferences(Bundle savedInstanceState, string rootKey)
        {
            // Every key looked up below must exist in this XML with the cast type; a missing key
            // makes the following member access throw, and a wrong type makes the cast throw.
            this.SetPreferencesFromResource(Resource.Xml.event_settings_preferences, rootKey);

            // Category rows get a fixed colour resource, while item rows take the theme background
            // so they match the rest of the screen.
            Android.Graphics.Color prefCategoryBackground = UIHelper.GetColor(this.Context, Resource.Color.preferences_category_background_color);
            Android.Graphics.Color prefBackground = UIHelper.GetThemeBackgroundColor(this.Context);

            m_section1 = (StyledPreferenceCategory)this.FindPreference("section1");
            m_section1.BackgroundColor = prefCategoryBackground;
            m_section2 = (StyledPreferenceCategory)this.FindPreference("section2");
            m_section2.BackgroundColor = prefCategoryBackground;
            m_section3 = (StyledPreferenceCategory)this.FindPreference("section3");
            m_section3.BackgroundColor = prefCategoryBackground;

            m_labelPreference = (StyledEditTextPreference)this.FindPreference("edittext_label");
            m_labelPreference.Title = EasyCaptureStrings.IDS_EVENTSETTINGS_LABEL;
            m_labelPreference.DialogTitle = EasyCaptureStrings.IDS_EVENTSETTINGS_LABEL;
            m_labelPreference.BackgroundColor = prefBackground;

            m_colorPreference = (ColorPreference)this.FindPreference("color");
            m_colorPreference.Title = EasyCaptureStrings.IDS_EVENTSETTINGS_COLOR;
            m_colorPreference.BackgroundColor = prefBackground;

            m_prerollPreference = (StyledEditTextPreference)this.FindPreference("edittext_preroll");
            m_prerollPreference.Title = EasyCaptureStrings.IDS_EVENTSETTINGS_PREROLL;
            m_prerollPreference.DialogTitle = EasyCaptureStrings.IDS_EVENTSETTINGS_PREROLL;
            m_prerollPreference.BackgroundColor = prefBackground;

            m_durationPreference = (StyledEditTextPreference)this.FindPreference("edittext_duration");
            m_durationPreference.Title = EasyCaptureStrings.IDS_EVENTSETTINGS_DURATION;
            m_durationPreference.DialogTitle = EasyCaptureStrings.IDS_EVENTSETTINGS_DURATION;
            m_durationPreference.BackgroundColor = prefBackground;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Attaching here and detaching in OnPause keeps each handler subscribed once per
            // visible period, so repeated pause/resume cycles do not stack duplicate handlers.
            m_labelPreference.BindEditText += LabelPreference_BindEditText;
            m_labelPreference.PreferenceChange += LabelPreference_PreferenceChange;
            m_prerollPreference.BindEditText += PrerollPreference_BindEditText;
            m_prerollPreference.PreferenceChange += PrerollPreference_PreferenceChange;
            m_durationPreference.BindEditText += DurationPreference_BindEditText;
            m_durationPreference.PreferenceChange += DurationPreference_PreferenceChange;
            m_colorPreference.PreferenceClick += ColorPreference_PreferenceClick;

            // Re-reads the button on every resume, so the preferences show its current values each
            // time the screen returns.
            ViewModelToView();
        }

        public override void OnPause()
        {
            // Save runs while the handlers and preferences are still attached, before anything is
            // torn down.
            Save();

            m_labelPreference.BindEditText -= LabelPreference_BindEditText;
            m_labelPreference.PreferenceChange -= LabelPreference_PreferenceChange;
            m_prerollPreference.BindEditText -= PrerollPreference_BindEditText;
            m_prerollPreference.PreferenceChange -= PrerollPreference_PreferenceChange;
            m_durationPreference.BindEditText -= DurationPreference_BindEditText;
            m_durationPreference.PreferenceChange -= DurationPreference_PreferenceChange;
            m_colorPreference.PreferenceClick -= ColorPreference_PreferenceClick;

            base.OnPause();
        }

        public void Save()
        {
            ViewToViewModel();
        }

        /// <summary>
        /// Always true; nothing on this screen can make the settings unsavable.
        /// </summary>
        public bool CanSave()
        {
            return true;
        }

        /// <summary>
        /// Returns early when OnCreatePreferences has not run yet, so callers may invoke it at any
        /// time; the button itself must still be set.
        /// </summary>
        public void UpdateColor()
        {
            if (m_colorPreference == null)
            {
                return;
            }

            Style style = Style.DefaultStyle;

            ColorTag colorTag = m_eventButton.Color;
            // default color for undefined tag
            Android.Graphics.Color currentColor = UIHelper.GetColor(this.Context, Resource.Color.undefined_color);
            // An Undefined tag keeps the undefined_color resource; otherwise the style's RGB
            // components are rebuilt as a fully opaque Android colour.
            if (colorTag != ColorTag.Undefined)
            {
                Renmevik.Control.Presenter.Color styleColor = style.GetStyleStandardColor(colorTag);
                currentColor = Android.Graphics.Color.Rgb(styleColor.Red, styleColor.Green, styleColor.Blue);
            }

            m_colorPreference.Color = currentColor;

            int prefHeight = UIHelper.GetPreferredPreferenceItemHeight(this.Context);
            // The swatch is half the preferred row height, and the cast truncates: a 97 px row
            // gives 48.5, which becomes 48 px.
            m_colorPreference.ColorViewSize = (int)(prefHeight * 0.5);
        }

        private void ViewModelToView()
        {
            // Text holds the raw label, which may be null or empty, while the summary shows a
            // placeholder in that case.
            m_labelPreference.Text = m_eventButton.Label;
            m_labelPreference.Summary = GetValueOrEmpty(m_eventButton.Label);

            FillPrefFromTimeSpan(m_prerollPreference, m_eventButton.Preroll);
            FillPrefFromTimeSpan(m_durationPreference, m_eventButton.Duration);

            UpdateColor();
        }

        private void ViewToViewModel()
        {
            // Only the label is copied back here; preroll and duration reach the button through
            // their change handlers.
            m_eventButton.Label = m_labelPreference.Text;
            m_eventButton.Preroll = m_eventButton.Preroll;
            m_eventButton.Duration = m_eventButton.Duration;
        }

        private void FillPrefFromTimeSpan(EditTextPreference pref, TimeSpan ts)
        {
            // Flooring keeps the editor to whole seconds, so 90.7 s becomes "90", while the
            // summary below formats the unrounded TimeSpan.
            double totalSeconds = System.Math.Floor(ts.TotalSeconds);
            string srtTime = string.Format("{0:F0}", totalSeconds);
            pref.Text = srtTime;
            pref.Summary = DataFormatter.FormatDurationNatural(ts);
        }

        private string GetValueOrEmpty(string s)
        {
            // Null and empty both map to the localized empty text wrapped in parentheses.
            if (string.IsNullOrEmpty(s))
            {
                return string.Format("({0})", EasyCaptureStrings.IDS_EMPTY);
            }
            else
            {
                return s;
            }
        }

        private void CloseSelf()
        {
            this.Activity.OnBackPressed();
        }

        private void LabelPreference_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            m_labelPreference.Summary = GetValueOrEmpty(e.NewValue.ToString());
            m_eventButton.Label = e.NewValue.ToString();
            // Handled = true lets the preference accept and store the new value after this handler
            // returns.
            e.Handled = true;
        }

        private void LabelPreference_BindEditText(object sender, EditTextPreference.BindEditTextEventArgs e)
        {
            // P0 is the dialog's EditText; single-line mode stops the label from taking line
            // breaks.
            if (e.P0 != null)
            {
                e.P0.SetSingleLine(true);
            }
        }

        private void PrerollPreference_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {    
            double d = 0;            
            // Text that does not parse leaves the summary and the button unchanged, yet Handled is
            // still set, so the preference keeps the typed text. For "15", the value becomes 15
            // seconds. A value beyond TimeSpan's range makes FromSeconds throw.
            if(double.TryParse(e.NewValue.ToString(), out d))
            {
                TimeSpan ts = TimeSpan.FromSeconds(d);
                m_prerollPreference.Summary = DataFormatter.FormatDurationNatural(ts);
                m_eventButton.Preroll = ts;
            }
            e.Handled = true;
        }

        private void PrerollPreference_BindEditText(object sender, EditTextPreference.BindEditTextEventArgs e)
        {
            if (e.P0 != null)
            {
                // ClassNumber without signed or decimal flags gives a digits-only keyboard, so
                // negative or fractional seconds cannot normally be typed.
                e.P0.InputType = InputTypes.ClassNumber;
                e.P0.SetSingleLine(true);
            }
        }

        private void DurationPreference_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {   
            double d = 0;
            // Parsed like preroll: "30" becomes a 30-second duration, and text that does not parse
            // changes nothing on the button.
            if (double.TryParse(e.NewValue.ToString(), out d))
            {
                TimeSpan ts = TimeSpan.FromSeconds(d);
                m_durationPreference.Summary = DataFormatter.FormatDurationNatural(ts);
                m_eventButton.Duration = ts;
            }
            e.Handled = true;
        }

        private void DurationPreference_BindEditText(object sender, EditTextPreference.BindEditTextEventArgs e)
        {
            if (e.P0 != null)
            {
                e.P0.InputType = InputTypes.ClassNumber;
                e.P0.SetSingleLine(true);
            }
        }

        private void ColorPreference_PreferenceClick(object sender, Preference.PreferenceClickEventArgs e)
        {
            // A new dialog is created on each click and added by tag to the activity's fragment
            // manager; Commit schedules the add and does not show it immediately.
            ColorSelectionDialog fragment = new ColorSelectionDialog();

            AndroidX.Fragment.App.FragmentTransaction ft = this.Activity.SupportFragmentManager.BeginTransaction();
            ft.Add(fragment, @"COLORSELECTION");
            ft.Commit();
        }
    }
}
