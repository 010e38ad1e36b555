using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AndroidX.AppCompat.App;
using Renmevik.Application.EasyCaptureBase.Resources;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The tagger's help, shown over the tagger while the help setting is on: its pages one after
    /// the other (title and text), the button turning to the next page and closing after the last,
    /// which turns the help setting off.
    /// </summary>
    [Activity(Label = "@string/app_name")]
    public class TaggerPromoCarouselActivity : AppCompatActivity
    {
        static readonly Func<string>[] g_titles = { () => EasyCaptureStrings.IDS_NEWINTRO_TITLE1, () => EasyCaptureStrings.IDS_NEWINTRO_TITLE2, () => EasyCaptureStrings.IDS_NEWINTRO_TITLE3, () => EasyCaptureStrings.IDS_NEWINTRO_TITLE4, () => EasyCaptureStrings.IDS_NEWINTRO_TITLE5, () => EasyCaptureStrings.IDS_NEWINTRO_TITLE6 };
        static readonly Func<string>[] g_texts = { () => EasyCaptureStrings.IDS_NEWINTRO_TEXT1, () => EasyCaptureStrings.IDS_NEWINTRO_TEXT2, () => EasyCaptureStrings.IDS_NEWINTRO_TEXT3, () => EasyCaptureStrings.IDS_NEWINTRO_TEXT4, () => EasyCaptureStrings.IDS_NEWINTRO_TEXT5, () => EasyCaptureStrings.IDS_NEWINTRO_TEXT6 };

        int m_page;
        Button m_nextButton;

        public TaggerPromoCarouselActivity()
        {
        }

        protected TaggerPromoCarouselActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.simple_list_screen);
            m_nextButton = FindViewById<Button>(Resource.Id.screen_action_button);
            m_nextButton.Click += NextButton_Click;
            ShowPage();
        }

        protected override void OnDestroy()
        {
            m_nextButton.Click -= NextButton_Click;
            base.OnDestroy();
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            m_page++;
            if (m_page >= g_titles.Length)
            {
                // The help was seen to its end: the tagger no longer opens it (the settings turn it on again).
                var settingsProvider = Application as Renmevik.MonoDroidControl.ISettingsManagerProvider;
                if (settingsProvider != null && settingsProvider.SettingsManager != null)
                {
                    settingsProvider.SettingsManager.EasyCaptureSettings.ShowHelp = false;
                }
                Finish();
                return;
            }
            ShowPage();
        }

        private void ShowPage()
        {
            Title = g_titles[m_page]();
            FindViewById<TextView>(Resource.Id.screen_message).Text = g_texts[m_page]() ?? string.Empty;
            m_nextButton.Text = m_page == g_titles.Length - 1 ? "OK" : ">";
        }
    }
}
