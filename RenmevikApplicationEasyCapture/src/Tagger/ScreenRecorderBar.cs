/*
 * Two buttons built in code drive a screen recorder view model: one toggles pause and the other
 * awaits StopRecordAsync. The owner must register and unregister the listeners in pairs, and while
 * ScreenViewModel is null both clicks do nothing.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Renmevik.ViewModel.Media;

namespace Renmevik.Application.EasyCapture.Tagger
{
    /// <summary>
    /// The screen recording's controls: pause/resume and stop (keeping the recording).
    /// </summary>
    public class ScreenRecorderBar : LinearLayout
    {
        readonly Button m_pauseButton;
        readonly Button m_stopButton;

        public ScreenRecorderBar(Context context) : this(context, null)
        {
        }

        public ScreenRecorderBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // The buttons are made in code with fixed texts, so there is no layout to inflate.
            m_pauseButton = new Button(context) { Text = "||" };
            m_stopButton = new Button(context) { Text = "Stop" };
            AddView(m_pauseButton);
            AddView(m_stopButton);
        }

        /// <summary>The screen recorder the buttons drive.</summary>
        public IScreenRecorderViewModel ScreenViewModel { get; set; }

        public void RegisterUIEventListeners()
        {
            m_pauseButton.Click += PauseButton_Click;
            m_stopButton.Click += StopButton_Click;
        }

        public void UnRegisterUIEventListeners()
        {
            m_pauseButton.Click -= PauseButton_Click;
            m_stopButton.Click -= StopButton_Click;
        }

        private void PauseButton_Click(object sender, EventArgs e)
        {
            ScreenViewModel?.TogglePause();
        }

        /// <summary>
        /// Being an async void handler, the click returns at the await, before the stop has
        /// finished.
        /// </summary>
        private async void StopButton_Click(object sender, EventArgs e)
        {
            if (ScreenViewModel != null)
                await ScreenViewModel.StopRecordAsync();
        }
    }
}
