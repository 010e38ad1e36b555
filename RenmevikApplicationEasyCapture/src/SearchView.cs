/*
 * A horizontal layout inflated from search_view that wraps an EditText and a close button and
 * turns their Android events into its three events. Nothing is raised until
 * RegisterUIEventHandlers(true) attaches the handlers, and nothing after
 * RegisterUIEventHandlers(false). SetText and TextChanged share the m_isSettingText flag, which
 * keeps text written by code apart from text the user types.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// The tagger's search field: a text field and a close button. Typing raises
    /// SearchTextUpdated, the keyboard's search key SearchTextDone(false), the close button
    /// SearchTextDone(true), and the field's focus changes SearchTextFocusChanged.
    /// </summary>
    public class SearchView : LinearLayout
    {
        EditText m_editText;
        ImageButton m_closeButton;
        /// <summary>
        /// True only while SetText writes the field, so the TextChanged raised by that write is
        /// ignored.
        /// </summary>
        bool m_isSettingText;

        public event SearchTextUpdatedHandler SearchTextUpdated;
        public event SearchTextDoneHandler SearchTextDone;
        public event SearchTextFocusChangedHandler SearchTextFocusChanged;

        public SearchView(Context context)
            : base(context)
        {
            Initialize(context);
        }

        public SearchView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize(context);
        }

        public SearchView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Initialize(context);
        }

        protected SearchView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        void Initialize(Context context)
        {
            Orientation = Orientation.Horizontal;
            // Attaching to this view puts the inflated children under it, so the FindViewById
            // calls below find them.
            LayoutInflater.From(context).Inflate(Resource.Layout.search_view, this, true);

            m_editText = FindViewById<EditText>(Resource.Id.searchViewText);
            m_closeButton = FindViewById<ImageButton>(Resource.Id.searchViewCloseButton);
        }

        /// <summary>
        /// Gets the text field (the keyboard is shown and hidden for it).
        /// </summary>
        public EditText EditText
        {
            get { return m_editText; }
        }

        /// <summary>
        /// Shows the text without raising SearchTextUpdated.
        /// </summary>
        public void SetText(string text)
        {
            // Null counts as empty. For example, SetText(null) on an empty field returns at once,
            // with no write and no TextChanged.
            text = text ?? string.Empty;
            if (m_editText.Text == text)
            {
                return;
            }

            // The flag is cleared in finally, so a failed write cannot leave later typing
            // silenced.
            m_isSettingText = true;
            try
            {
                m_editText.Text = text;
            }
            finally
            {
                m_isSettingText = false;
            }
        }

        /// <summary>
        /// Gives the text field the focus.
        /// </summary>
        public void SetFocus()
        {
            m_editText.RequestFocus();
        }

        /// <summary>
        /// Sets the text shown while the field is empty.
        /// </summary>
        public void SetHint(string hint)
        {
            m_editText.Hint = hint;
        }

        /// <summary>
        /// Registers (or unregisters) the UI event handlers; calls must alternate.
        /// </summary>
        public void RegisterUIEventHandlers(bool register)
        {
            // Registering twice would attach each handler twice, and every action would then raise
            // its event twice.
            if (register)
            {
                m_editText.TextChanged += EditText_TextChanged;
                m_editText.EditorAction += EditText_EditorAction;
                m_editText.FocusChange += EditText_FocusChange;
                m_closeButton.Click += CloseButton_Click;
            }
            else
            {
                m_editText.TextChanged -= EditText_TextChanged;
                m_editText.EditorAction -= EditText_EditorAction;
                m_editText.FocusChange -= EditText_FocusChange;
                m_closeButton.Click -= CloseButton_Click;
            }
        }

        void EditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (!m_isSettingText && SearchTextUpdated != null)
            {
                // Passes the whole current text, not just the changed part.
                SearchTextUpdated(m_editText.Text);
            }
        }

        void EditText_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            // Search and Done are handled alike. Marking them handled stops the editor's default
            // action for these keys, while other action ids keep their default handling.
            if (e.ActionId == ImeAction.Search || e.ActionId == ImeAction.Done)
            {
                e.Handled = true;
                if (SearchTextDone != null)
                {
                    SearchTextDone(false);
                }
            }
        }

        void EditText_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (SearchTextFocusChanged != null)
            {
                // True when the field gains focus, false when it loses it.
                SearchTextFocusChanged(e.HasFocus);
            }
        }

        void CloseButton_Click(object sender, EventArgs e)
        {
            if (SearchTextDone != null)
            {
                // True marks a close, unlike the false sent by the keyboard's search key.
                SearchTextDone(true);
            }
        }
    }
}
