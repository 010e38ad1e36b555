/*
 * Builds the sign-in form from the sign_in layout in OnCreate and wires its three buttons.
 * Facebook and Cancel are hidden according to flags on the Application, which must implement
 * ISignInActivityCallback. OnResume attaches a PropertyChanged handler to whichever LoginViewModel
 * the base class currently exposes, and OnDestroy detaches it along with the click handlers. A
 * sign-in click copies the form fields into the view model and calls Login. The view model's
 * change notifications then set the status text and enable or disable the sign-in button on the UI
 * thread.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Renmevik.Common;
using Renmevik.MonoDroidControl.Resources;
using Renmevik.ViewModel.Session;
using System;
using System.ComponentModel;
using Resource = Renmevik.Application.EasyCapture.Resource;

namespace Renmevik.MonoDroidControl.Activities
{
    /// <summary>
    /// The sign-in screen: user name and password (or Facebook where the app allows it) through the
    /// application's login view model. On success the application controller moves on; on failure
    /// the reason is shown. Cancel is offered only where the application allows it.
    /// </summary>
    [Activity(Label = "SignInActivity")]
    public class SignInActivity : FacebookSignInActivity
    {
        EditText m_userName;
        EditText m_password;
        Button m_signInButton;
        Button m_facebookButton;
        Button m_cancelButton;
        TextView m_status;
        /// <summary>
        /// The instance the PropertyChanged handler is attached to, kept separately so the handler
        /// is removed from that same object even after LoginViewModel returns a different one.
        /// </summary>
        ILoginViewModel m_observedLoginViewModel;

        public SignInActivity()
        {
        }

        protected SignInActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.sign_in);

            // The cast throws InvalidCastException if the Application does not implement
            // ISignInActivityCallback; the later uses of Application in this class make the same
            // cast.
            var callback = (ISignInActivityCallback)Application;
            m_userName = FindViewById<EditText>(Resource.Id.signin_username);
            m_password = FindViewById<EditText>(Resource.Id.signin_password);
            m_status = FindViewById<TextView>(Resource.Id.signin_status);
            m_signInButton = FindViewById<Button>(Resource.Id.signin_button);
            m_signInButton.Click += SignInButton_Click;
            m_facebookButton = FindViewById<Button>(Resource.Id.signin_facebook_button);
            // Gone, unlike Invisible, also removes the button's space from the layout.
            m_facebookButton.Visibility = callback.FacebookSignInAllowed ? ViewStates.Visible : ViewStates.Gone;
            m_facebookButton.Click += FacebookButton_Click;
            m_cancelButton = FindViewById<Button>(Resource.Id.signin_cancel_button);
            m_cancelButton.Text = MonoDroidStrings.IDS_CANCEL;
            m_cancelButton.Visibility = callback.CancelSignInAllowed ? ViewStates.Visible : ViewStates.Gone;
            m_cancelButton.Click += CancelButton_Click;
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Compared by reference on every resume, so a view model swapped in while paused gets
            // the handler moved to it; the old one is unsubscribed first so it neither updates
            // this screen nor keeps a reference to it.
            if (m_observedLoginViewModel != LoginViewModel)
            {
                if (m_observedLoginViewModel != null)
                    m_observedLoginViewModel.PropertyChanged -= LoginViewModel_PropertyChanged;
                m_observedLoginViewModel = LoginViewModel;
                if (m_observedLoginViewModel != null)
                    m_observedLoginViewModel.PropertyChanged += LoginViewModel_PropertyChanged;
            }
            // Only an empty field is filled, so text already in the box is not overwritten on each
            // resume.
            if (LoginViewModel != null && string.IsNullOrEmpty(m_userName.Text))
                m_userName.Text = LoginViewModel.UserName ?? string.Empty;
        }

        protected override void OnDestroy()
        {
            if (m_observedLoginViewModel != null)
            {
                m_observedLoginViewModel.PropertyChanged -= LoginViewModel_PropertyChanged;
                m_observedLoginViewModel = null;
            }
            // These pair with the subscriptions made in OnCreate.
            m_signInButton.Click -= SignInButton_Click;
            m_facebookButton.Click -= FacebookButton_Click;
            m_cancelButton.Click -= CancelButton_Click;
            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            // Without cancel, the user stays until signed in.
            if (((ISignInActivityCallback)Application).CancelSignInAllowed)
                base.OnBackPressed();
        }

        private void SignInButton_Click(object sender, EventArgs e)
        {
            if (LoginViewModel == null)
                return;
            // Clears the message from an earlier failed attempt before the new one starts.
            m_status.Text = string.Empty;
            LoginViewModel.ClientAppInfo = ((ISignInActivityCallback)Application).ClientAppInfo;
            LoginViewModel.UserName = m_userName.Text;
            LoginViewModel.Password = m_password.Text;
            // ClientAppInfo, user name and password are all assigned before Login, so the values
            // from this click are in place when it runs.
            LoginViewModel.Login();
        }

        private void FacebookButton_Click(object sender, EventArgs e)
        {
            FacebookSignIn();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Finish();
        }

        private void LoginViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // RunOnUiThread runs the lambda at once on the UI thread and posts it otherwise, so
            // the views are touched safely whichever thread raises the event.
            RunOnUiThread(() =>
            {
                if (BindableObject.IsProperty(sender, e, "HasLoginFailed") && LoginViewModel.HasLoginFailed)
                {
                    var response = LoginViewModel.LoginResponse;
                    // With a response the text reads as the failure string followed by a space and
                    // the status in parentheses; with a null response it is the failure string
                    // alone.
                    m_status.Text = MonoDroidStrings.IDS_SIGNIN_FAILED + (response == null ? string.Empty : " (" + response.OperationStatusFromInt + ")");
                }
                else if (BindableObject.IsProperty(sender, e, "IsRetrievingToken"))
                {
                    // The button stays disabled while IsRetrievingToken is true, so a second Login
                    // cannot be started before the first finishes.
                    m_signInButton.Enabled = !LoginViewModel.IsRetrievingToken;
                }
            });
        }
    }
}
