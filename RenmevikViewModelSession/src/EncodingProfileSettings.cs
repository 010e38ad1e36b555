using Renmevik.DCPSecurity.Base;

namespace Renmevik.ViewModel.Session
{
  public class EncodingProfileSettings : Common.BindableObject, IEncodingProfileSettings
  {
    #region keys for storing/reading settings from the persistent storage
    /// <summary>
    /// These keys are declared but not read, because ReadSettings does nothing, so every value
    /// keeps its constructor default.
    /// </summary>
    private const string ENCODING_PROFILE_KEY = "Profile";

    private const string ENCODING_WIDTH_KEY = "Width";
    private const string ENCODING_HEIGHT_KEY = "Height";
    private const string ENCODING_FRAMERATE_KEY = "FrameRate";
    private const string ENCODING_BITRATEFACTOR_KEY = "BitrateFactor";
    #endregion

    /// <summary>Default constructor</summary>
    /// <param name="keyBase">Derived class can use this parameter to pass its own key to be used in the settings registry</param>
    public EncodingProfileSettings(string keyBase, EncodingProfileEnum defaultProfile = EncodingProfileEnum.iFrame, float defaultBitrateFactor = 1.0f)
    {
      m_keyBase = keyBase;
      m_profile = defaultProfile;
      // Assigning in the constructor overrides the field initialisers, so the caller's defaults
      // win.
      m_bitrateFactor = defaultBitrateFactor;
      ReadSettings();
    }

    /// <summary>Encoding profile used to Export/Save video</summary>
    public EncodingProfileEnum EncodingProfile
    {
      get { return m_profile; }
      set
      {
        m_profile = value;
        RaisePropertyChanged("EncodingProfile");
      }
    }

    /// <summary>The width to be used when encoding custom resolution</summary>
    public int EncodingWidth
    {
      // Width, height and frame rate stay 0 until set; they apply to custom-resolution encoding.
      get { return m_encodingWidth; }
      set
      {
        m_encodingWidth = value;
        RaisePropertyChanged("EncodingWidth");
      }
    }

    /// <summary>The height to be used when encoding custom resolution</summary>
    public int EncodingHeight
    {
      get { return m_encodingHeight; }
      set
      {
        m_encodingHeight = value;
        RaisePropertyChanged("EncodingHeight");
      }
    }

    /// <summary>The framerate to be used when encoding custom resolution</summary>
    public int EncodingFrameRate
    {
      get { return m_encodingFrameRate; }
      set
      {
        m_encodingFrameRate = value;
        RaisePropertyChanged("EncodingFrameRate");
      }
    }

    /// <summary>The bitrate Multiplier to be used when encoding video</summary>
    public float BitrateFactor
    {
      get { return m_bitrateFactor; }
      set
      {
        m_bitrateFactor = value;
        // The notification name is the storage key "BitrateFactor", which matches the property
        // name, so bindings still update.
        RaisePropertyChanged(ENCODING_BITRATEFACTOR_KEY);
      }
    }

    /// <summary>Reads all settings from persistent storage</summary>
    public void ReadSettings()
    {
    }

    #region private fields

    /// <summary>Base path used to store settings in persistent storage</summary>
    private string m_keyBase;

    /// <summary>The width to be used when encoding custom resolution</summary>
    private int m_encodingWidth;

    /// <summary>The height to be used when encoding custom resolution</summary>
    private int m_encodingHeight;

    /// <summary>The frameRate to be used when encoding custom resolution</summary>
    private int m_encodingFrameRate;

    /// <summary>Encoding profile used to Export/Save video</summary>
    private EncodingProfileEnum m_profile = EncodingProfileEnum.iFrame;
    
    /// <summary>The bitrate Multiplier to be used when encoding custom resolution</summary>
    private float m_bitrateFactor = 1.0f;

    #endregion
  }
}
