using System;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// IVersionableSettingsPersister manages the storage of versionable settings in a storage mechanism, such as isolated storage, local storage, remote storage.
	/// It provides event raising mechanism for everryone to know when teh settings have been changed. (It's a behavior).
	/// </summary>
	public interface IVersionableSettingsPersister : IViewModelBase
	{
		/// <summary>
		/// Loads the settings.
		/// </summary>
		/// <param name="settingsType">The type of the settings.</param>
		/// <returns>An instance of the <see cref="IVersionableSettings"/> with its settings loaded.</returns>
		IVersionableSettings LoadSettings(Type settingsType);

		/// <summary>
		/// Saves the settings
		/// </summary>
		/// <param name="settings">The settings.</param>
		void SaveSettings(IVersionableSettings settings);

		/// <summary>
		/// Starts the auto save operation on a specific settings instance.
		/// </summary>
		/// <param name="settings">The settings which should be saved when changing.</param>
		void StartAutoSaveSettings(IVersionableSettings settings);

		/// <summary>
		/// Stops the auto save operation.
		/// </summary>
		/// <param name="settings">The settings.</param>
		void StopAutoSaveSettings(IVersionableSettings settings);

		/// <summary>
		/// Checks that a settings file exists for a specific settings type.
		/// </summary>
		/// <param name="settingsType">The settings type.</param>
		bool SettingsExists(Type settingsType);
	}
}
