/*
 * Shows a dialog where the user types a name for a new cloud collection and, on OK, hands that
 * name to the channel manager view model to create it. OnCreateDialog inflates the layout, builds
 * an AppCompat alert dialog and focuses the name field with the soft keyboard forced visible.
 * OnResume and OnPause attach and detach the text-changed handler, which keeps the OK button
 * enabled only while the field holds text. Every way out of the dialog (OK, Cancel, dismiss) hides
 * the keyboard again. OnDestroyView disposes and clears the field, after which every helper that
 * checks it for null does nothing.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Renmevik.ViewModel.Publisher;
using AndroidX.AppCompat.App;
using Renmevik.Application.EasyCaptureBase.Resources;

namespace Renmevik.Application.EasyCapture
{
    public class CreateNewCollectionDialog : AppCompatDialogFragment
    {
        /// <summary>
        /// Set in OnCreateDialog and cleared in OnDestroyView; every helper checks it for null, so
        /// calls made outside that window are ignored.
        /// </summary>
        EditText m_newCollectionNameEditText = null;

        public static CreateNewCollectionDialog CreateDialog()
        {
            var dialog = new CreateNewCollectionDialog();
            return dialog;
        }

        protected CreateNewCollectionDialog(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public CreateNewCollectionDialog() : base() { }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            Dialog dialog = null;

            // The inflated view is also the one passed to SetView, so the edit text found here is
            // the field the user actually types into.
            using (var view = Activity.LayoutInflater.Inflate(Resource.Layout.CreateCollection_Dialog, null))
            {
                m_newCollectionNameEditText = view.FindViewById<EditText>(Resource.Id.CreateCollection_CollectionNameEditText);
                m_newCollectionNameEditText.Hint = EasyCaptureStrings.IDS_COLLECTION_NAME;

                using (var builder = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity, Resource.Style.RenmevikTheme))
                {
                    builder.SetTitle(EasyCaptureStrings.IDS_NEW_CLOUD_COLLECTION);
                    builder.SetView(view);
                    builder.SetCancelable(true);
                    // Both buttons are wired through lambdas to private handlers, so the dialog
                    // closes on either button after the handler runs.
                    builder.SetNegativeButton(EasyCaptureStrings.IDS_CANCEL, (sender, e) => CreateCollectionDialog_CancelClicked(sender, e) );
                    builder.SetPositiveButton(EasyCaptureStrings.IDS_OK, (sender, e) => CreateCollectionDialog_OkClicked(sender, e) );
                    dialog = builder.Create();
                }

                if (dialog != null)
                    CreateViewModel();

                // The field is focused with all of its text selected, and the window is asked to
                // keep the soft keyboard visible, so the user can type at once without tapping the
                // field.
                if (m_newCollectionNameEditText != null && dialog != null && dialog.Window != null)
                {
                    m_newCollectionNameEditText.SetSelectAllOnFocus(true);
                    m_newCollectionNameEditText.RequestFocus();
                    dialog.Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
                }
            }
            return dialog;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnDismiss(IDialogInterface dialog)
        {
            // The keyboard is hidden here too, so it also goes away when the dialog is dismissed
            // by a back press or an outside tap.
            base.OnDismiss(dialog);
            HideSoftKeyboard();
        }

        public override void OnResume()
        {
            base.OnResume();
            // OnResume runs after the dialog is shown, so UpdateOKButton can find the positive
            // button here; with an empty field it starts disabled.
            RegisterViewModel();
            RegisterUIHandler();
            UpdateOKButton();
            ViewModelToView();
        }

        public override void OnPause()
        {
            base.OnPause();
            // Pairs with RegisterUIHandler in OnResume so the text-changed handler is attached
            // exactly once per resume.
            UnregisterViewModel();
            UnregisterUIHandler();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnDestroyView()
        {
            DestroyViewModel();
            // After this the field is null, so a later HideSoftKeyboard or handler registration
            // skips its work.
            if (m_newCollectionNameEditText != null)
            {
                m_newCollectionNameEditText.Dispose();
                m_newCollectionNameEditText = null;
            }
                
            base.OnDestroyView();
        }

        public IChannelManagerViewModel ChannelManagerViewModel { get; set; }

        /// <summary>
        /// Enables the positive button only when the field exists and its text is non-empty; the
        /// null check on the button covers the case where it has not been created yet.
        /// </summary>
        void UpdateOKButton()
        {
            if (Dialog != null)
            {
                using (var buttonOk = (Dialog as AndroidX.AppCompat.App.AlertDialog).GetButton((int)DialogButtonType.Positive))
                {
                    if (buttonOk != null)
                        buttonOk.Enabled = (m_newCollectionNameEditText != null && !string.IsNullOrEmpty(m_newCollectionNameEditText.Text));
                }
            }
        }

        void CreateViewModel()
        {
        }
        void RegisterViewModel()
        {
        }
        void UnregisterViewModel()
        {
        }
        void DestroyViewModel()
        {
        }
        void ViewModelToView()
        {
        }

        void RegisterUIHandler()
        {
            if (m_newCollectionNameEditText != null)
                m_newCollectionNameEditText.TextChanged += NewCollectionNameEditText_TextChanged;
        }

        void UnregisterUIHandler()
        {
            if (m_newCollectionNameEditText != null)
                m_newCollectionNameEditText.TextChanged -= NewCollectionNameEditText_TextChanged;
        }

        void CreateCollectionDialog_OkClicked(object sender, DialogClickEventArgs e)
        {
            // An empty name creates nothing, though the keyboard is still hidden below.
            if (m_newCollectionNameEditText != null && !string.IsNullOrEmpty(m_newCollectionNameEditText.Text))
            {
                // The name is written into CollectionCreationInfo before CreateCollection is
                // called, so the view model reads the new name when it creates the collection.
                ChannelManagerViewModel.CollectionCreationInfo.CollectionName = m_newCollectionNameEditText.Text;
                ChannelManagerViewModel.CreateCollection();
            }
            HideSoftKeyboard();
        }

        void CreateCollectionDialog_CancelClicked(object sender, DialogClickEventArgs e)
        {
            HideSoftKeyboard();
        }

        void HideSoftKeyboard()
        {
            if (m_newCollectionNameEditText != null)
            {
                // The window token of the name field identifies the window whose keyboard is
                // hidden.
                var imm = (InputMethodManager)(Activity.GetSystemService(Context.InputMethodService));
                imm.HideSoftInputFromWindow(m_newCollectionNameEditText.WindowToken, 0);
            }
        }

        void NewCollectionNameEditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Runs on every edit, so deleting the last character disables OK immediately.
            UpdateOKButton();
        }
    }
}
