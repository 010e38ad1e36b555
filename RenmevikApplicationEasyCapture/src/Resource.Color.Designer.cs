#pragma warning disable 1591

namespace Renmevik.Application.EasyCapture {
	public partial class Resource {

		public partial class Color {

			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Color() {
			}
		}
	}
}
#pragma warning restore 1591
