namespace Renmevik.MonoDroidControl.Resources
{
    /// <summary>
    /// The texts of the sign-in screens and their dialogs.
    /// </summary>
    public static class MonoDroidStrings
    {
        public static string IDS_OK { get { return "OK"; } }

        public static string IDS_CANCEL { get { return "Cancel"; } }

        public static string IDS_SIGNIN_FAILED { get { return "Sign-in failed"; } }

        public static string IDS_ACCESS_EMAIL_FACEBOOK { get { return "Signing in with Facebook needs access to your e-mail address. Please allow it and try again."; } }
    }
}
