// Stand-in for the Android host API (Android.Text.SpannableString): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;

namespace Android.Text;

/// <summary>Text with spans (style objects over ranges).</summary>
public class SpannableString : Java.Lang.Object, ISpanned
{
	readonly string m_text;
	public SpannableString(string text) { m_text = text ?? ""; }
	public List<(Java.Lang.Object Span, int Start, int End)> Spans { get; } = new List<(Java.Lang.Object, int, int)>();
	public static SpannableString ValueOf(string source) => new SpannableString(source);
	public int Length() => m_text.Length;
	public void SetSpan(Java.Lang.Object what, int start, int end, int flags)
	{
		if (start < 0 || end > m_text.Length || start > end) throw new Java.Lang.IndexOutOfBoundsException("setSpan (" + start + " ... " + end + ") ends beyond length " + m_text.Length);
		Spans.Add((what, start, end));
	}
	public Java.Lang.ICharSequence SubSequenceFormatted(int start, int end) { var s = new SpannableString(m_text.Substring(start, end - start)); foreach (var sp in Spans) if (sp.Start >= start && sp.End <= end) s.Spans.Add((sp.Span, sp.Start - start, sp.End - start)); return s; }
	public override string ToString() => m_text;
}
