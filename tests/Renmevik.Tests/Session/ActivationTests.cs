/*
 * Covers device activation against the back end. Products are created with a device quota and give
 * back a public key, and accounts are created with or without a licence for a product. Activation
 * is requested either directly on the session manager or by ActivationViewModel when sign-in
 * finishes. The returned codes are verified with ActivationHelpers against the product's public
 * key and must carry the device, account and product. TestActivationSettings is a plain holder
 * that the view model writes the account id and serialized code into, so the tests can read and
 * alter them.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Renmevik.Common;
using Renmevik.DCPSecurity.Base;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.Session
{
    [Collection("BackEnd")]
    public class ActivationTests
    {
        private readonly BackEndFixture m_backEnd;

        public ActivationTests(BackEndFixture backEnd)
        {
            m_backEnd = backEnd;
        }

        private async Task<ISessionManager> SignInAsync(string userName, string password)
        {
            TestSessionContext session = m_backEnd.CreateSession();
            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, new LoginViewModel(session) { UserName = userName, Password = password }.Login));
            return session.SessionManager;
        }

        /// <summary>
        /// Both result and failure handlers are attached before the request, so an answer raised
        /// during the call is not missed. Handlers from earlier calls stay attached, but their Try
        /// methods on an already finished source do nothing.
        /// </summary>
        private static async Task<CreateActivationResult> ActivateAsync(ISessionManager sessionManager, string deviceId, Guid productId)
        {
            var done = new TaskCompletionSource<CreateActivationResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            sessionManager.CreateActivationResult += (s, r) => done.TrySetResult(r);
            sessionManager.CreateActivationFailed += (s, x) => done.TrySetException(x);
            sessionManager.CreateActivation(deviceId, "test device", productId);
            return await done.Task.WaitAsync(TimeSpan.FromSeconds(10));
        }

        [Fact]
        public async Task ALicensedAccountGetsASignedCodeForThisDeviceAndAccount()
        {
            Guid productId = Guid.NewGuid();
            // The second argument is the product's device quota, and the call returns the
            // product's public key as a string.
            string publicKey = await m_backEnd.CreateProductAsync(productId, 2);
            // A second product's key is used only to show that a code signed for one product fails
            // against another.
            string otherKey = await m_backEnd.CreateProductAsync(Guid.NewGuid(), 2);
            await m_backEnd.CreateAccountAsync("eve@example.org", "secret-5", productId);
            ISessionManager session = await SignInAsync("eve@example.org", "secret-5");
            Assert.True(session.UserInfo.HasLicense);

            CreateActivationResult result = await ActivateAsync(session, "device-1", productId);

            Assert.Equal(CreateActivationOperationStatusEnum.Success, result.OperationStatusFromInt);
            var helpers = new ActivationHelpers();
            // The code is verified with the product's public key alone, and the device, account
            // and product it carries must match the request.
            VerifyActivationCodeResult verified = helpers.VerifyActivationCode(result.ActivationCode, publicKey);
            Assert.Equal(VerifyActivationCodeOperationStatusEnum.Success, verified.OperationStatus);
            Assert.Equal("device-1", verified.DeviceId);
            Assert.Equal(session.UserInfo.AccountId, verified.AccountId);
            Assert.Equal(productId, verified.ProductId);
            // Another product's key, or a code altered by one character, does not verify.
            Assert.Equal(VerifyActivationCodeOperationStatusEnum.InvalidSignature, helpers.VerifyActivationCode(result.ActivationCode, otherKey).OperationStatus);
            // Swaps the first character for another letter (e becomes f, anything else becomes e),
            // so the altered code always differs in exactly one place.
            string altered = (result.ActivationCode[0] == 'e' ? "f" : "e") + result.ActivationCode.Substring(1);
            Assert.NotEqual(VerifyActivationCodeOperationStatusEnum.Success, helpers.VerifyActivationCode(altered, publicKey).OperationStatus);
        }

        [Fact]
        public async Task AnAccountWithoutALicenceIsRefused()
        {
            Guid productId = Guid.NewGuid();
            await m_backEnd.CreateProductAsync(productId, 2);
            await m_backEnd.CreateAccountAsync("fay@example.org", "secret-6");
            ISessionManager session = await SignInAsync("fay@example.org", "secret-6");
            Assert.False(session.UserInfo.HasLicense);

            CreateActivationResult result = await ActivateAsync(session, "device-1", productId);

            Assert.Equal(CreateActivationOperationStatusEnum.LicenseMissing, result.OperationStatusFromInt);
            Assert.Null(result.ActivationCode);
        }

        [Fact]
        public async Task TheLicenceActivatesNoMoreDevicesThanItsQuota()
        {
            Guid productId = Guid.NewGuid();
            // With a quota of 1 the first device succeeds and a second is refused, yet asking
            // again for the first still succeeds, so the quota counts distinct devices.
            await m_backEnd.CreateProductAsync(productId, 1);
            await m_backEnd.CreateAccountAsync("gus@example.org", "secret-7", productId);
            ISessionManager session = await SignInAsync("gus@example.org", "secret-7");

            Assert.Equal(CreateActivationOperationStatusEnum.Success, (await ActivateAsync(session, "device-1", productId)).OperationStatusFromInt);
            Assert.Equal(CreateActivationOperationStatusEnum.ActivationQuotaReached, (await ActivateAsync(session, "device-2", productId)).OperationStatusFromInt);
            // The device already activated gets its code again.
            Assert.Equal(CreateActivationOperationStatusEnum.Success, (await ActivateAsync(session, "device-1", productId)).OperationStatusFromInt);
        }
            /// <summary>
            /// The test never requests activation itself: the view model is set up before sign-in
            /// and must activate on its own when the licensed account signs in.
            /// </summary>
            [Fact]
        public async Task SigningInALicensedAccountActivatesTheDeviceThroughTheActivationViewModel()
        {
            Guid productId = Guid.NewGuid();
            string publicKey = await m_backEnd.CreateProductAsync(productId, 2);
            await m_backEnd.CreateAccountAsync("ida@example.org", "secret-9", productId);
            TestSessionContext session = m_backEnd.CreateSession();
            var settings = new TestActivationSettings();
            var activation = new ActivationViewModel(session)
            {
                ActivationProductId = productId, ActivationProductPublicKey = publicKey, DeviceId = "device-1", ActivationSettings = settings,
            };
            // ActivateFinished completes this source with its status; the wait below fails after
            // ten seconds if the event never fires.
            var finished = new TaskCompletionSource<CreateActivationOperationStatusEnum>(TaskCreationOptions.RunContinuationsAsynchronously);
            activation.ActivateFinished += (s, status) => finished.TrySetResult(status);

            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, new LoginViewModel(session) { UserName = "ida@example.org", Password = "secret-9" }.Login));

            Assert.Equal(CreateActivationOperationStatusEnum.Success, await finished.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            Assert.Equal(session.SessionManager.UserInfo.AccountId, settings.AccountId);
            Assert.False(string.IsNullOrEmpty(settings.SerializedActivationCode));
            Assert.False(activation.IsActivationNeeded());
            // For a feature id that was never issued, IsFeatureActivated must give Guid.Empty.
            Assert.Equal(Guid.Empty, activation.IsFeatureActivated(Guid.NewGuid(), publicKey, settings.AccountId));

            // A code issued for another account, or one that the product's key does not verify,
            // needs a new activation; logging out drops the code.
            settings.AccountId = settings.AccountId + 1000;
            Assert.True(activation.IsActivationNeeded());
            settings.AccountId = session.SessionManager.UserInfo.AccountId;
            // With the account id restored, swapping in another product's public key makes the
            // stored code fail to verify.
            activation.ActivationProductPublicKey = await m_backEnd.CreateProductAsync(Guid.NewGuid(), 1);
            Assert.True(activation.IsActivationNeeded());
            session.SessionManager.Logout();
            // Logout must leave the stored code as an empty string, not null.
            Assert.Equal(string.Empty, settings.SerializedActivationCode);
        }

        [Fact]
        public async Task WithoutALicenceNoActivationIsRequested()
        {
            Guid productId = Guid.NewGuid();
            string publicKey = await m_backEnd.CreateProductAsync(productId, 2);
            await m_backEnd.CreateAccountAsync("joe@example.org", "secret-10");
            TestSessionContext session = m_backEnd.CreateSession();
            var settings = new TestActivationSettings();
            var activation = new ActivationViewModel(session)
            {
                ActivationProductId = productId, ActivationProductPublicKey = publicKey, DeviceId = "device-1", ActivationSettings = settings,
            };
            // ActivateFinished would set this flag; it must stay false, because an account without
            // a licence gets no activation request.
            bool activated = false;
            activation.ActivateFinished += (s, status) => activated = true;

            Assert.True(await BackEndFixture.SignInAsync(session.SessionManager, new LoginViewModel(session) { UserName = "joe@example.org", Password = "secret-10" }.Login));

            Assert.False(activation.IsActivationNeeded());
            Assert.False(activated);
            Assert.True(string.IsNullOrEmpty(settings.SerializedActivationCode));
        }
    }

    /// <summary>
    /// Plain auto-properties: the view model reads and writes them, and the tests change AccountId
    /// directly to force a mismatch.
    /// </summary>
    public class TestActivationSettings : BindableObject, IActivationSettings
    {
        public int AccountId { get; set; }
        public string DeviceId { get; set; }
        public string SerializedActivationCode { get; set; }
        public DateTime ActivationRequestTime { get; set; }
    }
}
