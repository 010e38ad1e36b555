/*
 * Exposes localized text as static string properties, each of which fetches one named entry
 * through ResourceManager.GetString for the culture held in _resourceCulture. Every getter
 * performs its lookup again on each read and stores nothing, so a change to _resourceCulture
 * applies to the next read of any property. The key passed to GetString is a string literal that
 * matches the property's own name, and a lookup finds text only when the resource data holds an
 * entry under exactly that key. No property depends on another or on the order of reads, and
 * ResourceManager and _resourceCulture are the only state they share.
 */
namespace Renmevik.Application.EasyCaptureBase.Resources
{
    #region strings
    public partial class EasyCaptureStrings
    {
        /// <summary>
        /// Public, static and get-only, so callers can use it like a constant but receive text
        /// resolved at read time. A caller that keeps the returned string keeps the text of the
        /// culture that was in force when it was read, and does not see a later culture change.
        /// </summary>
        public static string IDS_IFRAME_RECORDING_PROFILE_TITLE
        {
            // Only a getter exists. The text can change only through the resource data or
            // _resourceCulture, never by assignment through this property.
            get
            {
                // The literal key is matched against resource entry names, so its spelling must
                // match the stored entry exactly. Renaming the property does not change the key,
                // and editing the literal without also updating the resources leaves this lookup
                // with no entry to find.
                return ResourceManager.GetString("IDS_IFRAME_RECORDING_PROFILE_TITLE", _resourceCulture);
            }
        }

        /// <summary>
        /// Properties are not kept in alphabetical order here. Their position has no effect on
        /// lookup, so a new property can be added anywhere in the class.
        /// </summary>
        public static string IDS_HINT_TYPESOMETEXT
        {
            get
            {
                return ResourceManager.GetString("IDS_HINT_TYPESOMETEXT", _resourceCulture);
            }
        }

        /// <summary>
        /// The _CANCELED and _FAILED keys are two independent entries. Each is fetched on its own,
        /// and nothing links one to the other.
        /// </summary>
        public static string IDS_IMPORTFROMGALLERY_CANCELED
        {
            get
            {
                return ResourceManager.GetString("IDS_IMPORTFROMGALLERY_CANCELED", _resourceCulture);
            }
        }

        public static string IDS_IMPORTFROMGALLERY_FAILED
        {
            get
            {
                return ResourceManager.GetString("IDS_IMPORTFROMGALLERY_FAILED", _resourceCulture);
            }
        }

        /// <summary>
        /// The numbered INTRO keys (TEXT1 to TEXT4 and TITLE1 to TITLE4) are eight separate
        /// entries. Nothing here builds a key from a number, so a fifth text or title would need
        /// its own property and its own resource entry.
        /// </summary>
        public static string IDS_INTRO_TEXT1
        {
            get
            {
                return ResourceManager.GetString("IDS_INTRO_TEXT1", _resourceCulture);
            }
        }

        public static string IDS_INTRO_TEXT2
        {
            get
            {
                return ResourceManager.GetString("IDS_INTRO_TEXT2", _resourceCulture);
            }
        }

        public static string IDS_INTRO_TEXT3
        {
            get
            {
                return ResourceManager.GetString("IDS_INTRO_TEXT3", _resourceCulture);
            }
        }

        public static string IDS_INTRO_TEXT4
        {
            get
            {
                return ResourceManager.GetString("IDS_INTRO_TEXT4", _resourceCulture);
            }
        }

        public static string IDS_INTRO_TITLE1
        {
            get
            {
                return ResourceManager.GetString("IDS_INTRO_TITLE1", _resourceCulture);
            }
        }

        public static string IDS_INTRO_TITLE2
        {
            get
            {
                return ResourceManager.GetString("IDS_INTRO_TITLE2", _resourceCulture);
            }
        }

        public static string IDS_INTRO_TITLE3
        {
            get
            {
                return ResourceManager.GetString("IDS_INTRO_TITLE3", _resourceCulture);
            }
        }

        public static string IDS_INTRO_TITLE4
        {
            get
            {
                return ResourceManager.GetString("IDS_INTRO_TITLE4", _resourceCulture);
            }
        }

        /// <summary>
        /// Most keys from here through IDS_IPC_X_TITLE carry the IDS_IPC_ prefix, mixed with
        /// IDS_RTSP_, IDS_SHAREDCAMERA_ and other prefixes. A prefix only groups names, and the
        /// lookup is the same for all of them.
        /// </summary>
        public static string IDS_IPC_ADD
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_ADD", _resourceCulture);
            }
        }

        public static string IDS_IPC_ADD_CAMERA
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_ADD_CAMERA", _resourceCulture);
            }
        }

        public static string IDS_IPC_ADD_RTSPFEED
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_ADD_RTSPFEED", _resourceCulture);
            }
        }

        public static string IDS_IPC_CAMERAID
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_CAMERAID", _resourceCulture);
            }
        }

        public static string IDS_IPC_RTSPFEEDID
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_RTSPFEEDID", _resourceCulture);
            }
        }

        public static string IDS_IPC_CHOOSE_MESSAGE
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_CHOOSE_MESSAGE", _resourceCulture);
            }
        }

        public static string IDS_CONNECTING_CAMERA
        {
            get
            {
                return ResourceManager.GetString("IDS_CONNECTING_CAMERA", _resourceCulture);
            }
        }

        public static string IDS_SHAREDCAMERA_SECTION
        {
            get
            {
                return ResourceManager.GetString("IDS_SHAREDCAMERA_SECTION", _resourceCulture);
            }
        }

        public static string IDS_NETWORKCAMERA_SECTION
        {
            get
            {
                return ResourceManager.GetString("IDS_NETWORKCAMERA_SECTION", _resourceCulture);
            }
        }

        public static string IDS_RTSPFEED_SECTION
        {
            get
            {
                return ResourceManager.GetString("IDS_RTSPFEED_SECTION", _resourceCulture);
            }
        }

        public static string IDS_IPSOURCES_TITLE
        {
            get
            {
                return ResourceManager.GetString("IDS_IPSOURCES_TITLE", _resourceCulture);
            }
        }

        public static string IDS_IPSOURCES_CAPTION
        {
            get
            {
                return ResourceManager.GetString("IDS_IPSOURCES_CAPTION", _resourceCulture);
            }
        }

        public static string IDS_SHAREDCAMERA_FOOTER
        {
            get
            {
                return ResourceManager.GetString("IDS_SHAREDCAMERA_FOOTER", _resourceCulture);
            }
        }

        public static string IDS_IPSOURCE_ADD
        {
            get
            {
                return ResourceManager.GetString("IDS_IPSOURCE_ADD", _resourceCulture);
            }
        }

        public static string IDS_SHAREDCAMERATUTO_TITLE
        {
            get
            {
                return ResourceManager.GetString("IDS_SHAREDCAMERATUTO_TITLE", _resourceCulture);
            }
        }

        public static string IDS_SHAREDCAMERATUTO_TWODEVICES
        {
            get
            {
                return ResourceManager.GetString("IDS_SHAREDCAMERATUTO_TWODEVICES", _resourceCulture);
            }
        }

        public static string IDS_SHAREDCAMERATUTO_WLAN
        {
            get
            {
                return ResourceManager.GetString("IDS_SHAREDCAMERATUTO_WLAN", _resourceCulture);
            }
        }

        public static string IDS_SHAREDCAMERATUTO_OTHERDEVICE
        {
            get
            {
                return ResourceManager.GetString("IDS_SHAREDCAMERATUTO_OTHERDEVICE", _resourceCulture);
            }
        }

        public static string IDS_SHAREDCAMERATUTO_LAUNCH
        {
            get
            {
                return ResourceManager.GetString("IDS_SHAREDCAMERATUTO_LAUNCH", _resourceCulture);
            }
        }

        public static string IDS_SHAREDCAMERATUTO_ORIENTATION
        {
            get
            {
                return ResourceManager.GetString("IDS_SHAREDCAMERATUTO_ORIENTATION", _resourceCulture);
            }
        }

        public static string IDS_SHAREDCAMERATUTO_SELECT
        {
            get
            {
                return ResourceManager.GetString("IDS_SHAREDCAMERATUTO_SELECT", _resourceCulture);
            }
        }

        public static string IDS_SHAREDCAMERATUTO_START
        {
            get
            {
                return ResourceManager.GetString("IDS_SHAREDCAMERATUTO_START", _resourceCulture);
            }
        }

        public static string IDS_SHAREDCAMERATUTO_THISDEVICE
        {
            get
            {
                return ResourceManager.GetString("IDS_SHAREDCAMERATUTO_THISDEVICE", _resourceCulture);
            }
        }

        public static string IDS_SHAREDCAMERATUTO_SCAN
        {
            get
            {
                return ResourceManager.GetString("IDS_SHAREDCAMERATUTO_SCAN", _resourceCulture);
            }
        }

        public static string IDS_SHAREDCAMERATUTO_ADD
        {
            get
            {
                return ResourceManager.GetString("IDS_SHAREDCAMERATUTO_ADD", _resourceCulture);
            }
        }

        public static string IDS_IPC_CHOOSERTSPFEED_MESSAGE
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_CHOOSERTSPFEED_MESSAGE", _resourceCulture);
            }
        }

        public static string IDS_IPC_CONNECTION_SETTINGS
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_CONNECTION_SETTINGS", _resourceCulture);
            }
        }

        public static string IDS_LIVEDELAY_TITLE_SETTINGS
        {
            get
            {
                return ResourceManager.GetString("IDS_LIVEDELAY_TITLE_SETTINGS", _resourceCulture);
            }
        }

        public static string IDS_LIVEDELAY_MSG_SETTINGS
        {
            get
            {
                return ResourceManager.GetString("IDS_LIVEDELAY_MSG_SETTINGS", _resourceCulture);
            }
        }

        public static string IDS_LIVEDELAY_SMALL_SETTINGS
        {
            get
            {
                return ResourceManager.GetString("IDS_LIVEDELAY_SMALL_SETTINGS", _resourceCulture);
            }
        }

        public static string IDS_LIVEDELAY_MEDIUM_SETTINGS
        {
            get
            {
                return ResourceManager.GetString("IDS_LIVEDELAY_MEDIUM_SETTINGS", _resourceCulture);
            }
        }

        public static string IDS_LIVEDELAY_LARGE_SETTINGS
        {
            get
            {
                return ResourceManager.GetString("IDS_LIVEDELAY_LARGE_SETTINGS", _resourceCulture);
            }
        }

        public static string IDS_BITRATE_LOW_SETTINGS
        {
            get
            {
                return ResourceManager.GetString("IDS_BITRATE_LOW_SETTINGS", _resourceCulture);
            }
        }

        public static string IDS_BITRATE_MEDIUM_SETTINGS
        {
            get
            {
                return ResourceManager.GetString("IDS_BITRATE_MEDIUM_SETTINGS", _resourceCulture);
            }
        }

        public static string IDS_BITRATE_HIGH_SETTINGS
        {
            get
            {
                return ResourceManager.GetString("IDS_BITRATE_HIGH_SETTINGS", _resourceCulture);
            }
        }

        public static string IDS_MEASUREUNIT_SETTINGS
        {
            get
            {
                return ResourceManager.GetString("IDS_MEASUREUNIT_SETTINGS", _resourceCulture);
            }
        }

        public static string IDS_DRAWINGTOOLS_SETTINGS
        {
            get
            {
                return ResourceManager.GetString("IDS_DRAWINGTOOLS_SETTINGS", _resourceCulture);
            }
        }

        public static string IDS_DATAIMPORT_SETTINGS
        {
            get
            {
                return ResourceManager.GetString("IDS_DATAIMPORT_SETTINGS", _resourceCulture);
            }
        }

        public static string IDS_DATATEMPLATE_CONFIRMDELETE
        {
            get
            {
                return ResourceManager.GetString("IDS_DATATEMPLATE_CONFIRMDELETE", _resourceCulture);
            }
        }

        public static string IDS_IPC_ENCODING_PROFILE
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_ENCODING_PROFILE", _resourceCulture);
            }
        }

        public static string IDS_IPC_ENCODING_PROFILE_MESSAGE
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_ENCODING_PROFILE_MESSAGE", _resourceCulture);
            }
        }

        public static string IDS_IPC_ERROR
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_ERROR", _resourceCulture);
            }
        }

        /// <summary>
        /// Each error-named key is its own entry. Adding a new error text therefore needs both a
        /// resource entry and a property like these that carries the identical literal.
        /// </summary>
        public static string IDS_IPC_ERROR_ENCODING_PROFILE_NO_TOKEN
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_ERROR_ENCODING_PROFILE_NO_TOKEN", _resourceCulture);
            }
        }

        public static string IDS_IPC_ERROR_ENCODING_PROFILE_NOT_EXIST
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_ERROR_ENCODING_PROFILE_NOT_EXIST", _resourceCulture);
            }
        }

        public static string IDS_IPC_ERROR_ENCODING_PROFILE_NOT_FOUND
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_ERROR_ENCODING_PROFILE_NOT_FOUND", _resourceCulture);
            }
        }

        public static string IDS_IPC_ERROR_ENCODING_PROFILE_NOT_SUPPORTED
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_ERROR_ENCODING_PROFILE_NOT_SUPPORTED", _resourceCulture);
            }
        }

        public static string IDS_IPC_ERROR_NO_CAMERA
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_ERROR_NO_CAMERA", _resourceCulture);
            }
        }

        public static string IDS_IPC_ERROR_STREAM_URL_NULL
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_ERROR_STREAM_URL_NULL", _resourceCulture);
            }
        }

        public static string IDS_IPC_ERROR_UNREACHABLE
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_ERROR_UNREACHABLE", _resourceCulture);
            }
        }

        /// <summary>
        /// IDS_IPC_FORGET and IDS_RTSP_FORGET are distinct keys. They resolve independently, so a
        /// translation present for one says nothing about the other.
        /// </summary>
        public static string IDS_IPC_FORGET
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_FORGET", _resourceCulture);
            }
        }

        public static string IDS_RTSP_FORGET
        {
            get
            {
                return ResourceManager.GetString("IDS_RTSP_FORGET", _resourceCulture);
            }
        }

        public static string IDS_IPC_FORGET_MESSAGE
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_FORGET_MESSAGE", _resourceCulture);
            }
        }

        public static string IDS_RTSP_FORGET_MESSAGE
        {
            get
            {
                return ResourceManager.GetString("IDS_RTSP_FORGET_MESSAGE", _resourceCulture);
            }
        }

        public static string IDS_IPC_IPV4
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_IPV4", _resourceCulture);
            }
        }

        public static string IDS_RTSP_ADDRESS
        {
            get
            {
                return ResourceManager.GetString("IDS_RTSP_ADDRESS", _resourceCulture);
            }
        }

        public static string IDS_IPC_IPV4_AUTOMATIC
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_IPV4_AUTOMATIC", _resourceCulture);
            }
        }

        public static string IDS_IPC_LIVE_RECORDER
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_LIVE_RECORDER", _resourceCulture);
            }
        }

        public static string IDS_IPC_MANUAL_EDITION
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_MANUAL_EDITION", _resourceCulture);
            }
        }

        public static string IDS_RTSP_MANUAL_EDITION
        {
            get
            {
                return ResourceManager.GetString("IDS_RTSP_MANUAL_EDITION", _resourceCulture);
            }
        }

        public static string IDS_SHAREDCAMERA_MANUAL_EDITION
        {
            get
            {
                return ResourceManager.GetString("IDS_SHAREDCAMERA_MANUAL_EDITION", _resourceCulture);
            }
        }

        public static string IDS_IPC_MANUFACTURER
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_MANUFACTURER", _resourceCulture);
            }
        }

        public static string IDS_IPC_MODEL
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_MODEL", _resourceCulture);
            }
        }

        public static string IDS_IPC_NO_PROFILE
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_NO_PROFILE", _resourceCulture);
            }
        }

        public static string IDS_IPC_PASSWORD
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_PASSWORD", _resourceCulture);
            }
        }

        public static string IDS_IPC_REFRESH
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_REFRESH", _resourceCulture);
            }
        }

        public static string IDS_IPC_REFRESHING
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_REFRESHING", _resourceCulture);
            }
        }

        public static string IDS_IPC_SCAN
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_SCAN", _resourceCulture);
            }
        }

        public static string IDS_IPC_SCANNODEVICEFOUND
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_SCANNODEVICEFOUND", _resourceCulture);
            }
        }

        public static string IDS_IPC_SCANNING
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_SCANNING", _resourceCulture);
            }
        }

        public static string IDS_IPC_SECURED_CONNECTION
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_SECURED_CONNECTION", _resourceCulture);
            }
        }

        public static string IDS_IPC_SECURED_CONNECTION_MESSAGE
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_SECURED_CONNECTION_MESSAGE", _resourceCulture);
            }
        }

        public static string IDS_RTSP_SECURED_CONNECTION_MESSAGE
        {
            get
            {
                return ResourceManager.GetString("IDS_RTSP_SECURED_CONNECTION_MESSAGE", _resourceCulture);
            }
        }

        public static string IDS_IPC_TITLE
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_TITLE", _resourceCulture);
            }
        }

        public static string IDS_IPC_WRONGCREDENTIALS
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_WRONGCREDENTIALS", _resourceCulture);
            }
        }

        public static string IDS_IPC_CREDENTIALSNEEDED
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_CREDENTIALSNEEDED", _resourceCulture);
            }
        }

        public static string IDS_IPC_CANNOTCONNECT
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_CANNOTCONNECT", _resourceCulture);
            }
        }

        public static string IDS_IPC_CHECKCAMERA
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_CHECKCAMERA", _resourceCulture);
            }
        }

        public static string IDS_IPC_USER_LABEL
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_USER_LABEL", _resourceCulture);
            }
        }

        public static string IDS_IPC_USER_LABEL_HINT
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_USER_LABEL_HINT", _resourceCulture);
            }
        }

        public static string IDS_RTSP_ADDRESS_HINT
        {
            get
            {
                return ResourceManager.GetString("IDS_RTSP_ADDRESS_HINT", _resourceCulture);
            }
        }

        public static string IDS_IPC_USERNAME
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_USERNAME", _resourceCulture);
            }
        }

        public static string IDS_IPC_X_TITLE
        {
            get
            {
                return ResourceManager.GetString("IDS_IPC_X_TITLE", _resourceCulture);
            }
        }

        /// <summary>
        /// Keys in this run mostly share the IDS_TS_ prefix, with IDS_DATAIMPORT_TEMPLATES placed
        /// among them. The prefix is part of the literal key, so the resource entry must include
        /// it.
        /// </summary>
        public static string IDS_TS_SETTINGS_TITLE
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_SETTINGS_TITLE", _resourceCulture);
            }
        }

        public static string IDS_DATAIMPORT_TEMPLATES
        {
            get
            {
                return ResourceManager.GetString("IDS_DATAIMPORT_TEMPLATES", _resourceCulture);
            }
        }

        public static string IDS_TS_SERVERADDRESS
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_SERVERADDRESS", _resourceCulture);
            }
        }

        public static string IDS_TS_INVALIDSERVERADDRESS
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_INVALIDSERVERADDRESS", _resourceCulture);
            }
        }

        public static string IDS_TS_INVALIDSERVERPORT
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_INVALIDSERVERPORT", _resourceCulture);
            }
        }

        public static string IDS_TS_SERVERADDRESS_PORT
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_SERVERADDRESS_PORT", _resourceCulture);
            }
        }

        public static string IDS_TS_CANNOTCONNECT
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_CANNOTCONNECT", _resourceCulture);
            }
        }

        public static string IDS_TS_SESSIONLIST_SECTION
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_SESSIONLIST_SECTION", _resourceCulture);
            }
        }

        public static string IDS_TS_LISTSESSIONS_BUTTON
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_LISTSESSIONS_BUTTON", _resourceCulture);
            }
        }

        public static string IDS_TS_UNLISTSESSIONS_BUTTON
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_UNLISTSESSIONS_BUTTON", _resourceCulture);
            }
        }

        public static string IDS_TS_JOINSESSION_BUTTON
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_JOINSESSION_BUTTON", _resourceCulture);
            }
        }

        public static string IDS_TS_SWITCH_TITLE
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_SWITCH_TITLE", _resourceCulture);
            }
        }

        public static string IDS_TS_SECTION_TITLE
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_SECTION_TITLE", _resourceCulture);
            }
        }

        public static string IDS_TS_UNDEFINEDSERVER
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_UNDEFINEDSERVER", _resourceCulture);
            }
        }

        public static string IDS_TS_UNDEFINEDSERVER_ERR
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_UNDEFINEDSERVER_ERR", _resourceCulture);
            }
        }

        public static string IDS_TS_NOTREACHABLE_ERR
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_NOTREACHABLE_ERR", _resourceCulture);
            }
        }

        public static string IDS_TS_NOSESSION_ERR
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_NOSESSION_ERR", _resourceCulture);
            }
        }

        public static string IDS_TS_START_ERR
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_START_ERR", _resourceCulture);
            }
        }

        public static string IDS_TS_START_ERRUNKNOWN
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_START_ERRUNKNOWN", _resourceCulture);
            }
        }

        public static string IDS_TS_START_ERRUNAVAILABLE
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_START_ERRUNAVAILABLE", _resourceCulture);
            }
        }

        public static string IDS_TS_START_ERRINVALIDVERSION
        {
            get
            {
                return ResourceManager.GetString("IDS_TS_START_ERRINVALIDVERSION", _resourceCulture);
            }
        }

        /// <summary>
        /// The IDS_NAS_ keys that follow are looked up the same way. Each one resolves against
        /// _resourceCulture at the moment it is read.
        /// </summary>
        public static string IDS_NAS_ADD_LOCATION
        {
            get
            {
                return ResourceManager.GetString("IDS_NAS_ADD_LOCATION", _resourceCulture);
            }
        }

        public static string IDS_NAS_CHOOSE_LOCATION
        {
            get
            {
                return ResourceManager.GetString("IDS_NAS_CHOOSE_LOCATION", _resourceCulture);
            }
        }

        public static string IDS_NAS_SERVERNAME
        {
            get
            {
                return ResourceManager.GetString("IDS_NAS_SERVERNAME", _resourceCulture);
            }
        }

        public static string IDS_NAS_SECURED_CONNECTION_MESSAGE
        {
            get
            {
                return ResourceManager.GetString("IDS_NAS_SECURED_CONNECTION_MESSAGE", _resourceCulture);
            }
        }

        public static string IDS_NAS_FORGET
        {
            get
            {
                return ResourceManager.GetString("IDS_NAS_FORGET", _resourceCulture);
            }
        }

        public static string IDS_NAS_LOCATIONS
        {
            get
            {
                return ResourceManager.GetString("IDS_NAS_LOCATIONS", _resourceCulture);
            }
        }

        public static string IDS_NAS_ERROR
        {
            get
            {
                return ResourceManager.GetString("IDS_NAS_ERROR", _resourceCulture);
            }
        }

        public static string IDS_NAS_NORESOURCE
        {
            get
            {
                return ResourceManager.GetString("IDS_NAS_NORESOURCE", _resourceCulture);
            }
        }

        public static string IDS_NAS_ILLFORMED_SERVER
        {
            get
            {
                return ResourceManager.GetString("IDS_NAS_ILLFORMED_SERVER", _resourceCulture);
            }
        }

        public static string IDS_KEY_POSITION
        {
            get
            {
                return ResourceManager.GetString("IDS_KEY_POSITION", _resourceCulture);
            }
        }

        public static string IDS_LANGUAGE
        {
            get
            {
                return ResourceManager.GetString("IDS_LANGUAGE", _resourceCulture);
            }
        }

        public static string IDS_LAST_NAME
        {
            get
            {
                return ResourceManager.GetString("IDS_LAST_NAME", _resourceCulture);
            }
        }

        public static string IDS_LINK_COPIED
        {
            get
            {
                return ResourceManager.GetString("IDS_LINK_COPIED", _resourceCulture);
            }
        }

        public static string IDS_LINK_MISSING
        {
            get
            {
                return ResourceManager.GetString("IDS_LINK_MISSING", _resourceCulture);
            }
        }

        public static string IDS_LINK_NO_ACCESS
        {
            get
            {
                return ResourceManager.GetString("IDS_LINK_NO_ACCESS", _resourceCulture);
            }
        }

        public static string IDS_LOADING
        {
            get
            {
                return ResourceManager.GetString("IDS_LOADING", _resourceCulture);
            }
        }

        public static string IDS_LOADMORE
        {
            get
            {
                return ResourceManager.GetString("IDS_LOADMORE", _resourceCulture);
            }
        }

        public static string IDS_LOCAL_COLLECTION
        {
            get
            {
                return ResourceManager.GetString("IDS_LOCAL_COLLECTION", _resourceCulture);
            }
        }

        /// <summary>
        /// IDS_LOG_IN here and IDS_LOGIN further down are different keys with separate entries.
        /// Only the exact literal is matched, so one cannot stand in for the other.
        /// </summary>
        public static string IDS_LOG_IN
        {
            get
            {
                return ResourceManager.GetString("IDS_LOG_IN", _resourceCulture);
            }
        }

        public static string IDS_LOG_OUT
        {
            get
            {
                return ResourceManager.GetString("IDS_LOG_OUT", _resourceCulture);
            }
        }

        public static string IDS_LOGGING_IN
        {
            get
            {
                return ResourceManager.GetString("IDS_LOGGING_IN", _resourceCulture);
            }
        }

        public static string IDS_LOGIN
        {
            get
            {
                return ResourceManager.GetString("IDS_LOGIN", _resourceCulture);
            }
        }

        public static string IDS_LOGIN_FAILED
        {
            get
            {
                return ResourceManager.GetString("IDS_LOGIN_FAILED", _resourceCulture);
            }
        }

        public static string IDS_LOGOUT_NOT_POSSIBLE
        {
            get
            {
                return ResourceManager.GetString("IDS_LOGOUT_NOT_POSSIBLE", _resourceCulture);
            }
        }

        public static string IDS_MAKEAVAILABLEOFFLINE_BUTTON
        {
            get
            {
                return ResourceManager.GetString("IDS_MAKEAVAILABLEOFFLINE_BUTTON", _resourceCulture);
            }
        }

        /// <summary>
        /// The _MSG and _TITLE members of a pair are fetched by two separate lookups. Each is
        /// resolved on its own, so either can be read without the other.
        /// </summary>
        public static string IDS_MAKEAVAILABLEOFFLINE_NOTSYNCYET_MSG
        {
            get
            {
                return ResourceManager.GetString("IDS_MAKEAVAILABLEOFFLINE_NOTSYNCYET_MSG", _resourceCulture);
            }
        }

        public static string IDS_MAKEAVAILABLEOFFLINE_NOTSYNCYET_TITLE
        {
            get
            {
                return ResourceManager.GetString("IDS_MAKEAVAILABLEOFFLINE_NOTSYNCYET_TITLE", _resourceCulture);
            }
        }

        public static string IDS_MATCHHUB_KEEPONDEVICE
        {
            get
            {
                return ResourceManager.GetString("IDS_MATCHHUB_KEEPONDEVICE", _resourceCulture);
            }
        }

        public static string IDS_MATCHNAV_EVENTCOUNT
        {
            get
            {
                return ResourceManager.GetString("IDS_MATCHNAV_EVENTCOUNT", _resourceCulture);
            }
        }

        public static string IDS_MENU_ITEM_SHARE
        {
            get
            {
                return ResourceManager.GetString("IDS_MENU_ITEM_SHARE", _resourceCulture);
            }
        }

        public static string IDS_MICROPHONE_NO_ACCESS_ERROR
        {
            get
            {
                return ResourceManager.GetString("IDS_MICROPHONE_NO_ACCESS_ERROR", _resourceCulture);
            }
        }

        public static string IDS_MICROPHONE_NO_ACCESS_ERROR_DETAIL
        {
            get
            {
                return ResourceManager.GetString("IDS_MICROPHONE_NO_ACCESS_ERROR_DETAIL", _resourceCulture);
            }
        }

        /// <summary>
        /// Twelve keys share the IDS_MISSINGMYDDFSUBS_ prefix, arranged as six _MSG/_TITLE pairs.
        /// Each half of a pair is its own property and its own resource entry.
        /// </summary>
        public static string IDS_MISSINGMYDDFSUBS_DOWNLOAD_MSG
        {
            get
            {
                return ResourceManager.GetString("IDS_MISSINGMYDDFSUBS_DOWNLOAD_MSG", _resourceCulture);
            }
        }

        public static string IDS_MISSINGMYDDFSUBS_DOWNLOAD_TITLE
        {
            get
            {
                return ResourceManager.GetString("IDS_MISSINGMYDDFSUBS_DOWNLOAD_TITLE", _resourceCulture);
            }
        }

        public static string IDS_MISSINGMYDDFSUBS_MOVETOCLOUDCOLLECTION_MSG
        {
            get
            {
                return ResourceManager.GetString("IDS_MISSINGMYDDFSUBS_MOVETOCLOUDCOLLECTION_MSG", _resourceCulture);
            }
        }

        public static string IDS_MISSINGMYDDFSUBS_MOVETOCLOUDCOLLECTION_TITLE
        {
            get
            {
                return ResourceManager.GetString("IDS_MISSINGMYDDFSUBS_MOVETOCLOUDCOLLECTION_TITLE", _resourceCulture);
            }
        }

        public static string IDS_MISSINGMYDDFSUBS_NEWCLOUDCOLLECTION_MSG
        {
            get
            {
                return ResourceManager.GetString("IDS_MISSINGMYDDFSUBS_NEWCLOUDCOLLECTION_MSG", _resourceCulture);
            }
        }

        public static string IDS_MISSINGMYDDFSUBS_NEWCLOUDCOLLECTION_TITLE
        {
            get
            {
                return ResourceManager.GetString("IDS_MISSINGMYDDFSUBS_NEWCLOUDCOLLECTION_TITLE", _resourceCulture);
            }
        }

        public static string IDS_MISSINGMYDDFSUBS_PUBLISH_MSG
        {
            get
            {
                return ResourceManager.GetString("IDS_MISSINGMYDDFSUBS_PUBLISH_MSG", _resourceCulture);
            }
        }

        public static string IDS_MISSINGMYDDFSUBS_PUBLISH_TITLE
        {
            get
            {
                return ResourceManager.GetString("IDS_MISSINGMYDDFSUBS_PUBLISH_TITLE", _resourceCulture);
            }
        }

        public static string IDS_MISSINGMYDDFSUBS_SHARE_MSG
        {
            get
            {
                return ResourceManager.GetString("IDS_MISSINGMYDDFSUBS_SHARE_MSG", _resourceCulture);
            }
        }

        public static string IDS_MISSINGMYDDFSUBS_SHARE_TITLE
        {
            get
            {
                return ResourceManager.GetString("IDS_MISSINGMYDDFSUBS_SHARE_TITLE", _resourceCulture);
            }
        }

        public static string IDS_MISSINGMYDDFSUBS_SUBSCRIPTIONSANDFAVORITES_MSG
        {
            get
            {
                return ResourceManager.GetString("IDS_MISSINGMYDDFSUBS_SUBSCRIPTIONSANDFAVORITES_MSG", _resourceCulture);
            }
        }

        public static string IDS_MISSINGMYDDFSUBS_SUBSCRIPTIONSANDFAVORITES_TITLE
        {
            get
            {
                return ResourceManager.GetString("IDS_MISSINGMYDDFSUBS_SUBSCRIPTIONSANDFAVORITES_TITLE", _resourceCulture);
            }
        }

        public static string IDS_MOVE
        {
            get
            {
                return ResourceManager.GetString("IDS_MOVE", _resourceCulture);
            }
        }

        public static string IDS_MOVETO_ELLIPSIS
        {
            get
            {
                return ResourceManager.GetString("IDS_MOVETO_ELLIPSIS", _resourceCulture);
            }
        }

        public static string IDS_MYCOLLECTIONS
        {
            get
            {
                return ResourceManager.GetString("IDS_MYCOLLECTIONS", _resourceCulture);
            }
        }

        public static string IDS_MYRENMEVIKREQUIRED
        {
            get
            {
                return ResourceManager.GetString("IDS_MYRENMEVIKREQUIRED", _resourceCulture);
            }
        }

        public static string IDS_MYVIDEOS
        {
            get
            {
                return ResourceManager.GetString("IDS_MYVIDEOS", _resourceCulture);
            }
        }

        /// <summary>
        /// The text is returned exactly as stored. Any placeholders it contains must be filled by
        /// the caller, since no formatting happens in this getter.
        /// </summary>
        public static string IDS_N_ADDED_TO_FAVORITE
        {
            get
            {
                return ResourceManager.GetString("IDS_N_ADDED_TO_FAVORITE", _resourceCulture);
            }
        }

        public static string IDS_N_COLLECTIONS
        {
            get
            {
                return ResourceManager.GetString("IDS_N_COLLECTIONS", _resourceCulture);
            }
        }
    }
    #endregion
}
