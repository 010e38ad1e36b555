// Stand-in for the Android host API (Android.Webkit.WebBackForwardList): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Webkit;

public class WebBackForwardList : Java.Lang.Object
{
}
