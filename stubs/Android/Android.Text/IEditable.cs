// Stand-in for the Android host API (Android.Text.IEditable): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.Runtime;
using Android.Views;
using System.Collections.Generic;
using System;

namespace Android.Text;

public interface IEditable : Java.Lang.ICharSequence
{
}
