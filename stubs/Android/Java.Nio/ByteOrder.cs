// Stand-in for the Android host API (Java.Nio.ByteOrder): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Java.Nio;

public sealed class ByteOrder : Java.Lang.Object
{
	ByteOrder(string name) { Name = name; }
	public string Name { get; }
	public static ByteOrder BigEndian { get; } = new ByteOrder("BIG_ENDIAN");
	public static ByteOrder LittleEndian { get; } = new ByteOrder("LITTLE_ENDIAN");
	public static ByteOrder NativeOrder() => BitConverter.IsLittleEndian ? LittleEndian : BigEndian;
	public override string ToString() => Name;
}
