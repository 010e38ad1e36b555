#pragma warning disable 1591

namespace Renmevik.Application.EasyCapture {
	
	
	public partial class Resource {
		
		public partial class Attribute {
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public partial class Boolean {
			
			// aapt resource value: 0x7f050009
			public const int abc_action_bar_embed_tabs = 2131034121;
			
			// aapt resource value: 0x7f05000a
			public const int abc_config_actionMenuItemAllCaps = 2131034122;
			
			// aapt resource value: 0x7f050000
			public const int AllowAnonymousLogin = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int AllowFacebookSignIn = 2131034113;
			
			// aapt resource value: 0x7f050002
			public const int AllowShareTheApp = 2131034114;
			
			// aapt resource value: 0x7f050003
			public const int AllowSignUp = 2131034115;
			
			// aapt resource value: 0x7f05000b
			public const int config_materialPreferenceIconSpaceReserved = 2131034123;
			
			// aapt resource value: 0x7f050004
			public const int ForceMyRenmevik = 2131034116;
			
			// aapt resource value: 0x7f050005
			public const int IsBranded = 2131034117;
			
			// aapt resource value: 0x7f050006
			public const int IsUnlockable = 2131034118;
			
			// aapt resource value: 0x7f05000c
			public const int mtrl_btn_textappearance_all_caps = 2131034124;
			
			// aapt resource value: 0x7f050007
			public const int ShowDisclaimer = 2131034119;
			
			// aapt resource value: 0x7f050008
			public const int ShowEula = 2131034120;
			
			static Boolean() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Boolean() {
			}
		}
	}
}
#pragma warning restore 1591
