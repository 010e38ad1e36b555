// Stand-in for the Android host API (Android.Text.InputTypes): a plain replacement holding only what the app calls; it does no device work.

using System;

namespace Android.Text;

[Flags]
public enum InputTypes { Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, TextVariationPassword = 128, TextVariationEmailAddress = 32, TextVariationUri = 16, NumberFlagDecimal = 8192 }
