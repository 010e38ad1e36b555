// Stand-in for the Android host API (Android.Content.IDialogInterface): a plain replacement holding only what the app calls; it does no device work.
using Android.OS;
using Android.Runtime;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System;

namespace Android.Content;

public interface IDialogInterface : IJavaObject
{
	void Dismiss();
	void Cancel();
}
