/*
 * Checks that ActivationSettings keeps its account id only in encrypted form on disk and that the
 * persister reads it back. Stored values the class cannot turn into an id read as -1, and
 * EasyCaptureStrings formats its text from its resource. The settings file is written under
 * LocalApplicationData and deleted in a finally block, so a failing assertion leaves no file
 * behind for the next test.
 */
using System;
using System.IO;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Application.EasyCaptureBase.Resources;
using Renmevik.ViewModel;
using Xunit;

namespace Renmevik.Tests.AppBase
{
    // The settings persister writes under LocalApplicationData, which other tests move (XDG_DATA_HOME):
    // this class runs alone.
    [CollectionDefinition("AppBaseSettings", DisableParallelization = true)]
    public class AppBaseSettingsCollection
    {
    }

    /// <summary>
    /// Joins the non-parallel collection defined above, which it shares with the other settings
    /// tests writing to the same folder.
    /// </summary>
    [Collection("AppBaseSettings")]
    public class ActivationSettingsTests
    {
        [Fact]
        public void AccountIdIsStoredEncryptedAndReadBackThroughThePersister()
        {
            XmlVersionableSettingsPersister persister = new XmlVersionableSettingsPersister();
            // The file the persister writes, read directly so its raw content can be checked.
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ActivationSettings.xml");
            ActivationSettings settings = new ActivationSettings();
            settings.AccountId = 4242917;
            settings.DeviceId = "device-1";
            try
            {
                persister.SaveSettings(settings);
                string xml = File.ReadAllText(file);
                // The encrypted form must appear in the XML and the plain number must not.
                Assert.Contains(settings.EncryptedAccountId, xml);
                Assert.DoesNotContain("4242917", xml);

                // A separate load, so the values must come back from the file through decryption.
                ActivationSettings loaded = (ActivationSettings)persister.LoadSettings(typeof(ActivationSettings));
                Assert.Equal(4242917, loaded.AccountId);
                Assert.Equal("device-1", loaded.DeviceId);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Each stored value is one the getter cannot turn into an account id, and for every one of
        /// them it returns -1 instead of throwing.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("not base64 at all")]
        [InlineData("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA")]
        public void AMissingOrAlteredAccountIdReadsAsNoAccount(string stored)
        {
            ActivationSettings settings = new ActivationSettings();
            settings.EncryptedAccountId = stored;

            Assert.Equal(-1, settings.AccountId);
        }

        [Fact]
        public void StringsComeFromTheEmbeddedResource()
        {
            // The collection lists and pickers give it the count of an empty collection too.
            Assert.Equal("0 video", EasyCaptureStrings.IDS_1_VIDEOFormat(0));
        }
    }
}
