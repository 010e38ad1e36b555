// Stand-in for the Android host API (Square.OkHttp3.Protocol): a plain replacement holding only what the app calls; it does no device work.

namespace Square.OkHttp3;

public sealed class Protocol : Java.Lang.Object
{
	Protocol(string name) { Name = name; }
	public string Name { get; }
	public static Protocol Http10 { get; } = new Protocol("http/1.0");
	public static Protocol Http11 { get; } = new Protocol("http/1.1");
	public static Protocol Http2 { get; } = new Protocol("h2");
	public override string ToString() => Name;
}
