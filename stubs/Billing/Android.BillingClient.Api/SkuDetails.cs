// Stand-in for the Play billing library (Android.BillingClient.Api.SkuDetails): a plain replacement holding only what the app calls; nothing leaves this machine.

namespace Android.BillingClient.Api;

/// <summary>A product offered for purchase, as the store describes it in JSON.</summary>
public class SkuDetails : Java.Lang.Object
{
	public SkuDetails(string jsonSkuDetails) { OriginalJson = jsonSkuDetails; }
	public string OriginalJson { get; }
}
