// Stand-in for the Android host API (_Microsoft.Android.Resource.Designer.Resource): a plain replacement holding only what the app calls; it does no device work.

namespace _Microsoft.Android.Resource.Designer;

/// <summary>The build's generated resource designer base: the app's Resource classes derive from it.</summary>
public class Resource
{
}
