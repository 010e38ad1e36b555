/*
 * Adds section categories to the PreferenceScreen it was given.
 */
using Android.Graphics;
using AndroidX.Preference;

namespace Renmevik.Application.EasyCapture.PrefDialog
{
    public class RootElement : ElementBase
    {        
        PreferenceScreen m_preferenceScreen;
        string m_title;

        public RootElement(PreferenceScreen preferenceScreen, string title, Color backgroundColor) : base (backgroundColor)
        {
            m_preferenceScreen = preferenceScreen;
            m_title = title;
        }

        public void Add(Section section)
        {
            // The category is added with any rows already placed in it.
            m_preferenceScreen.AddPreference(section.Preference);
        }
    }
}
