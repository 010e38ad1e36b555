/*
 * Turns lists of MenuDesc values into Android menu items, adding an icon when one is set and
 * applying each item's show-as-action mode. The group variants first remove everything in the
 * target group, so calling them again replaces the group rather than adding to it.
 * EnableAndGreyMenuItem then enables or greys an item already built.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Renmevik.Component.ReporterLib;
using Google.Android.Material.Navigation;
using Square.Picasso;

namespace Renmevik.Application.EasyCapture
{
	public static class MenuBuilder
	{
		/// <summary>
		/// Describes one menu item; the builders here read only Id, Title, Icon and ShowAsAction.
		/// </summary>
		public struct MenuDesc
		{
			public int Id;
			public string Title;
			public ShowAsAction ShowAsAction;
			public int Icon;
			public long ChannelId;
			public string ChannelLogoUrl;

			public MenuDesc(int id, string title, int iconRes)
			{
				Id = id;
				Title = title;
				Icon = iconRes;
				ShowAsAction = ShowAsAction.Never;
				ChannelLogoUrl = string.Empty;
				ChannelId = 0L;
			}

			public MenuDesc(int id, string title, int iconRes, ShowAsAction showAsAction)
			{
				Id = id;
				Title = title;
				Icon = iconRes;
				ShowAsAction = showAsAction;
				ChannelLogoUrl = string.Empty;
				ChannelId = 0L;
			}

			/// <summary>
			/// Channel entries always use the subscriptions icon and also keep the logo URL and
			/// channel id.
			/// </summary>
			public MenuDesc(int id, string title, string channelLogoUrl, long channelId)
			{
				Id = id;
				Title = title;
				Icon = Resource.Drawable.ic_subscriptions_white_24dp;
				ShowAsAction = ShowAsAction.Never;
				ChannelLogoUrl = channelLogoUrl;
				ChannelId = channelId;
			}
		}

		public static void Build(Context context, IMenu menu, IEnumerable<MenuDesc> menuDescs)
		{
			foreach (var menuDesc in menuDescs)
			{
				var item = menu.Add(0, menuDesc.Id, 0, menuDesc.Title);

				// An Icon of 0 means the item gets no icon.
				if (menuDesc.Icon != 0)
				{
					item.SetIcon(UIHelper.GetDrawable(context, menuDesc.Icon));
				}

				item.SetShowAsAction(menuDesc.ShowAsAction);
			}
		}

		public static void BuildWithGroup(Context context, int groupid, IMenu menu, IEnumerable<MenuDesc> menuDescs)
		{
			menu.RemoveGroup(groupid);

			foreach (var menuDesc in menuDescs)
			{
				var item = menu.Add(groupid, menuDesc.Id, 0, menuDesc.Title);

				if (menuDesc.Icon != 0)
                {
					item.SetIcon(UIHelper.GetDrawable(context, menuDesc.Icon));
                }

                item.SetCheckable(true);
				item.SetShowAsAction(menuDesc.ShowAsAction);
			}
			// Each item is made checkable, then the group is made non-checkable, so no item shows as
			// checked (NavigationHelpers also unchecks the item picked).
			menu.SetGroupCheckable(groupid, false, true);
		}

		public static void BuildWithGroupInSubMenu(Context context, int groupid, IMenu menu, IEnumerable<MenuDesc> menuDescs, string subMenuLabel)
		{
			menu.RemoveGroup(groupid);
			// The submenu header is itself added to the group with item id 0, so the RemoveGroup
			// above also removes a previous submenu.
			var submenu = menu.AddSubMenu(groupid, 0, 0, subMenuLabel);

			foreach (var menuDesc in menuDescs)
			{
				// Items go into the submenu, not the top-level menu, but carry the same group id.
				var item = submenu.Add(groupid, menuDesc.Id, 0, menuDesc.Title);

				if (menuDesc.Icon != 0)
                {
					item.SetIcon(UIHelper.GetDrawable(context, menuDesc.Icon));
                }
				item.SetShowAsAction(menuDesc.ShowAsAction);
			}
		}

        public static void EnableAndGreyMenuItem(IMenu menu, int itemId, bool enabled, Android.Graphics.Color tintColor)
	    {
	        using (var item = menu.FindItem(itemId))
	        {
	            if (item != null)
	            {
	                item.SetEnabled(enabled);
	                // Only a VectorDrawable icon is tinted and faded; any other icon is left as it
	                // is, though the item is still enabled or disabled.
	                using (var icon = item.Icon as VectorDrawable)
	                {
	                    if (icon != null)
	                    {
	                        icon.SetColorFilter(new PorterDuffColorFilter(tintColor, PorterDuff.Mode.SrcAtop));
	                        // A disabled icon keeps 76 of 255 alpha, about 30% opacity.
	                        icon.Alpha = enabled ? 255 : 76;
	                    }
	                }
	            }
	        }
	    }
    }
}
