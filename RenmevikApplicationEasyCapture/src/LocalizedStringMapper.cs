using Android.Views;
using Android.Widget;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Puts the app's localized texts into the views of an inflated layout: each entry names a
    /// view by id, its kind and the text it gets.
    /// </summary>
    public static class LocalizedStringMapper
    {
        /// <summary>The kind of view an entry writes to.</summary>
        public enum UIControlTypeEnum
        {
            TextView,
            Button,
            EditTextHint,
        }

        /// <summary>One view of the layout and its text.</summary>
        public class ResMapperDesc
        {
            public ResMapperDesc(UIControlTypeEnum controlType, int resourceId, string text)
            {
                ControlType = controlType;
                ResourceId = resourceId;
                Text = text;
            }

            public UIControlTypeEnum ControlType { get; private set; }

            public int ResourceId { get; private set; }

            public string Text { get; private set; }
        }

        /// <summary>Writes each entry's text into its view under root; views not found and texts missing are skipped.</summary>
        public static void ApplyStringRemapping(View root, ResMapperDesc[] mapping)
        {
            if (root == null || mapping == null)
                return;
            foreach (var desc in mapping)
            {
                if (desc.Text == null)
                    continue;
                var view = root.FindViewById(desc.ResourceId);
                if (desc.ControlType == UIControlTypeEnum.EditTextHint && view is EditText edit)
                    edit.Hint = desc.Text;
                else if (view is TextView text)
                    text.Text = desc.Text;
            }
        }
    }
}
