// Stand-in for the Android host API (AndroidX.Preference.PreferenceViewHolder): a plain replacement holding only what the app calls; it does no device work.
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System;

namespace AndroidX.Preference;

/// <summary>The views of a bound preference row.</summary>
public class PreferenceViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
{
	public PreferenceViewHolder(View itemView) : base(itemView) { }
	public bool DividerAllowedAbove { get; set; }
	public bool DividerAllowedBelow { get; set; }
	public View FindViewById(int id) => ItemView.FindViewById(id);
}
