/*
 * Checks that LoginSettings writes its password and automatic-login id only in encrypted form and
 * that every field reads back through the persister. It also checks that clearing the
 * automatic-login id clears its encrypted copy too. The file under LocalApplicationData is read
 * raw to look for the plain secrets, and it is deleted in the finally block.
 */
using System;
using System.IO;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.ViewModel;
using Xunit;

namespace Renmevik.Tests.AppBase
{
    [Collection("AppBaseSettings")]
    public class LoginSettingsTests
    {
        [Fact]
        public void TheAccountIsStoredWithItsSecretsEncryptedAndReadBackThroughThePersister()
        {
            XmlVersionableSettingsPersister persister = new XmlVersionableSettingsPersister();
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LoginSettings.xml");
            LoginSettings settings = new LoginSettings { Username = "kim@example.org", Password = "s3cret-pw", AutomaticLoginId = "auto-7f3a", AccountId = 12, PersonalChannelId = 40 };
            // Called before saving; the test then expects DefaultChannel to read back as the
            // personal channel id, 40.
            settings.SetDefaultValueForChannelAndCollection();
            try
            {
                persister.SaveSettings(settings);
                string xml = File.ReadAllText(file);
                // Neither secret may appear in plain text anywhere in the written XML.
                Assert.DoesNotContain("s3cret-pw", xml);
                Assert.DoesNotContain("auto-7f3a", xml);

                LoginSettings loaded = (LoginSettings)persister.LoadSettings(typeof(LoginSettings));
                Assert.Equal("kim@example.org", loaded.Username);
                Assert.Equal("s3cret-pw", loaded.Password);
                Assert.Equal("auto-7f3a", loaded.AutomaticLoginId);
                Assert.Equal(12, loaded.AccountId);
                Assert.Equal(40, loaded.DefaultChannel);

                // Setting the plain value to null must also leave the encrypted property null.
                loaded.AutomaticLoginId = null;
                Assert.Null(loaded.EncryptedAutomaticLoginId);
                Assert.Null(loaded.AutomaticLoginId);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
