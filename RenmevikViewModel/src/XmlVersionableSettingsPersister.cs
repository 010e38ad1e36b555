using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using System.Windows.Threading;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// Saves and loads settings from XML files.
	/// </summary>
	public class XmlVersionableSettingsPersister : ViewModelBase, IVersionableSettingsPersister
	{
		#region Constructor
		/// <summary>
		/// Builds an instance of XmlVersionableSettingsPersister.
		/// </summary>
		public XmlVersionableSettingsPersister()
		{
			// Holds one auto-save timer per settings instance; an entry exists only between start
			// and stop.
			m_temporised = new Dictionary<IVersionableSettings, DispatcherTimer> ();
		}
		#endregion

		#region Logger

		public IComponentLogger Logger { get; set; }

		#endregion

		#region IVersionableSettingsPersister Members
		/// <summary>
		/// Loads the settings.
		/// </summary>
		/// <param name="settingsType">The type of the settings.</param>
		/// <returns>An instance of the class with its settings loaded.</returns>
		public IVersionableSettings LoadSettings(Type settingsType)
		{
			// Guard.ArgumentNull returns the checked value, so validation and the call fit on one
			// line.
			return DoLoadSettings(Guard.ArgumentNull("settingsType", settingsType));
		}

		/// <summary>
		/// Saves the settings
		/// </summary>
		/// <param name="settings">The settings.</param>
		public void SaveSettings(IVersionableSettings settings)
		{
			DoSaveSettings(Guard.ArgumentNull("settings", settings));
		}

		/// <summary>
		/// Starts the auto save operation on a specific settings instance.
		/// </summary>
		/// <param name="settings">The settings which should be saved when changing.</param>
		public void StartAutoSaveSettings(IVersionableSettings settings)
		{
			DoStartAutoSaveSettings(Guard.ArgumentNull("settings", settings));
		}

		/// <summary>
		/// Stops the auto save operation.
		/// </summary>
		/// <param name="settings">The settings.</param>
		public void StopAutoSaveSettings(IVersionableSettings settings)
		{
			DoStopAutoSaveSettings(Guard.ArgumentNull("settings", settings));
		}

		/// <summary>
		/// Checks that a settings file exists for a specific settings type.
		/// </summary>
		/// <param name="settingsType">The settings type.</param>
		/// <returns></returns>
		public bool SettingsExists(Type settingsType)
		{
			Guard.ArgumentNull("settingsType", settingsType);

			// Existence is decided by type name alone, so two settings types sharing a name in
			// different namespaces share one file.
			return File.Exists(GetSettingsFilePath(settingsType, false));
		}
		#endregion

		#region Private static functions
		/// <summary>
		/// Gets the settings file path.
		/// </summary>
		/// <param name="settingsType">The settings proper type. Can't pass the type as argument since can't retrieved the type with the type name concatenated with the namespace.</param>
		/// <param name="create">if set to <c>true</c> [create].</param>
		/// <returns>The pathfile of the specific path for the specific instance of the IVersionableSettings.</returns>
		private string GetSettingsFilePath(Type settingsType, bool create)
		{
			// The create flag is not used; the path is only computed and the folder is not
			// created.
			string rootFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			string rootFolderPath2 = System.IO.Path.Combine(rootFolderPath, GetSettingsFilename(settingsType));

			return rootFolderPath2;
		}

		/// <summary>
		/// Gets the settings file path.
		/// </summary>
		/// <param name="settings">The settings.</param>
		/// <param name="create">if set to <c>true</c> [create].</param>
		/// <returns>The pathfile of the specific path for the specific instance of the IVersionableSettings.</returns>
		private string GetSettingsFilePath(IVersionableSettings settings, bool create)
		{
			string rootFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			string rootFolderPath2 = System.IO.Path.Combine(rootFolderPath, GetSettingsFilename(settings));

			return rootFolderPath2;
		}

		/// <summary>
		/// Gets the settings filename.
		/// </summary>
		/// <param name="settingsType">The settings proper type. Can't pass the type as argument since can't retrieved the type with the type name concatenated with the namespace.</param>
		/// <returns></returns>
		static private string GetSettingsFilename(Type settingsType)
		{
			// For example, a type named AppSettings maps to AppSettings.xml under the local
			// application data folder.
			return settingsType.Name + ".xml";
		}

		/// <summary>
		/// Gets the settings filename.
		/// </summary>
		/// <param name="settings">The settings.</param>
		/// <returns></returns>
		static private string GetSettingsFilename(IVersionableSettings settings)
		{
			return settings.GetType( ).Name + ".xml";
		}
		#endregion

		#region Private functions
		/// <summary>
		/// Loads the settings.
		/// </summary>
		/// <param name="settingsType">The type of the settings.</param>
		/// <returns></returns>
		private IVersionableSettings DoLoadSettings(Type settingsType)
		{
			// Get settings XMLfile path
			string filePath = GetSettingsFilePath(settingsType, false);

			// Stays null when the file is missing or cannot be read, which falls through to a
			// fresh instance.
			IVersionableSettings settings = null;

			if (SettingsExists(settingsType) == true)
			{
				// Try loading!
				try
				{
					// Deserialized with the concrete type, so the file must have been written for
					// that same type.
					XmlSerializer serializer = new XmlSerializer(settingsType);
					using (FileStream stream = new FileStream(filePath, FileMode.Open))
						settings = (IVersionableSettings)serializer.Deserialize(stream);
				}
				catch (Exception ex)
				{
				  // A corrupt or unreadable file is logged and replaced by defaults instead of
				  // failing the load.
				  LogHelper.LogException(Logger, ex);
				}
			}

			// On any error, build a new one
			if (settings == null)
			{
				// Create an instance of the settings (by trying to use the default constructor)
				ConstructorInfo constructor = settingsType.GetConstructor(Type.EmptyTypes);
				if (constructor != null)
				{
					// The type must implement IVersionableSettings, or this cast throws
					// InvalidCastException.
					settings = (IVersionableSettings)constructor.Invoke(null);
				}
				else
				{
					// Reached only when the type has no public parameterless constructor;
					// XmlSerializer needs one as well.
					throw new NotSupportedException("You should provide a public constructor without argument for your settings class");
				}
			}

			// Set the default values
			settings.Validate();

			// Validate runs on both loaded and new instances, so callers always get an initialized
			// object.
			return settings;
		}

		/// <summary>
		/// Saves the settings
		/// </summary>
		/// <param name="settings">The settings.</param>
		private void DoSaveSettings(IVersionableSettings settings)
		{
			// FileMode.Create truncates any existing file, so a failed serialization can leave a
			// partial file.
			string filePath = GetSettingsFilePath(settings, true);
			try
			{
				using (FileStream stream = new FileStream(filePath, FileMode.Create))
				{
					using (TextWriter writer = new StreamWriter(stream))
					{
						XmlSerializer serializer = new XmlSerializer(settings.GetType());
						serializer.Serialize(writer, settings);
					}
				}
			}
			catch (Exception ex)
			{
				// Save failures are only logged; callers get no exception or result.
				LogHelper.LogException (Logger, ex);
			}
		}

		/// <summary>
		/// Starts the auto save settings.
		/// </summary>
		/// <param name="settings">The settings.</param>
		private void DoStartAutoSaveSettings(IVersionableSettings settings)
		{
			// Starting twice for the same instance is ignored, so the handler is never attached
			// twice.
			if (!m_temporised.ContainsKey(settings))
			{
				DispatcherTimer timer = new DispatcherTimer();
				// 200 milliseconds gathers a burst of property changes into one save.
				timer.Interval = new TimeSpan(0, 0, 0, 0, 200);
				timer.Tick += new EventHandler(Timer_Tick);
				// The tag lets the tick handler find the settings without a reverse dictionary
				// lookup.
				timer.Tag = settings;
				m_temporised.Add(settings, timer);

				settings.PropertyChanged += new PropertyChangedEventHandler(Settings_PropertyChanged);
			}
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			DispatcherTimer timer = sender as DispatcherTimer;
			if (timer != null)
			{
				SaveSettingsTemporised(timer);
			}
		}

		private void SaveSettingsTemporised(DispatcherTimer timer)
		{
			if (timer != null)
			{
				// Stopped first so the timer fires once per burst and restarts only on the next
				// change.
				timer.Stop();

				// A timer whose settings were already removed from the map no longer saves.
				if (m_temporised.ContainsValue(timer))
				{
					IVersionableSettings settings = (IVersionableSettings)timer.Tag;
					if (settings != null)
					{
						DoSaveSettings(settings);
					}
				}
			}
		}

		private void Settings_PropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			IVersionableSettings settings  = sender as IVersionableSettings;
			if (settings != null)
			{
				DispatcherTimer timer = null;
				if (m_temporised.TryGetValue(settings, out timer))
				{
					// A running timer is left alone, so changes during the delay do not extend it;
					// the save happens 200 ms after the first change.
					if (timer.IsEnabled == false)
						timer.Start();
				}
			}
		}

		/// <summary>
		/// Stops the auto save settings.
		/// </summary>
		/// <param name="settings">The settings.</param>
		private void DoStopAutoSaveSettings(IVersionableSettings settings)
		{
			// Unsubscribing with a new delegate works because delegates to the same method and
			// target compare equal.
			settings.PropertyChanged -= new PropertyChangedEventHandler(Settings_PropertyChanged);

			if (m_temporised.ContainsKey(settings))
			{
				DispatcherTimer timer = m_temporised[settings];
				// A pending save is flushed at once so changes made just before stopping are not
				// lost.
				if (timer != null && timer.IsEnabled == true)
				{
					SaveSettingsTemporised(timer);
				}
				// Removed after the flush, since SaveSettingsTemporised only saves timers still in
				// the map.
				m_temporised.Remove(settings);
			}
		}
		#endregion

		#region Private attributes
		Dictionary<IVersionableSettings, DispatcherTimer> m_temporised;
		#endregion
	}
}
