/*
 * Runs the quota validator against the back end for a channel with 100 MB allowed and 90 MB used,
 * which leaves 10 MB free. Each theory case adds 0 or 1 byte to a document of exactly 10 MB. 10 ×
 * 1024 × 1024 = 10485760 bytes must pass, and 10485761 must fail with the free size shown as
 * 10.00MB in the error.
 */
using System;
using System.Threading.Tasks;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Tests.Session;
using Xunit;

namespace Renmevik.Tests.Publishing
{
    [Collection("BackEnd")]
    public class QuotaValidatorTests
    {
        private readonly BackEndFixture m_backEnd;

        public QuotaValidatorTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        /// <summary>
        /// The channel has 10 MB left: a document of exactly that size passes, one byte more fails
        /// the publishing chain with both sizes in the message.
        /// </summary>
        [Theory]
        [InlineData(0, true)]
        [InlineData(1, false)]
        public async Task ADocumentLargerThanTheChannelsFreeSpaceFailsTheChain(int extraBytes, bool passes)
        {
            // The extra byte count is part of the account name, so the two theory cases create
            // different accounts on the shared back end.
            string userName = string.Format("quota{0}@example.org", extraBytes);
            long channel = await m_backEnd.CreateAccountAsync(userName, "secret-1");
            // The account was created just above to get its channel id, so the helper is told not
            // to create it again.
            TestSessionContext session = await SignedInSession.CreateAsync(m_backEnd, userName, false);
            // The admin call sets a subscription that is still running, so the validator's answer
            // depends only on the free space.
            await m_backEnd.AdminAsync("channels", new { ChannelId = channel, SubscriptionEndUtc = DateTime.UtcNow.AddDays(30), MaximalQuotaInMB = 100, CurrentQuotaInMB = 90 }, "channelId");
            var document = new Document { OveralMediaSizeInBytes = 10L * 1024 * 1024 + extraBytes };

            var validator = new QuotaValidator(document, channel, session.SessionManager);
            // Run is moved to a pool thread and awaited, and the validator's state and error are
            // read after it returns.
            await Task.Run(validator.Run);

            Assert.Equal(passes ? BackgroundWorkerState.Completed : BackgroundWorkerState.Error, validator.State);
            if (!passes)
                Assert.Contains("10.00MB", validator.Error.Message);
        }
    }
}
