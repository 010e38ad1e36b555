// Stand-in for the Android host API (Square.Picasso.ITransformation): a plain replacement holding only what the app calls; it does no device work.

using Android.Graphics;
using Android.Runtime;

namespace Square.Picasso;

public interface ITransformation : IJavaObject
{
	Bitmap Transform(Bitmap source);
	string Key { get; }
}
