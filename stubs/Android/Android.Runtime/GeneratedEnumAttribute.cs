// Stand-in for the Android host API (Android.Runtime.GeneratedEnumAttribute): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Runtime;

[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
public sealed class GeneratedEnumAttribute : Attribute { }
