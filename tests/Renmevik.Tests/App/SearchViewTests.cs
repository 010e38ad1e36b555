using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using ImageButton = Android.Widget.ImageButton;
using Renmevik.Application.EasyCapture;
using Xunit;

namespace Renmevik.Tests.App
{
	public class SearchViewTests
	{
		/// <summary>
		/// The tagger's search field reports what the user types, not the text the view model
		/// puts back in it, and its close button ends the search.
		/// </summary>
		[Fact]
		public void TypedTextIsReportedTextSetFromTheModelIsNotAndCloseEndsTheSearch()
		{
			if (Android.Content.Res.Resources.ResourceDirectory == null)
				Android.Content.Res.Resources.ResourceDirectory = Path.Combine(AppContext.BaseDirectory, "Resources");
			var view = new SearchView(new Context());
			var updates = new List<string>();
			var done = new List<bool>();
			view.SearchTextUpdated += updates.Add;
			view.SearchTextDone += done.Add;
			view.RegisterUIEventHandlers(true);

			view.EditText.Text = "goal";
			view.SetText("corner");
			view.FindViewById<ImageButton>(Resource.Id.searchViewCloseButton).PerformClick();

			Assert.Equal(new[] { "goal" }, updates);
			Assert.Equal("corner", view.EditText.Text);
			Assert.Equal(new[] { true }, done);
		}
	}
}
