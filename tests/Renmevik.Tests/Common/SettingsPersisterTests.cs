/*
 * Defines a small settings class and checks that the XML persister saves it automatically soon
 * after a change and loads it back. The settings file goes in a fresh temporary folder.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using Renmevik.Common;
using Renmevik.ViewModel;
using Xunit;

namespace Renmevik.Tests.Common
{
    /// <summary>
    /// CommonTestSettings is also used as the notifying source in the BindableObject and weak event
    /// tests. Raise lets those tests send any property name, including "".
    /// </summary>
    public class CommonTestSettings : BindableObject, IVersionableSettings
    {
        private string m_name;
        public string Version { get; set; }
        public string Name
        {
            get { return m_name; }
            set { m_name = value; RaisePropertyChanged("Name"); }
        }
        /// <summary>
        /// Fills in Version "1" when it is missing. The test expects a first load with no file to
        /// return Version "1".
        /// </summary>
        public void Validate() { if (Version == null) Version = "1"; }
        public void Raise(string name) { RaisePropertyChanged(name); }
        /// <summary>
        /// Writes nothing into the SerializationInfo.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context) { }
    }

    public class SettingsPersisterTests
    {
        [Fact]
        public void AutoSaveWritesTheSettingsShortlyAfterAChangeAndLoadReadsThemBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "renmevik-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // On Unix, .NET resolves LocalApplicationData from XDG_DATA_HOME. Setting the variable
            // first points the settings file into the temporary folder, so the path below must be
            // computed after this line.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CommonTestSettings.xml");
            XmlVersionableSettingsPersister persister = new XmlVersionableSettingsPersister();
            CommonTestSettings settings = (CommonTestSettings)persister.LoadSettings(typeof(CommonTestSettings));
            Assert.Equal("1", settings.Version);

            // Starting, changing and stopping all run on the UI dispatcher.
            ExtendedDispatcher.Dispatcher.Invoke(() => persister.StartAutoSaveSettings(settings));
            ExtendedDispatcher.Dispatcher.Invoke(() => settings.Name = "saved");
            // Polls for the file every 20 ms for up to 100 tries, about 2 seconds, because the
            // save comes some time after the change.
            for (int i = 0; i < 100 && !File.Exists(file); i++)
                Thread.Sleep(20);
            ExtendedDispatcher.Dispatcher.Invoke(() => persister.StopAutoSaveSettings(settings));

            // A fresh load reads the file back, which shows the saved XML holds the new Name.
            Assert.Equal("saved", ((CommonTestSettings)persister.LoadSettings(typeof(CommonTestSettings))).Name);
            Directory.Delete(folder, true);
        }
    }
}
