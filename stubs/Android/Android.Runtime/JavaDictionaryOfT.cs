// Stand-in for the Android host API (Android.Runtime.JavaDictionaryOfT): a plain replacement holding only what the app calls; it does no device work.

using System.Collections.Generic;

namespace Android.Runtime;

/// <summary>Host dictionary: a plain managed dictionary.</summary>
public class JavaDictionary<K, V> : Dictionary<K, V> { }
