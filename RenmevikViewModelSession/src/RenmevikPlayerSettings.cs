using System;
using Renmevik.Common;

namespace Renmevik.ViewModel.Session
{
  /// <summary>Interface for sharing single point renmevik player settings</summary>
  public class RenmevikPlayerSettings : BindableObject, IRenmevikPlayerSettings, IVersionableSettings
  {
    #region keys for storing/reading settings from the persistent storage

    private const string CHANNELID_OPTION_KEY = "channelIdKey";

    private const string LATEST_VERSION = "1.0";

    #endregion keys for storing/reading settings from the persistent storage


    // XMLSerializable => has to be default constructible
    public RenmevikPlayerSettings()
    {
      // We start with the latest version
      m_version = LATEST_VERSION;

      // Read settings
      ReadSettings();
    }

    /// <summary>Id of the catalog to use</summary>
    public long ChannelId
    {
      get { return m_channelId; }
      set 
      { 
        m_channelId = value;
        RaisePropertyChanged("ChannelId");
      }
    }
    
    /// <summary>Version of the settings used</summary>
    public string Version
    {
      get { return m_version; }
      set { m_version = value; }
    }

    // Upgrade the settings structure to the new version
    public void Validate()
    {
      // Create current version
      Version crtVersion = new Version(Version);
      Version latestVersion = new Version(LATEST_VERSION);

      // NOTE: no patch to apply in this version... Version is forced to latest version

      // Upgrade
      Version = LATEST_VERSION;
    }

    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      info.AddValue(CHANNELID_OPTION_KEY, m_channelId);
      info.AddValue("Version", m_version);
    }

    private void ReadSettings()
    {
      // No serialization settings for now
    }

    /// <summary>
    /// Zero until set; nothing is loaded from storage.
    /// </summary>
    private long m_channelId;
    private string m_version = LATEST_VERSION;
  }
}
