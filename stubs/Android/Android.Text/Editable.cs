// Stand-in for the Android host API (Android.Text.Editable): a plain replacement holding only what the app calls; it does no device work.

namespace Android.Text;

public sealed class Editable : Java.Lang.Object, IEditable
{
	readonly string m_text;
	public Editable(string text) { m_text = text; }
	public override string ToString() => m_text;
}
