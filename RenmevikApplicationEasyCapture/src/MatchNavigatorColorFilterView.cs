/*
 * Keeps a row of colour buttons in step with a filter and search view model. UpdateButtons makes
 * one button for each colour tag found in the full stats' ColorTagMap, in the order of
 * FilterStatsViewModel.g_colorTags, and checks each one whose flag is set in FilterMask. Tapping a
 * button toggles its flag with XOR through SetFilterMask. The resulting property change comes back
 * through PropertyChanged and reruns UpdateButtons on the dispatcher. Click handlers are attached
 * only while m_isRegistered is true, and buttons made by later rebuilds follow that flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Renmevik.Common;
using Renmevik.Control.Presenter;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Session;
using Renmevik.ViewModel.Tagger;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The colour filters of the tagger's search bar: one button per colour the document's events
    /// use (in the filter's colour order). A button is checked while its colour is in the filter
    /// mask; tapping it adds or removes its colour.
    /// </summary>
    public class MatchNavigatorColorFilterView : LinearLayout
    {
        /// <summary>
        /// Shared by every instance; it gives the standard colour drawn for each tag.
        /// </summary>
        static Style g_style = Style.DefaultStyle;

        IFilterStatsAndSearchViewModel m_filterStatsAndSearchViewModel;
        readonly List<MatchNavigatorColorButton> m_buttons = new List<MatchNavigatorColorButton>();
        /// <summary>
        /// The last value given to RegisterUIEventHandlers. UpdateButtons reads it to hook or
        /// unhook the buttons it adds or removes.
        /// </summary>
        bool m_isRegistered;

        public MatchNavigatorColorFilterView(Context context)
            : base(context)
        {
        }

        public MatchNavigatorColorFilterView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public MatchNavigatorColorFilterView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        protected MatchNavigatorColorFilterView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Gets or sets the filter and search view model whose colour mask the buttons show.
        /// </summary>
        public IFilterStatsAndSearchViewModel FilterStatsAndSearchViewModel
        {
            get
            {
                return m_filterStatsAndSearchViewModel;
            }
            set
            {
                // The old view model is unsubscribed first so it no longer drives these buttons.
                // Setting null leaves the row empty after UpdateButtons.
                if (m_filterStatsAndSearchViewModel != null)
                {
                    m_filterStatsAndSearchViewModel.PropertyChanged -= FilterStatsAndSearchViewModel_PropertyChanged;
                }

                m_filterStatsAndSearchViewModel = value;

                if (m_filterStatsAndSearchViewModel != null)
                {
                    m_filterStatsAndSearchViewModel.PropertyChanged += FilterStatsAndSearchViewModel_PropertyChanged;
                }

                UpdateButtons();
            }
        }

        /// <summary>
        /// Registers (or unregisters) the buttons' click handlers; calls must alternate.
        /// </summary>
        public void RegisterUIEventHandlers(bool register)
        {
            // The flag is stored so that buttons made by later rebuilds get the same registration
            // state as these.
            m_isRegistered = register;
            foreach (var button in m_buttons)
            {
                if (register)
                {
                    button.Click += ColorButton_Click;
                }
                else
                {
                    button.Click -= ColorButton_Click;
                }
            }
        }

        void FilterStatsAndSearchViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindableObject.IsProperty(sender, e, nameof(IFilterStatsAndSearchViewModel.FilterMask)) ||
                BindableObject.IsProperty(sender, e, nameof(IFilterStatsAndSearchViewModel.FullStats)) ||
                BindableObject.IsProperty(sender, e, nameof(IFilterStatsAndSearchViewModel.HasColorFiltering)))
            {
                // Posted through the dispatcher so the button views are changed from there and not
                // from the thread that raised the event.
                ExtendedDispatcher.Dispatcher.BeginInvoke(() => UpdateButtons());
            }
        }

        /// <summary>
        /// Makes one button per colour in use, checked while its colour is in the mask.
        /// </summary>
        void UpdateButtons()
        {
            // Stays empty with no view model or no full stats, which removes every button below.
            var colors = new List<ColorTag>();
            if (m_filterStatsAndSearchViewModel != null && m_filterStatsAndSearchViewModel.FullStats != null)
            {
                foreach (ColorTag colorTag in FilterStatsViewModel.g_colorTags)
                {
                    if (m_filterStatsAndSearchViewModel.FullStats.ColorTagMap.ContainsKey(colorTag))
                    {
                        colors.Add(colorTag);
                    }
                }
            }

            // Buttons are remade only when the colours differ in count or order, and otherwise
            // only their checked state is refreshed. For example, if A and B are shown and the
            // stats now hold A, B and C, the counts 2 and 3 differ, so both buttons are removed
            // and three new ones are made.
            bool sameColors = colors.Count == m_buttons.Count;
            for (int i = 0; sameColors && i < colors.Count; i++)
            {
                sameColors = m_buttons[i].ColorTag == colors[i];
            }

            if (!sameColors)
            {
                foreach (var button in m_buttons)
                {
                    if (m_isRegistered)
                    {
                        // Unhooked only if it was hooked, so the handler count stays balanced.
                        button.Click -= ColorButton_Click;
                    }
                    RemoveView(button);
                }
                m_buttons.Clear();

                foreach (ColorTag colorTag in colors)
                {
                    var button = new MatchNavigatorColorButton(Context);
                    button.ColorTag = colorTag;
                    var color = g_style.GetStyleStandardColor(colorTag);
                    button.SetBackgroundColor(new Android.Graphics.Color(color.Red, color.Green, color.Blue, (byte)255));
                    // A width of 0 with weight 1 shares the row's width equally among the buttons.
                    button.LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1);
                    if (m_isRegistered)
                    {
                        button.Click += ColorButton_Click;
                    }
                    m_buttons.Add(button);
                    AddView(button);
                }
            }

            // With no view model, NoFilter is used as the mask.
            FilterMask filterMask = m_filterStatsAndSearchViewModel == null ? FilterMask.NoFilter : m_filterStatsAndSearchViewModel.FilterMask;
            foreach (var button in m_buttons)
            {
                button.IsChecked = (filterMask & FilterStatsViewModel.GetColorFlagFromColorTag(button.ColorTag)) != 0;
                // Selected mirrors IsChecked, so the view's selected state shows the check too.
                button.Selected = button.IsChecked;
            }
        }

        void ColorButton_Click(object sender, EventArgs e)
        {
            var button = sender as MatchNavigatorColorButton;
            if (button == null || m_filterStatsAndSearchViewModel == null)
            {
                return;
            }

            FilterMask flag = FilterStatsViewModel.GetColorFlagFromColorTag(button.ColorTag);
            // XOR flips only this colour's bit, setting it when clear and clearing it when set,
            // and leaves the other colours alone. The buttons are redrawn when the view model
            // reports the new FilterMask, not here.
            m_filterStatsAndSearchViewModel.SetFilterMask(m_filterStatsAndSearchViewModel.FilterMask ^ flag);
        }
    }
}
