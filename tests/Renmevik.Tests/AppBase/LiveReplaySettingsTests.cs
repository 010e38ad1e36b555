/*
 * Checks that the event-button settings survive a save and load of LiveReplaySettings through the
 * XML persister. Settings are loaded first, so whatever the file already holds is the starting
 * point. Then the event button's label, colour, preroll and duration are changed, saved, and read
 * back into a new object. The file under LocalApplicationData is deleted in the finally block
 * whether or not the assertions pass.
 */
using System;
using System.IO;
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel;
using Xunit;

namespace Renmevik.Tests.AppBase
{
    [Collection("AppBaseSettings")]
    public class LiveReplaySettingsTests
    {
        [Fact]
        public void TheEventButtonSetOnTheEventSettingsScreenIsKeptWhenLiveReplaySavesItsSettings()
        {
            XmlVersionableSettingsPersister persister = new XmlVersionableSettingsPersister();
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LiveReplaySettings.xml");
            LiveReplaySettings settings = (LiveReplaySettings)persister.LoadSettings(typeof(LiveReplaySettings));
            settings.EventButton.Label = "Goal";
            settings.EventButton.Color = ColorTag.Red;
            settings.EventButton.Preroll = TimeSpan.FromSeconds(7);
            settings.EventButton.Duration = TimeSpan.FromSeconds(12);
            try
            {
                persister.SaveSettings(settings);

                // A separately loaded object, so each value checked must have been written to and
                // read from the file.
                LiveReplaySettings loaded = (LiveReplaySettings)persister.LoadSettings(typeof(LiveReplaySettings));
                Assert.Equal("Goal", loaded.EventButton.Label);
                Assert.Equal(ColorTag.Red, loaded.EventButton.Color);
                Assert.Equal(TimeSpan.FromSeconds(7), loaded.EventButton.Preroll);
                Assert.Equal(TimeSpan.FromSeconds(12), loaded.EventButton.Duration);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
