/*
 * Signs a user in through Facebook and passes the Facebook id and email to the login view model as
 * an external login. FacebookSignIn() starts a login that asks for profile and email permissions.
 * The result comes back through OnActivityResult into the callback manager registered in OnCreate.
 * On success, the handler checks that email was granted and sends a Graph "me" request. That
 * request's completion handler reads id and email and calls TryExternalLogin, or shows a
 * sign-in-failed dialog. OnResume takes LoginViewModel from the application object when none was
 * assigned.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;
using static Renmevik.Common.ExtendedDispatcher;
using Renmevik.Component.ReporterLib;
using Renmevik.DCPSecurity.Base;
using Renmevik.MonoDroidControl.Resources;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Session;
using Org.Json;
using System;
using System.Text;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace Renmevik.MonoDroidControl.Activities
{
    [Activity(Label = "FacebookSignInActivity")]
    public class FacebookSignInActivity : AppCompatActivity
    {
        public bool FacebookMakeMeRequestPending { get; set; }
        /// <summary>
        /// Created in OnCreate and fed every activity result, so the Facebook SDK can deliver the
        /// login outcome to m_loginCallback.
        /// </summary>
        private ICallbackManager m_callbackManager;
        private FacebookCallback<LoginResult> m_loginCallback;

        /// <summary>
        /// If this is left null, OnResume fills it from the application object, which must
        /// implement ISignInActivityCallback.
        /// </summary>
        public virtual ILoginViewModel LoginViewModel { get; set; }

        public FacebookSignInActivity()
        {
        }

        protected FacebookSignInActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnResume()
        {
            base.OnResume();

            if(LoginViewModel is null)
            {
                // The cast throws InvalidCastException if the application object does not
                // implement ISignInActivityCallback.
                ISignInActivityCallback mDCallback = (ISignInActivityCallback)Application;
                LoginViewModel = mDCallback.LoginViewModel;
            }
        }


        /// <summary>
        /// Adapts the Java IFacebookCallback to C# delegates; each handler is optional, and a null
        /// handler turns that outcome into a no-op.
        /// </summary>
        private class FacebookCallback<TResult> : Java.Lang.Object, IFacebookCallback where TResult : Java.Lang.Object
        {
            public Action HandleCancel { get; set; }
            public Action<FacebookException> HandleError { get; set; }
            public Action<TResult> HandleSuccess { get; set; }

            public void OnCancel()
            {
                HandleCancel?.Invoke();
            }

            public void OnError(FacebookException error)
            {
                HandleError?.Invoke(error);
            }

            public void OnSuccess(Java.Lang.Object result)
            {
                // JavaCast converts the untyped Java result to TResult (LoginResult here) before
                // the handler receives it.
                HandleSuccess?.Invoke(result.JavaCast<TResult>());
            }
        }

        public class GraphResponseEventArgs : EventArgs
        {
            private GraphResponse m_response;
            public GraphResponse Response { get { return m_response; } }

            public GraphResponseEventArgs(GraphResponse response)
            {
                m_response = response;
            }
        }

        /// <summary>
        /// Raises RequestCompleted with the raw response of a plain Graph request.
        /// </summary>
        private class GraphRequestCallback : Java.Lang.Object, GraphRequest.ICallback
        {
            /// <summary>
            /// Starting with an empty handler keeps the event non-null unless every handler is
            /// removed; the null check below still covers that case.
            /// </summary>
            public event EventHandler<GraphResponseEventArgs> RequestCompleted = (object e, GraphResponseEventArgs x) => { };
            public void OnCompleted(GraphResponse reponse)
            {
                if (RequestCompleted != null)
                {
                    RequestCompleted(this, new GraphResponseEventArgs(reponse));
                }
            }
        }

        /// <summary>
        /// Callback for the "me" request; the parsed JSONObject argument is ignored, and
        /// subscribers read the JSON from the GraphResponse instead.
        /// </summary>
        private class MeRequestCallback : Java.Lang.Object, GraphRequest.IGraphJSONObjectCallback
        {
            public event EventHandler<GraphResponseEventArgs> RequestCompleted = (object e, GraphResponseEventArgs x) => { };

            public void OnCompleted(JSONObject p0, GraphResponse p1)
            {
                if (RequestCompleted != null)
                {
                    RequestCompleted(this, new GraphResponseEventArgs(p1));
                }
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

			// Registering here puts the login callback in place before any login result can arrive
			// through OnActivityResult.
			m_callbackManager = CallbackManagerFactory.Create();
			// Only success continues the flow; cancel and error do nothing, so the user simply
			// stays on this activity.
			m_loginCallback = new FacebookCallback<LoginResult>
			{
				HandleSuccess = loginResult =>
				{
					DoGetEmail(bundle, loginResult);
				},
				HandleCancel = () =>
				{
                },
				HandleError = loginError =>
				{
                }
			};
			LoginManager.Instance.RegisterCallback(m_callbackManager, m_loginCallback);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Forwarding the result is what lets the SDK finish the login and invoke
            // m_loginCallback; the null-conditional covers a result arriving while the manager is
            // unset.
            m_callbackManager?.OnActivityResult(requestCode, (int)resultCode, data);
        }

        public virtual void FacebookSignIn()
        {
            DoFacebookSignIn();
        }
        private void DoFacebookSignIn()
        {
            // Logging out first drops any cached token, so every sign-in goes through a fresh
            // login that requests the listed permissions.
            LoginManager.Instance.LogOut();
            LoginManager.Instance.LogInWithReadPermissions(this, new[] { "public_profile", "email" });
        }

        private void DoGetEmail(Bundle bundle, LoginResult loginResult)
        {
            // The permission check and the request are queued through Dispatcher.BeginInvoke
            // rather than run inside the login callback itself.
            Dispatcher.BeginInvoke(() =>
            {
                //Check the permission again in the device sometimes doesn't respond.
                if (!AccessToken.CurrentAccessToken.Permissions.Contains("email"))
                {
                    // A user can decline the email permission during login; the flow then stops
                    // with this dialog and no Graph request is made.
                    var builder = new AlertDialog.Builder(this);
                    builder.SetTitle(MonoDroidStrings.IDS_SIGNIN_FAILED);
                    builder.SetMessage(MonoDroidStrings.IDS_ACCESS_EMAIL_FACEBOOK);
                    builder.SetCancelable(false);
                    builder.SetPositiveButton(MonoDroidStrings.IDS_OK, (x, y) => { });
                    AlertDialog dialog = builder.Create();
                    dialog.Show();
                    return;
                }

                var graphRequestCallback = new MeRequestCallback();
                // The handler is attached before ExecuteAsync so the completion cannot be missed.
                graphRequestCallback.RequestCompleted += graphRequestCallback_RequestCompleted;

                var graphRequest = GraphRequest.NewMeRequest(AccessToken.CurrentAccessToken, graphRequestCallback);
                var parameters = new Bundle();
                // Only email is requested explicitly; the handler also reads id from the same
                // response.
                parameters.PutString("fields", "email");
                graphRequest.Parameters = parameters;
                graphRequest.ExecuteAsync();
            });


        }

        private void graphRequestCallback_RequestCompleted(object sender, GraphResponseEventArgs e)
        {
            // There are three failure outcomes: a Graph error, a response with no JSON body, or a
            // body missing a field. Each one shows a sign-in-failed dialog.
            if (e.Response.Error == null)
            {
                if(e.Response.JSONObject != null)
                {
                    try
                    {
                        JSONObject profile = e.Response.JSONObject;
                        // GetString throws when a key is absent, which lands in the catch below
                        // and shows the same dialog as a missing body.
                        var id = profile.GetString("id");
                        var email = profile.GetString("email");
                        // If either value is empty, nothing further happens: there is no login
                        // attempt and no dialog.
                        if (!string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(email))
                        {
                            FacebookSignIn(id, email);
                        }
                    }
                    catch (Exception)
                    {
                        var builder = new AlertDialog.Builder(this);
                        builder.SetTitle(MonoDroidStrings.IDS_SIGNIN_FAILED);
                        builder.SetMessage(MonoDroidStrings.IDS_ACCESS_EMAIL_FACEBOOK);
                        builder.SetCancelable(false);
                        builder.SetPositiveButton(MonoDroidStrings.IDS_OK, (x, y) => { });
                        AlertDialog dialog = builder.Create();
                        dialog.Show();
                    }
                }
                else
                {
                    var builder = new AlertDialog.Builder(this);
                    builder.SetTitle(MonoDroidStrings.IDS_SIGNIN_FAILED);
                    builder.SetMessage(MonoDroidStrings.IDS_ACCESS_EMAIL_FACEBOOK);
                    builder.SetCancelable(false);
                    builder.SetPositiveButton(MonoDroidStrings.IDS_OK, (x, y) => { });
                    AlertDialog dialog = builder.Create();
                    dialog.Show();
                }
            }
            else
            {
                // For Graph errors the numeric code is logged, and the dialog shows the SDK's own
                // message instead of the email-permission text.
                ViewModelBase.SystemUIHandlerStatic.LogError(e.Response.Error.ErrorCode.ToString());
                var builder = new AlertDialog.Builder(this);
                builder.SetTitle(MonoDroidStrings.IDS_SIGNIN_FAILED);
                builder.SetMessage(e.Response.Error.ErrorMessage);
                builder.SetCancelable(false);
                builder.SetPositiveButton(MonoDroidStrings.IDS_OK, (x, y) => { });
                AlertDialog dialog = builder.Create();
                dialog.Show();
            }
        }

        /// <summary>
        /// Combines the Facebook id and email with the application's ClientAppInfo; LoginViewModel
        /// must already be set, by OnResume or a caller, or this throws.
        /// </summary>
        private void FacebookSignIn(string id, string email)
        {
            var activityCallback = (ISignInActivityCallback)Application;
            LoginViewModel.TryExternalLogin(new ExternalLoginInfo
            {
                ClientAppInfo = activityCallback.ClientAppInfo,
                ProviderName = ExternalLoginProviderEnum.Facebook,
                UserEmail = email,
                UserId = id,
            });
        }
    }
}
