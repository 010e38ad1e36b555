/*
 * Checks that a ManageAccount permalink carries the app's tracking info as JSON in its
 * permaLinkSource query parameter.
 */
using System;
using System.Text.Json;
using Renmevik.Common.Statistics;
using Renmevik.Library.Web;
using Xunit;

namespace Renmevik.Tests.Common
{
    public class AppTrackingInfoTests
    {
        [Fact]
        public void PermaLinkCarriesTheAppKindEditionAndVersion()
        {
            AppTrackingInfoBase info = new AppTrackingInfoBase(StatisticsAppType.AndroidStore) { Edition = "com.example.app", AppVersion = "2.1" };
            string url = new PermaLinkBuilder(true).BuildPermaLink(PermaLinkTarget.ManageAccount, info);

            string query = new Uri(url).Query;
            // Takes everything from just after "permaLinkSource=" to the end of the query, which
            // assumes it is the last parameter, and unescapes it before parsing the JSON.
            string source = Uri.UnescapeDataString(query.Substring(query.IndexOf("permaLinkSource=") + "permaLinkSource=".Length));
            JsonElement sent = JsonDocument.Parse(source).RootElement;
            // AppType travels as the enum member name, not as its number.
            Assert.Equal("AndroidStore", sent.GetProperty("AppType").GetString());
            Assert.Equal("com.example.app", sent.GetProperty("Edition").GetString());
            Assert.Equal("2.1", sent.GetProperty("AppVersion").GetString());
        }
    }
}
