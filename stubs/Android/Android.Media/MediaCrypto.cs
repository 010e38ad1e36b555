// Stand-in for the Android host API (Android.Media.MediaCrypto): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Media;

public sealed class MediaCrypto : Java.Lang.Object
{
}
