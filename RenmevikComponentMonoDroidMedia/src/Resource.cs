using Android.Runtime;


namespace Renmevik.Component.MonoDroidMedia
{
    /// <summary>
    /// To facilitate migration of code to MonoDroid & Xamarin Android
    /// </summary>
	public class Resource : _Microsoft.Android.Resource.Designer.Resource
	{
	}
}
