using Android.Content;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.ViewModel.Tagger;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The tagger's strings: the application's string of the id, else the Android string resource
    /// of that name, else the id itself.
    /// </summary>
    public class TaggerViewModelStringProvider : ITaggerViewModelStringProvider
    {
        private readonly Context m_context;

        public TaggerViewModelStringProvider(Context context)
        {
            m_context = context;
        }

        public string GetResourceString(string id)
        {
            string text = EasyCaptureStrings.ResourceManager.GetString(id, EasyCaptureStrings.Culture);
            if (text != null)
            {
                return text;
            }

            if (m_context != null)
            {
                int resId = m_context.Resources.GetIdentifier(id, "string", m_context.PackageName);
                if (resId != 0)
                {
                    return m_context.Resources.GetString(resId);
                }
            }
            return id;
        }
    }
}
