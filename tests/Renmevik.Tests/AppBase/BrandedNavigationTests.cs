using System;
using System.Threading.Tasks;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Model.WebSession;
using Renmevik.Tests.Session;
using Xunit;

namespace Renmevik.Tests.AppBase
{
    [Collection("BackEnd")]
    public class BrandedNavigationTests
    {
        private readonly BackEndFixture m_backEnd;

        public BrandedNavigationTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        private sealed class BrandedNavigation : BrandedNavigationControllerBase
        {
            public BrandedNavigation(string productId) : base(new ProductInfo { ProductId = productId }, null, null) { }
        }

        [Fact]
        public async Task TheBrandsChannelsComeFromTheBackEndAndTheSelectedOneIsFoundInThem()
        {
            long first = await m_backEnd.CreateAccountAsync("brand-one@example.org", "pw");
            long second = await m_backEnd.CreateAccountAsync("brand-two@example.org", "pw");
            await m_backEnd.AdminAsync("brands", new { ProductId = "org.example.brand", ChannelIds = new[] { second, first } }, null);
            WebServiceClientMobileAdapter.ServerBaseUrl = m_backEnd.Server.BaseUrl;

            var navigation = new BrandedNavigation("org.example.brand");
            var other = new BrandedNavigation("org.example.unbranded");
            for (int i = 0; i < 200 && (navigation.ChannelList == null || other.ChannelList == null); i++)
                await Task.Delay(25);

            Assert.Equal(new[] { second, first }, navigation.ChannelList.ConvertAll(c => c.Id));
            Assert.Equal("brand-two@example.org", navigation.ChannelList[0].Name);
            Assert.Empty(other.ChannelList);
            // None of the list was selected: its first is.
            Assert.Equal("brand-two@example.org", navigation.CurrentChannelInfo.Name);
            navigation.ChannelId = first;
            Assert.Equal("brand-one@example.org", navigation.CurrentChannelInfo.Name);
        }
    }
}
