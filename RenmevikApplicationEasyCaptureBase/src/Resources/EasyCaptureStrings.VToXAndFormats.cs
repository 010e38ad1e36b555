namespace Renmevik.Application.EasyCaptureBase.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class EasyCaptureStrings {
        
        public static string IDS_VIDEO_TRIMMER_IMPORTING {
            get {
                // Every property here reads its text afresh through ResourceManager on each
                // access, and nothing is cached in this class. A key missing from the resources
                // makes GetString return null, not throw, so callers get null rather than an
                // error.
                return ResourceManager.GetString("IDS_VIDEO_TRIMMER_IMPORTING", _resourceCulture);
            }
        }
        
        public static string IDS_VIDEO_TRIMMER_SUCCESS {
            get {
                return ResourceManager.GetString("IDS_VIDEO_TRIMMER_SUCCESS", _resourceCulture);
            }
        }
        
        public static string IDS_VIDEO_TRIMMER_USE {
            get {
                return ResourceManager.GetString("IDS_VIDEO_TRIMMER_USE", _resourceCulture);
            }
        }
        
        public static string IDS_VIDEOS {
            get {
                return ResourceManager.GetString("IDS_VIDEOS", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} cannot export a medialess document..
        /// </summary>
        public static string IDS_WARNING_MSG_CANNOTEXPORT_MEDIALESS {
            get {
                // {0} in this text is left unfilled by the property. Fill it with string.Format
                // using the same culture, the way the Format methods below do.
                return ResourceManager.GetString("IDS_WARNING_MSG_CANNOTEXPORT_MEDIALESS", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar causes the resultant item to be locked. To edit this item, you need to unlock it..
        /// </summary>
        public static string IDS_WARNING_MSG_CANNOTOPENTAGGER_LOCKED {
            get {
                return ResourceManager.GetString("IDS_WARNING_MSG_CANNOTOPENTAGGER_LOCKED", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This action will cause the target collection to be locked. To edit this collection, you need to unlock it..
        /// </summary>
        public static string IDS_WARNING_MSG_CANNOTMOVETOCOL_LOCKED {
            get {
                return ResourceManager.GetString("IDS_WARNING_MSG_CANNOTMOVETOCOL_LOCKED", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The move command will cause the target collection to be locked. To edit this collection, you need to unlock it..
        /// </summary>
        public static string IDS_WARNING_MSG_CANNOTMULMOVETOCOL_LOCKED {
            get {
                return ResourceManager.GetString("IDS_WARNING_MSG_CANNOTMULMOVETOCOL_LOCKED", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Medialess documents can only be edited in Collections. You can create a new collection and import your source files..
        /// </summary>
        public static string IDS_WARNING_MSG_CANNOTOPENTAGGER_MEDIALESS {
            get {
                return ResourceManager.GetString("IDS_WARNING_MSG_CANNOTOPENTAGGER_MEDIALESS", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Editing an empty playlist is not allowed..
        /// </summary>
        public static string IDS_WARNING_MSG_CANNOTOPENTAGGER_EMPTYPLAYLIST {
            get {
                return ResourceManager.GetString("IDS_WARNING_MSG_CANNOTOPENTAGGER_EMPTYPLAYLIST", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video &apos;{0}&apos; could not be opened.
        /// </summary>
        public static string IDS_WARNING_MSG_PLAYLISTITEM_NONPLAYABLE {
            // The video name goes into {0} between quotes, which the text supplies itself. Callers
            // should pass the bare name.
            get {
                return ResourceManager.GetString("IDS_WARNING_MSG_PLAYLISTITEM_NONPLAYABLE", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video can&apos;t be exported.
        /// </summary>
        public static string IDS_WARNING_TITLE_CANNOTEXPORTROLL {
            get {
                return ResourceManager.GetString("IDS_WARNING_TITLE_CANNOTEXPORTROLL", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video can&apos;t be opened.
        /// </summary>
        public static string IDS_WARNING_TITLE_CANNOTOPENTAGGER {
            get {
                return ResourceManager.GetString("IDS_WARNING_TITLE_CANNOTOPENTAGGER", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Where do you want to keep your video?.
        /// </summary>
        public static string IDS_WHERE_TO_KEEP {
            get {
                return ResourceManager.GetString("IDS_WHERE_TO_KEEP", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Completing recording....
        /// </summary>
        public static string IDS_LR_COMPLETINGRECORD {
            get {
                return ResourceManager.GetString("IDS_LR_COMPLETINGRECORD", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RTSP Feed IP.
        /// </summary>
        public static string IDS_LR_IPSTREAM_TITLE {
            get {
                return ResourceManager.GetString("IDS_LR_IPSTREAM_TITLE", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot connect to stream..
        /// </summary>
        public static string IDS_LR_IPSTREAM_NOTAVAILABLE {
            get {
                return ResourceManager.GetString("IDS_LR_IPSTREAM_NOTAVAILABLE", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a stream first to be able to watch and record..
        /// </summary>
        public static string IDS_LR_IPSTREAM_NOTSELECTED {
            get {
                return ResourceManager.GetString("IDS_LR_IPSTREAM_NOTSELECTED", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to reach the feed. Make sure you are on the same network as the RTSP Feed and update the IP address above..
        /// </summary>
        public static string IDS_LR_IPSTREAM_NOTREACHABLE {
            get {
                return ResourceManager.GetString("IDS_LR_IPSTREAM_NOTREACHABLE", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event.
        /// </summary>
        public static string IDS_LR_EVENT_TITLE {
            get {
                return ResourceManager.GetString("IDS_LR_EVENT_TITLE", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pre-roll (s).
        /// </summary>
        public static string IDS_LR_EVENT_PREROLL {
            get {
                return ResourceManager.GetString("IDS_LR_EVENT_PREROLL", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duration (s).
        /// </summary>
        public static string IDS_LR_EVENT_DURATION {
            get {
                return ResourceManager.GetString("IDS_LR_EVENT_DURATION", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Keep recording.
        /// </summary>
        public static string IDS_LR_KEEPRECORDING {
            get {
                return ResourceManager.GetString("IDS_LR_KEEPRECORDING", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start watching.
        /// </summary>
        public static string IDS_LR_STARTWATCHING {
            get {
                return ResourceManager.GetString("IDS_LR_STARTWATCHING", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recording on.
        /// </summary>
        public static string IDS_LR_RECORDINGON {
            get {
                return ResourceManager.GetString("IDS_LR_RECORDINGON", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recording off.
        /// </summary>
        public static string IDS_LR_RECORDINGOFF {
            get {
                return ResourceManager.GetString("IDS_LR_RECORDINGOFF", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start recording.
        /// </summary>
        public static string IDS_LR_STARTRECORDING {
            get {
                return ResourceManager.GetString("IDS_LR_STARTRECORDING", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Settings.
        /// </summary>
        public static string IDS_EVENTSETTINGS_LABEL {
            get {
                return ResourceManager.GetString("IDS_EVENTSETTINGS_LABEL", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preroll.
        /// </summary>
        public static string IDS_EVENTSETTINGS_PREROLL {
            get {
                return ResourceManager.GetString("IDS_EVENTSETTINGS_PREROLL", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duration.
        /// </summary>
        public static string IDS_EVENTSETTINGS_DURATION {
            get {
                return ResourceManager.GetString("IDS_EVENTSETTINGS_DURATION", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color.
        /// </summary>
        public static string IDS_EVENTSETTINGS_COLOR {
            get {
                return ResourceManager.GetString("IDS_EVENTSETTINGS_COLOR", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string IDS_EVENTSETTINGS_TITLE {
            get {
                return ResourceManager.GetString("IDS_EVENTSETTINGS_TITLE", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} groups.
        /// </summary>
        public static string IDS_X_GROUPS {
            get {
                return ResourceManager.GetString("IDS_X_GROUPS", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} videos.
        /// </summary>
        public static string IDS_X_VIDEOS {
            // This returns the raw text with its {0} still in place. Use IDS_X_VIDEOSFormat to
            // fill in the count, because displaying this value directly shows the placeholder to
            // the user.
            get {
                return ResourceManager.GetString("IDS_X_VIDEOS", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} events.
        /// </summary>
        public static string IDS_X_EVENTS {
            get {
                return ResourceManager.GetString("IDS_X_EVENTS", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} videos selected.
        /// </summary>
        public static string IDS_X_VIDEOS_SELECTED {
            get {
                return ResourceManager.GetString("IDS_X_VIDEOS_SELECTED", _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 1 collection.
        /// </summary>
        public static string IDS_1_COLLECTIONFormat(object arg0) {
            // Each Format method fills a looked-up text with string.Format and this class's
            // culture. If the key has no text, the lookup gives null and string.Format throws
            // ArgumentNullException. If the text uses a placeholder index beyond the arguments
            // given, such as {1} here, it throws FormatException. Arguments the text never
            // references are ignored without error, so a text with no placeholder comes back
            // unchanged.
            return string.Format(_resourceCulture, IDS_1_COLLECTION, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 group.
        /// </summary>
        public static string IDS_1_GROUPFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_1_GROUP, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 video.
        /// </summary>
        public static string IDS_1_VIDEOFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_1_VIDEO, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 event.
        /// </summary>
        public static string IDS_1_EVENTFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_1_EVENT, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 view.
        /// </summary>
        public static string IDS_1_VIEWFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_1_VIEW, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Get {0} for Android.
        /// </summary>
        public static string IDS_APP_FOR_ANDROIDFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_APP_FOR_ANDROID, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Get {0} for iOS.
        /// </summary>
        public static string IDS_APP_FOR_IOSFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_APP_FOR_IOS, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must allow {0} to access your camera in the iOS settings to use this part of the application..
        /// </summary>
        public static string IDS_CAMERA_NO_ACCESS_ERROR_DETAILFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_CAMERA_NO_ACCESS_ERROR_DETAIL, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} Would Like to Access Your Photos.
        /// </summary>
        public static string IDS_CAMERAROLL_ALLOW_USEFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_CAMERAROLL_ALLOW_USE, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} cannot edit a still shot..
        /// </summary>
        public static string IDS_CANNOT_EDIT_STILLSHOTFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_CANNOT_EDIT_STILLSHOT, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} ({1} GB free).
        /// </summary>
        public static string IDS_CHANNEL_QUOTAFormat(object arg0, object arg1) {
            // Both values are placed by the culture passed in, so number formatting follows it. If
            // the text reads as the summary shows, calling with ("Team", 2.5) under a German
            // culture gives "Team (2,5 GB free)", while an English culture gives "Team (2.5 GB
            // free)". Round the free space before passing it, or every digit of the double will be
            // printed.
            return string.Format(_resourceCulture, IDS_CHANNEL_QUOTA, arg0, arg1);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cloud Collection &quot;{0}&quot;.
        /// </summary>
        public static string IDS_CLOUD_COLLECTIONFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_CLOUD_COLLECTION, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cloud Collections &quot;{0}&quot;.
        /// </summary>
        public static string IDS_CLOUD_COLLECTIONSFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_CLOUD_COLLECTIONS, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete {0} documents?.
        /// </summary>
        public static string IDS_CONFIRM_DELETE_N_DOCUMENTSFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_CONFIRM_DELETE_N_DOCUMENTS, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete &quot;{0}&quot; from the Cloud?.
        /// </summary>
        public static string IDS_DELETE_CLOUD_COLLECTION_CONFIRMATIONFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_DELETE_CLOUD_COLLECTION_CONFIRMATION, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;{0}&quot; successfully deleted..
        /// </summary>
        public static string IDS_DELETE_N_ITEMFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_DELETE_N_ITEM, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} videos successfully downloaded to My Collections.
        /// </summary>
        public static string IDS_DOWNLOAD_SUCCESSESTOFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_DOWNLOAD_SUCCESSESTO, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} video successfully downloaded to My Collections.
        /// </summary>
        public static string IDS_DOWNLOAD_SUCCESSTOFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_DOWNLOAD_SUCCESSTO, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera ID : {0}.
        /// </summary>
        public static string IDS_IPC_CAMERAIDFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_IPC_CAMERAID, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RTSP Feed ID : {0}.
        /// </summary>
        public static string IDS_IPC_RTSPFEEDIDFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_IPC_RTSPFEEDID, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;When changing the encoding profile, your recordings in local and Cloud collections may be deleted if they were recorded with a different encoding profile. You can also try if the stream switching works properly for the given encoding profile and fall back to the old settings if it does not work. Are you sure you wish to continue?&quot;.
        /// </summary>
        public static string IDS_IPC_ENCODING_PROFILE_MESSAGEFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_IPC_ENCODING_PROFILE_MESSAGE, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;All data (such as camera settings, and any recordings and edit changes) associated with this camera will be deleted. Are you sure you wish to continue?&quot;.
        /// </summary>
        public static string IDS_IPC_FORGET_MESSAGEFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_IPC_FORGET_MESSAGE, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All recordings and edit changes downloaded from the RTSP Feed to this device will be deleted. The RTSP feed will need to be added again in the Cameras panel to view your cameras. Are you sure you wish to continue?.
        /// </summary>
        public static string IDS_RTSP_FORGET_MESSAGEFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_RTSP_FORGET_MESSAGE, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event {0} of {1}.
        /// </summary>
        public static string IDS_MATCHNAV_EVENTCOUNTFormat(object arg0, object arg1) {
            // Argument order follows the placeholders, not a fixed meaning: {0} is the current
            // event and {1} the total, so (3, 12) gives "Event 3 of 12". Translations may reorder
            // the placeholders, but the call must keep this order.
            return string.Format(_resourceCulture, IDS_MATCHNAV_EVENTCOUNT, arg0, arg1);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must allow {0} to access your microphone in the iOS settings to use this part of the application..
        /// </summary>
        public static string IDS_MICROPHONE_NO_ACCESS_ERROR_DETAILFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_MICROPHONE_NO_ACCESS_ERROR_DETAIL, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;{0}&quot; was added to Favorites..
        /// </summary>
        public static string IDS_N_ADDED_TO_FAVORITEFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_N_ADDED_TO_FAVORITE, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} collections.
        /// </summary>
        public static string IDS_N_COLLECTIONSFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_N_COLLECTIONS, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &quot;{0}&quot; was removed from Favorites..
        /// </summary>
        public static string IDS_N_REMOVED_FROM_FAVORITEFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_N_REMOVED_FROM_FAVORITE, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} subscriptions.
        /// </summary>
        public static string IDS_N_SUBSCRIPTIONSFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_N_SUBSCRIPTIONS, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} views.
        /// </summary>
        public static string IDS_N_VIEWSFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_N_VIEWS, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error while publishing {0}.
        /// </summary>
        public static string IDS_PUBLISHING_ERRORFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_PUBLISHING_ERROR, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video.
        /// </summary>
        public static string IDS_PUBLISHING_VIDEOFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_PUBLISHING_VIDEO, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Videos.
        /// </summary>
        public static string IDS_PUBLISHING_VIDEOSFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_PUBLISHING_VIDEOS, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Help us by rating {0} on the iTunes.
        /// </summary>
        public static string IDS_RATE_ON_ITUNESFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_RATE_ON_ITUNES, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown error, please try again later. You can use {0} to try to recover your recording..
        /// </summary>
        public static string IDS_RECORDER_UNKNOWN_ERRORFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_RECORDER_UNKNOWN_ERROR, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening of this video can fail if the recording was not completed properly. You can try to reopen {0} to fix the video..
        /// </summary>
        public static string IDS_REOPEN_EXPRESS_TO_FIX_CORRUPTED_VIDEOFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_REOPEN_EXPRESS_TO_FIX_CORRUPTED_VIDEO, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data transfer will only happen when a wireless connection is available. Using {0} over cellular networks will result in additional data charges..
        /// </summary>
        public static string IDS_SETTINGS_USECELLULAR_DESCFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_SETTINGS_USECELLULAR_DESC, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check out this video from {0}\n.
        /// </summary>
        public static string IDS_SHARE_LINK_MESSAGEFormat(object arg0) {
            // The \n in the text is kept as resource content. Whether it becomes a line break
            // depends on how the text is stored, not on string.Format.
            return string.Format(_resourceCulture, IDS_SHARE_LINK_MESSAGE, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check out this {0} from {1}:.
        /// </summary>
        public static string IDS_SHARE_LINK_SMSFormat(object arg0, object arg1) {
            // {0} is the kind of item shared and {1} the source, so (“video”, name) fills "Check
            // out this video from name:". Swapping the arguments swaps the words in the sentence.
            return string.Format(_resourceCulture, IDS_SHARE_LINK_SMS, arg0, arg1);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check out this{0}.
        /// </summary>
        public static string IDS_SHARE_LINK_TWITTERFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_SHARE_LINK_TWITTER, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} thinks you\&apos;ll enjoy this still shot from a video! Watch the video.
        /// </summary>
        public static string IDS_SHARE_STILL_SHOT_TEXTFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_SHARE_STILL_SHOT_TEXT, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Medialess documents are not supported for the split screen..
        /// </summary>
        public static string IDS_SPLITSCREEN_MEDIALESS_DOCUMENTS_NOT_SUPPORTEDFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_SPLITSCREEN_MEDIALESS_DOCUMENTS_NOT_SUPPORTED, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check out this video from {0} (some restrictions apply).
        /// </summary>
        public static string IDS_TELLFRIENDS_MAIL_SUBFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_TELLFRIENDS_MAIL_SUB, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hi,.
        /// </summary>
        public static string IDS_TELLFRIENDS_SENTENCE2Format(object arg0, object arg1) {
            // Two arguments are passed; the text decides how many of them appear, and any it
            // leaves out are dropped silently.
            return string.Format(_resourceCulture, IDS_TELLFRIENDS_SENTENCE2, arg0, arg1);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Have a look at the video I created with {0} for {1} and share it with your friends..
        /// </summary>
        public static string IDS_TELLFRIENDS_SENTENCE3Format(object arg0, object arg1) {
            return string.Format(_resourceCulture, IDS_TELLFRIENDS_SENTENCE3, arg0, arg1);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hi, Check out this video (restrictions may apply): {0}. Get {1} for free from the AppStore!.
        /// </summary>
        public static string IDS_TELLFRIENDS_SMSFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, IDS_TELLFRIENDS_SMS, arg0, arg1);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check out this video from {0} (some restrictions apply).
        /// </summary>
        public static string IDS_TELLFRIENDS_SOCIALNETWORKFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_TELLFRIENDS_SOCIALNETWORK, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Medialess documents can only be edited in Collections. You can create a new collection and import your source files..
        /// </summary>
        public static string IDS_WARNING_MSG_CANNOTOPENTAGGER_MEDIALESSFormat(object arg0) {
            // This fills the same key that the IDS_WARNING_MSG_CANNOTOPENTAGGER_MEDIALESS property
            // reads, so both return identical text whenever the text has no {0}.
            return string.Format(_resourceCulture, IDS_WARNING_MSG_CANNOTOPENTAGGER_MEDIALESS, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} groups.
        /// </summary>
        public static string IDS_X_GROUPSFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_X_GROUPS, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} videos.
        /// </summary>
        public static string IDS_X_VIDEOSFormat(object arg0) {
            // Singular and plural texts are separate keys, such as IDS_1_VIDEO and IDS_X_VIDEOS.
            // Callers choose between them by count, since nothing here picks a form for them.
            return string.Format(_resourceCulture, IDS_X_VIDEOS, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} events.
        /// </summary>
        public static string IDS_X_EVENTSFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_X_EVENTS, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} videos selected.
        /// </summary>
        public static string IDS_X_VIDEOS_SELECTEDFormat(object arg0) {
            return string.Format(_resourceCulture, IDS_X_VIDEOS_SELECTED, arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving the event.
        /// </summary>
        public static string IDS_SAVING_EVENT {
            get {
                return ResourceManager.GetString("IDS_SAVING_EVENT", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The event was saved.
        /// </summary>
        public static string IDS_SAVE_EVENT_SUCCESS {
            get {
                return ResourceManager.GetString("IDS_SAVE_EVENT_SUCCESS", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The event was saved to {0}.
        /// </summary>
        public static string IDS_SAVE_EVENT_SUCCESSTO {
            get {
                return ResourceManager.GetString("IDS_SAVE_EVENT_SUCCESSTO", _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The event could not be saved.
        /// </summary>
        public static string IDS_SAVE_EVENT_FAIL {
            get {
                return ResourceManager.GetString("IDS_SAVE_EVENT_FAIL", _resourceCulture);
            }
        }
    }
}
