// Stand-in for the Android host API (AndroidX.Preference.PreferenceViewHolder): a plain replacement holding only what the app calls; it does no device work.

using Android.Views;

namespace AndroidX.Preference;

/// <summary>The views of a bound preference row.</summary>
public class PreferenceViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
{
	public PreferenceViewHolder(View itemView) : base(itemView) { }
	public bool DividerAllowedAbove { get; set; }
	public bool DividerAllowedBelow { get; set; }
	public View FindViewById(int id) => ItemView.FindViewById(id);
}
