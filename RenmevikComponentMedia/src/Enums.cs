namespace Renmevik.Component.Media
{
    #region CaptureDeviceEnumeratorKindEnum
    public enum CaptureDeviceEnumeratorKindEnum
    {
        All,
        Local,
        IPCamera,
        Data,
        /// <summary>
        /// The names the factories and view models give the same kinds.
        /// </summary>
        SourceCaptureDevice = Local,
        LocalDevices = Local,
        IPCaptureDevice = IPCamera,
        IPDevices = IPCamera,
        IPCapture = IPCamera,
        Unified_Media_Foundation_Video_Target_IP_Capture = IPCamera,
        DataCaptureDevice = Data,
    }
    #endregion

    #region CaptureDocumentOutputNodeType
    /// <summary>
    /// Specifies the capture-type of a CaptureDocument (for an outputNode).
    /// </summary>
    public enum CaptureDocumentOutputNodeType
    {
        /// <summary>
        /// Video and Audio are bit flags; VideoAudio equals 3, and Data equals 4.
        /// </summary>
        None = 0,
        Video = 1,
        Audio = 2,
        VideoAudio = Video | Audio,
        Data = 4
    };
    #endregion

    /// <summary>
    /// The values are explicit, so reordering the names does not change stored numbers.
    /// </summary>
    public enum DataDeviceModel
    {
        TagHeuerPocketPro = 0,
        SuntooMoveSense = 1,
        AsiFieldWiz = 2,
        Unknown = 3,
        /// <summary>
        /// The names the data capture templates use.
        /// </summary>
        WahooMoveSense = SuntooMoveSense,
        UNKNOWN = Unknown
    }

    public enum CommunicationError
    {
        None,
        ConnectionFailed,
        UnexpectedDisconnect,
        IncompatibleVersion
    }

    public enum CommunicationSupport
    {
        Initializing,
        NotAvailable,
        Supported,
        BLE_Unsupported,
        BLE_PoweredOff,
        BLE_Unauthorized,
        WIFI_PoweredOff
    }
}
