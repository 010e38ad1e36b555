#pragma warning disable 1591

namespace Renmevik.Application.EasyCapture {
	[System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Android.Build.Tasks", "13.1.99.67")]
	public partial class Resource {
	    static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
