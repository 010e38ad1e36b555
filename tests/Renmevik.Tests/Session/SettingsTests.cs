/*
 * Tests that two settings types survive a save and a reload through
 * XmlVersionableSettingsPersister. Each test instance points XDG_DATA_HOME at a new temporary
 * folder in its constructor. Dispose puts the previous value back and deletes the folder. Because
 * an environment variable belongs to the whole process, the collection turns off parallel runs.
 */
using System;
using System.IO;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using Xunit;

namespace Renmevik.Tests.Session
{
    /// <summary>The settings file folder is an environment setting: these tests run alone.</summary>
    [CollectionDefinition("SessionSettings", DisableParallelization = true)]
    public class SessionSettingsCollection { }

    [Collection("SessionSettings")]
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes. xUnit makes a new instance for each
        /// test, so every test gets its own folder.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "renmevik-session-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor sets the variable, so this holds the
        /// outside value, or null if it was unset. Setting null in Dispose removes the variable.
        /// </summary>
        private readonly string m_previous = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public SettingsTests()
        {
            Directory.CreateDirectory(m_folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_previous);
            // The delete is recursive, so the settings files written by the test go with the
            // folder.
            Directory.Delete(m_folder, true);
        }

        [Fact]
        public void EasyCaptureAndPlayerSettingsPersistAndReload()
        {
            var persister = new XmlVersionableSettingsPersister();
            var capture = (EasyCaptureSettings)persister.LoadSettings(typeof(EasyCaptureSettings));
            capture.ShowHelp = false;
            capture.MaxLivePreviewDelay = 12;
            capture.CurrentDCPRefString = "1/2/3";
            capture.DefaultDownloadToCollection = 7;
            // Each settings type is loaded and saved on its own, so the second save must not
            // overwrite the first type's values.
            persister.SaveSettings(capture);
            var player = (RenmevikPlayerSettings)persister.LoadSettings(typeof(RenmevikPlayerSettings));
            player.ChannelId = 42;
            persister.SaveSettings(player);

            // New persister instances make the values come from disk, not from state held by the
            // first persister.
            var reloaded = (EasyCaptureSettings)new XmlVersionableSettingsPersister().LoadSettings(typeof(EasyCaptureSettings));
            var reloadedPlayer = (RenmevikPlayerSettings)new XmlVersionableSettingsPersister().LoadSettings(typeof(RenmevikPlayerSettings));

            Assert.False(reloaded.ShowHelp);
            Assert.Equal(12, reloaded.MaxLivePreviewDelay);
            Assert.Equal("1/2/3", reloaded.CurrentDCPRefString);
            Assert.Equal(7, reloaded.DefaultDownloadToCollection);
            // The reloaded settings keep the saved Version.
            Assert.Equal(capture.Version, reloaded.Version);
            Assert.Equal(42, reloadedPlayer.ChannelId);
        }
    }
}
