// Stand-in for the Android host API (Square.Picasso.IDownloader): a plain replacement holding only what the app calls; it does no device work.

using Android.Runtime;

namespace Square.Picasso;

public interface IDownloader : IJavaObject
{
}
