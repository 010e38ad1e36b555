namespace Renmevik.Application.EasyCaptureBase.Resources {
    public partial class EasyCaptureStrings {
        
        public static string IDS_ENDS_ON {
            get {
                return ResourceManager.GetString("IDS_ENDS_ON", _resourceCulture);
            }
        }
        
        public static string IDS_RENEWS_ON {
            get {
                return ResourceManager.GetString("IDS_RENEWS_ON", _resourceCulture);
            }
        }
        
        public static string IDS_USER_SUBSCRIPTION {
            get {
                return ResourceManager.GetString("IDS_USER_SUBSCRIPTION", _resourceCulture);
            }
        }
        
        public static string IDS_SETTINGS_HELP {
            get {
                return ResourceManager.GetString("IDS_SETTINGS_HELP", _resourceCulture);
            }
        }
        
        public static string IDS_SETTINGS_NETWORK {
            get {
                return ResourceManager.GetString("IDS_SETTINGS_NETWORK", _resourceCulture);
            }
        }
        
        public static string IDS_SETTINGS_PLAYBACK {
            get {
                return ResourceManager.GetString("IDS_SETTINGS_PLAYBACK", _resourceCulture);
            }
        }
        
        public static string IDS_SETTINGS_REPORTPROBLEM {
            get {
                return ResourceManager.GetString("IDS_SETTINGS_REPORTPROBLEM", _resourceCulture);
            }
        }
        
        public static string IDS_SETTINGS_RESOURCES {
            get {
                return ResourceManager.GetString("IDS_SETTINGS_RESOURCES", _resourceCulture);
            }
        }
        
        public static string IDS_SETTINGS_SHARE {
            get {
                return ResourceManager.GetString("IDS_SETTINGS_SHARE", _resourceCulture);
            }
        }
        
        public static string IDS_SETTINGS_USECELLULAR {
            get {
                return ResourceManager.GetString("IDS_SETTINGS_USECELLULAR", _resourceCulture);
            }
        }
        
        public static string IDS_SETTINGS_USECELLULAR_DESC {
            get {
                return ResourceManager.GetString("IDS_SETTINGS_USECELLULAR_DESC", _resourceCulture);
            }
        }
        
        public static string IDS_SETTINGS_DATAIMPORT_DESC {
            get {
                return ResourceManager.GetString("IDS_SETTINGS_DATAIMPORT_DESC", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_CANNOT_FACEBOOK {
            get {
                return ResourceManager.GetString("IDS_SHARE_CANNOT_FACEBOOK", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_CANNOT_SENDMAIL {
            get {
                return ResourceManager.GetString("IDS_SHARE_CANNOT_SENDMAIL", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_CANNOT_SENDMESSAGE {
            get {
                return ResourceManager.GetString("IDS_SHARE_CANNOT_SENDMESSAGE", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_CANNOT_TWEET {
            get {
                return ResourceManager.GetString("IDS_SHARE_CANNOT_TWEET", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_COPYLINK {
            get {
                return ResourceManager.GetString("IDS_SHARE_COPYLINK", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_DISABLED_MSG {
            get {
                return ResourceManager.GetString("IDS_SHARE_DISABLED_MSG", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_EMAIL {
            get {
                return ResourceManager.GetString("IDS_SHARE_EMAIL", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_FACEBOOK {
            get {
                return ResourceManager.GetString("IDS_SHARE_FACEBOOK", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_CONTENTLINK_MSG {
            get {
                return ResourceManager.GetString("IDS_SHARE_CONTENTLINK_MSG", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_LINK_MESSAGE {
            get {
                return ResourceManager.GetString("IDS_SHARE_LINK_MESSAGE", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_LINK_SMS {
            get {
                return ResourceManager.GetString("IDS_SHARE_LINK_SMS", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_LINK_SUBJECT {
            get {
                return ResourceManager.GetString("IDS_SHARE_LINK_SUBJECT", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_LINK_TWITTER {
            get {
                return ResourceManager.GetString("IDS_SHARE_LINK_TWITTER", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_NOTSYNC_BUTTON {
            get {
                return ResourceManager.GetString("IDS_SHARE_NOTSYNC_BUTTON", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_NOTSYNC_MSG {
            get {
                return ResourceManager.GetString("IDS_SHARE_NOTSYNC_MSG", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_NOTSYNC_NOMYRENMEVIK {
            get {
                return ResourceManager.GetString("IDS_SHARE_NOTSYNC_NOMYRENMEVIK", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_NOTSYNC_NOMYRENMEVIK_TITLE {
            get {
                return ResourceManager.GetString("IDS_SHARE_NOTSYNC_NOMYRENMEVIK_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_NOTSYNC_TITLE {
            get {
                return ResourceManager.GetString("IDS_SHARE_NOTSYNC_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_NOTSYNCYET__NOTSCHED_TITLE {
            get {
                return ResourceManager.GetString("IDS_SHARE_NOTSYNCYET__NOTSCHED_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_NOTSYNCYET_MSG {
            get {
                return ResourceManager.GetString("IDS_SHARE_NOTSYNCYET_MSG", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_COLNOTSYNCYET_MSG {
            get {
                return ResourceManager.GetString("IDS_SHARE_COLNOTSYNCYET_MSG", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_NOTSYNCYET_NOTSCHED_MSG {
            get {
                return ResourceManager.GetString("IDS_SHARE_NOTSYNCYET_NOTSCHED_MSG", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_COLNOTSYNCYET_NOTSCHED_MSG {
            get {
                return ResourceManager.GetString("IDS_SHARE_COLNOTSYNCYET_NOTSCHED_MSG", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_NOTSYNCYET_TITLE {
            get {
                return ResourceManager.GetString("IDS_SHARE_NOTSYNCYET_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_ON_RENMEVIKTV {
            get {
                return ResourceManager.GetString("IDS_SHARE_ON_RENMEVIKTV", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_ONLINE {
            get {
                return ResourceManager.GetString("IDS_SHARE_ONLINE", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_PUBLISH_ON_RENMEVIKTV {
            get {
                return ResourceManager.GetString("IDS_SHARE_PUBLISH_ON_RENMEVIKTV", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_SHARING {
            get {
                return ResourceManager.GetString("IDS_SHARE_SHARING", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_SMS {
            get {
                return ResourceManager.GetString("IDS_SHARE_SMS", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_STILL_SHOT_TEXT {
            get {
                return ResourceManager.GetString("IDS_SHARE_STILL_SHOT_TEXT", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_SYNCNOW_BUTTON {
            get {
                return ResourceManager.GetString("IDS_SHARE_SYNCNOW_BUTTON", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_TITLE_DISABLED {
            get {
                return ResourceManager.GetString("IDS_SHARE_TITLE_DISABLED", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_TWITTER {
            get {
                return ResourceManager.GetString("IDS_SHARE_TWITTER", _resourceCulture);
            }
        }
        
        public static string IDS_SHARE_VIEW {
            get {
                return ResourceManager.GetString("IDS_SHARE_VIEW", _resourceCulture);
            }
        }
        
        public static string IDS_SHOWHELP_OPTION {
            get {
                return ResourceManager.GetString("IDS_SHOWHELP_OPTION", _resourceCulture);
            }
        }
        
        public static string IDS_SHOWGRID_OPTION {
            get {
                return ResourceManager.GetString("IDS_SHOWGRID_OPTION", _resourceCulture);
            }
        }
        
        public static string IDS_SIGN_UP {
            get {
                return ResourceManager.GetString("IDS_SIGN_UP", _resourceCulture);
            }
        }
        
        public static string IDS_SIGNIN_OTHERACCOUNT {
            get {
                return ResourceManager.GetString("IDS_SIGNIN_OTHERACCOUNT", _resourceCulture);
            }
        }
        
        public static string IDS_SIGNIN_HAVEANACCOUNT {
            get {
                return ResourceManager.GetString("IDS_SIGNIN_HAVEANACCOUNT", _resourceCulture);
            }
        }
        
        public static string IDS_SIGNUP_BUTTON {
            get {
                return ResourceManager.GetString("IDS_SIGNUP_BUTTON", _resourceCulture);
            }
        }
        
        public static string IDS_SMARTCLOUD_MSG {
            get {
                return ResourceManager.GetString("IDS_SMARTCLOUD_MSG", _resourceCulture);
            }
        }
        
        public static string IDS_SMARTCLOUD_TITLE {
            get {
                return ResourceManager.GetString("IDS_SMARTCLOUD_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_SMARTVIEW_MSG {
            get {
                return ResourceManager.GetString("IDS_SMARTVIEW_MSG", _resourceCulture);
            }
        }
        
        public static string IDS_SMARTVIEW_TITLE {
            get {
                return ResourceManager.GetString("IDS_SMARTVIEW_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_SORT_AZ {
            get {
                return ResourceManager.GetString("IDS_SORT_AZ", _resourceCulture);
            }
        }
        
        public static string IDS_SORT_LASTMODIFIED {
            get {
                return ResourceManager.GetString("IDS_SORT_LASTMODIFIED", _resourceCulture);
            }
        }
        
        public static string IDS_SORT_OLDESTMODIFIED {
            get {
                return ResourceManager.GetString("IDS_SORT_OLDESTMODIFIED", _resourceCulture);
            }
        }
        
        public static string IDS_SORT_MOSTCONTENT {
            get {
                return ResourceManager.GetString("IDS_SORT_MOSTCONTENT", _resourceCulture);
            }
        }
        
        public static string IDS_SORT_MOSTRECENT {
            get {
                return ResourceManager.GetString("IDS_SORT_MOSTRECENT", _resourceCulture);
            }
        }
        
        public static string IDS_SORT_MOSTVIEWED {
            get {
                return ResourceManager.GetString("IDS_SORT_MOSTVIEWED", _resourceCulture);
            }
        }
        
        public static string IDS_SORT_ZA {
            get {
                return ResourceManager.GetString("IDS_SORT_ZA", _resourceCulture);
            }
        }
        
        public static string IDS_SPACE_LEFT {
            get {
                return ResourceManager.GetString("IDS_SPACE_LEFT", _resourceCulture);
            }
        }
        
        public static string IDS_SPLITSCREEN_CHANGE {
            get {
                return ResourceManager.GetString("IDS_SPLITSCREEN_CHANGE", _resourceCulture);
            }
        }
        
        public static string IDS_SPLITSCREEN_MEDIALESS_DOCUMENTS_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("IDS_SPLITSCREEN_MEDIALESS_DOCUMENTS_NOT_SUPPORTED", _resourceCulture);
            }
        }
        
        public static string IDS_SPLITSCREEN_NOTSUPPORTED {
            get {
                return ResourceManager.GetString("IDS_SPLITSCREEN_NOTSUPPORTED", _resourceCulture);
            }
        }
        
        public static string IDS_SPLITSCREEN_REMOTE_VIDEOS_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("IDS_SPLITSCREEN_REMOTE_VIDEOS_NOT_SUPPORTED", _resourceCulture);
            }
        }
        
        public static string IDS_SPLITSCREEN_SAVE {
            get {
                return ResourceManager.GetString("IDS_SPLITSCREEN_SAVE", _resourceCulture);
            }
        }
        
        public static string IDS_SPLITSCREEN_SAVED {
            get {
                return ResourceManager.GetString("IDS_SPLITSCREEN_SAVED", _resourceCulture);
            }
        }
        
        public static string IDS_SPLITSCREEN_SAVING {
            get {
                return ResourceManager.GetString("IDS_SPLITSCREEN_SAVING", _resourceCulture);
            }
        }
        
        public static string IDS_SPLITSCREEN_SELECT {
            get {
                return ResourceManager.GetString("IDS_SPLITSCREEN_SELECT", _resourceCulture);
            }
        }
        
        public static string IDS_START {
            get {
                return ResourceManager.GetString("IDS_START", _resourceCulture);
            }
        }
        
        public static string IDS_FREETRIAL {
            get {
                return ResourceManager.GetString("IDS_FREETRIAL", _resourceCulture);
            }
        }
        
        public static string IDS_FREETRIALPURCHASE {
            get {
                return ResourceManager.GetString("IDS_FREETRIALPURCHASE", _resourceCulture);
            }
        }
        
        public static string IDS_FREETRIAL_LOWERCASE {
            get {
                return ResourceManager.GetString("IDS_FREETRIAL_LOWERCASE", _resourceCulture);
            }
        }
        
        public static string IDS_START_FREETRIAL {
            get {
                return ResourceManager.GetString("IDS_START_FREETRIAL", _resourceCulture);
            }
        }
        
        public static string IDS_FREETRIALINCL {
            get {
                return ResourceManager.GetString("IDS_FREETRIALINCL", _resourceCulture);
            }
        }
        
        public static string IDS_CANCELWHENTRIAL {
            get {
                return ResourceManager.GetString("IDS_CANCELWHENTRIAL", _resourceCulture);
            }
        }
        
        public static string IDS_CANCELORDOWNGRADE {
            get {
                return ResourceManager.GetString("IDS_CANCELORDOWNGRADE", _resourceCulture);
            }
        }
        
        public static string IDS_SUBSCRIBENOW {
            get {
                return ResourceManager.GetString("IDS_SUBSCRIBENOW", _resourceCulture);
            }
        }
        
        public static string IDS_STORE_COLLECTION {
            get {
                return ResourceManager.GetString("IDS_STORE_COLLECTION", _resourceCulture);
            }
        }
        
        public static string IDS_SUBSCRIBETO {
            get {
                return ResourceManager.GetString("IDS_SUBSCRIBETO", _resourceCulture);
            }
        }
        
        public static string IDS_SUBSCRIPTIONS {
            get {
                return ResourceManager.GetString("IDS_SUBSCRIPTIONS", _resourceCulture);
            }
        }
        
        public static string IDS_PLAYLISTS {
            get {
                return ResourceManager.GetString("IDS_PLAYLISTS", _resourceCulture);
            }
        }
        
        public static string IDS_WEBNAVIGATION {
            get {
                return ResourceManager.GetString("IDS_WEBNAVIGATION", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCH_WITH_ITUNES {
            get {
                return ResourceManager.GetString("IDS_SYNCH_WITH_ITUNES", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCHRONIZE {
            get {
                return ResourceManager.GetString("IDS_SYNCHRONIZE", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_DESC_CONNECTWIFI {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_DESC_CONNECTWIFI", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_DESC_MYRENMEVIKEXCEEDED {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_DESC_MYRENMEVIKEXCEEDED", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_DESC_MYRENMEVIKEXPIRED {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_DESC_MYRENMEVIKEXPIRED", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_DESC_NEVER {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_DESC_NEVER", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_DESC_NOMYRENMEVIK {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_DESC_NOMYRENMEVIK", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_DESC_NOMYRENMEVIK2 {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_DESC_NOMYRENMEVIK2", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_DESC_NOTSIGNEDIN {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_DESC_NOTSIGNEDIN", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_DESC_OUTDATED {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_DESC_OUTDATED", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_DESC_UNKNOWN {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_DESC_UNKNOWN", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_DESC_VERIFYNETWORK {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_DESC_VERIFYNETWORK", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_SYNCING {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_SYNCING", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_SYNCING2 {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_SYNCING2", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_TITLE {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_TITLE_CONNECTIONERROR {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_TITLE_CONNECTIONERROR", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_TITLE_INVALIDMYRENMEVIK {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_TITLE_INVALIDMYRENMEVIK", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_TITLE_LASTUPDATED {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_TITLE_LASTUPDATED", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_TITLE_MYRENMEVIKEXPIRED {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_TITLE_MYRENMEVIKEXPIRED", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_TITLE_NOMYRENMEVIK {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_TITLE_NOMYRENMEVIK", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_TITLE_NOMYRENMEVIK2 {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_TITLE_NOMYRENMEVIK2", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_TITLE_NOTSIGNEDIN {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_TITLE_NOTSIGNEDIN", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_TITLE_OUTDATED {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_TITLE_OUTDATED", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_TITLE_UNKNOWN {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_TITLE_UNKNOWN", _resourceCulture);
            }
        }
        
        public static string IDS_SYNCSTATUS_TITLE_UPTODATE {
            get {
                return ResourceManager.GetString("IDS_SYNCSTATUS_TITLE_UPTODATE", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_NO_NETWORK {
            get {
                return ResourceManager.GetString("IDS_TAGGER_NO_NETWORK", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_NO_NETWORK_DURING_PLAYBACK {
            get {
                return ResourceManager.GetString("IDS_TAGGER_NO_NETWORK_DURING_PLAYBACK", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_NO_NETWORK_SERVER_NOT_REACHED {
            get {
                return ResourceManager.GetString("IDS_TAGGER_NO_NETWORK_SERVER_NOT_REACHED", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_NO_NETWORK_WIFI_OK_NO_INTERNET {
            get {
                return ResourceManager.GetString("IDS_TAGGER_NO_NETWORK_WIFI_OK_NO_INTERNET", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_PROMO_START {
            get {
                return ResourceManager.GetString("IDS_TAGGER_PROMO_START", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_PROMO_TEXT1 {
            get {
                return ResourceManager.GetString("IDS_TAGGER_PROMO_TEXT1", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_PROMO_TEXT2 {
            get {
                return ResourceManager.GetString("IDS_TAGGER_PROMO_TEXT2", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_PROMO_TEXT3 {
            get {
                return ResourceManager.GetString("IDS_TAGGER_PROMO_TEXT3", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_PROMO_TEXT4 {
            get {
                return ResourceManager.GetString("IDS_TAGGER_PROMO_TEXT4", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_PROMO_TITLE1 {
            get {
                return ResourceManager.GetString("IDS_TAGGER_PROMO_TITLE1", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_PROMO_TITLE2 {
            get {
                return ResourceManager.GetString("IDS_TAGGER_PROMO_TITLE2", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_PROMO_TITLE3 {
            get {
                return ResourceManager.GetString("IDS_TAGGER_PROMO_TITLE3", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_PROMO_TITLE4 {
            get {
                return ResourceManager.GetString("IDS_TAGGER_PROMO_TITLE4", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_REMOTE_VIDEO_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("IDS_TAGGER_REMOTE_VIDEO_FILE_NOT_FOUND", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_VIDEO_FILE_INVALID_FORMAT {
            get {
                return ResourceManager.GetString("IDS_TAGGER_VIDEO_FILE_INVALID_FORMAT", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_VIDEO_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("IDS_TAGGER_VIDEO_FILE_NOT_FOUND", _resourceCulture);
            }
        }
        
        public static string IDS_TAGGER_VIDEO_FILE_UNKNOWN_ERROR {
            get {
                return ResourceManager.GetString("IDS_TAGGER_VIDEO_FILE_UNKNOWN_ERROR", _resourceCulture);
            }
        }
        
        public static string IDS_TAP_TO_ADD_DESCRIPTION {
            get {
                return ResourceManager.GetString("IDS_TAP_TO_ADD_DESCRIPTION", _resourceCulture);
            }
        }
        
        public static string IDS_TAP_TO_ADD_NAME {
            get {
                return ResourceManager.GetString("IDS_TAP_TO_ADD_NAME", _resourceCulture);
            }
        }
        
        public static string IDS_TAP_TO_EDIT {
            get {
                return ResourceManager.GetString("IDS_TAP_TO_EDIT", _resourceCulture);
            }
        }
        
        public static string IDS_TELLFRIENDS {
            get {
                return ResourceManager.GetString("IDS_TELLFRIENDS", _resourceCulture);
            }
        }
        
        public static string IDS_TELLFRIENDS_MAIL_SUB {
            get {
                return ResourceManager.GetString("IDS_TELLFRIENDS_MAIL_SUB", _resourceCulture);
            }
        }
        
        public static string IDS_TELLFRIENDS_SENTENCE1 {
            get {
                return ResourceManager.GetString("IDS_TELLFRIENDS_SENTENCE1", _resourceCulture);
            }
        }
        
        public static string IDS_TELLFRIENDS_SENTENCE2 {
            get {
                return ResourceManager.GetString("IDS_TELLFRIENDS_SENTENCE2", _resourceCulture);
            }
        }
        
        public static string IDS_TELLFRIENDS_SENTENCE3 {
            get {
                return ResourceManager.GetString("IDS_TELLFRIENDS_SENTENCE3", _resourceCulture);
            }
        }
        
        public static string IDS_TELLFRIENDS_SMS {
            get {
                return ResourceManager.GetString("IDS_TELLFRIENDS_SMS", _resourceCulture);
            }
        }
        
        public static string IDS_TELLFRIENDS_SOCIALNETWORK {
            get {
                return ResourceManager.GetString("IDS_TELLFRIENDS_SOCIALNETWORK", _resourceCulture);
            }
        }
        
        public static string IDS_TELLFRIENDS_TITLE {
            get {
                return ResourceManager.GetString("IDS_TELLFRIENDS_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_TUTO_COMPARE {
            get {
                return ResourceManager.GetString("IDS_TUTO_COMPARE", _resourceCulture);
            }
        }
        
        public static string IDS_TUTO_DRAWONVIDEO {
            get {
                return ResourceManager.GetString("IDS_TUTO_DRAWONVIDEO", _resourceCulture);
            }
        }
        
        public static string IDS_TUTO_FULLSCREEN {
            get {
                return ResourceManager.GetString("IDS_TUTO_FULLSCREEN", _resourceCulture);
            }
        }
        
        public static string IDS_TUTO_LEFTRIGHT {
            get {
                return ResourceManager.GetString("IDS_TUTO_LEFTRIGHT", _resourceCulture);
            }
        }
        
        public static string IDS_TUTO_PINCH {
            get {
                return ResourceManager.GetString("IDS_TUTO_PINCH", _resourceCulture);
            }
        }
        
        public static string IDS_TUTO_STILLSHOT {
            get {
                return ResourceManager.GetString("IDS_TUTO_STILLSHOT", _resourceCulture);
            }
        }
        
        public static string IDS_TUTO_UPDOWN {
            get {
                return ResourceManager.GetString("IDS_TUTO_UPDOWN", _resourceCulture);
            }
        }
        
        public static string IDS_UNABLE_TO_SHARE {
            get {
                return ResourceManager.GetString("IDS_UNABLE_TO_SHARE", _resourceCulture);
            }
        }
        
        public static string IDS_UNABLE_TO_SHARE_TITLE {
            get {
                return ResourceManager.GetString("IDS_UNABLE_TO_SHARE_TITLE", _resourceCulture);
            }
        }
        
        public static string IDS_UP_TO_DATE {
            get {
                return ResourceManager.GetString("IDS_UP_TO_DATE", _resourceCulture);
            }
        }
        
        public static string IDS_UPGRADE_TO_ADD_COLLECTIONS {
            get {
                return ResourceManager.GetString("IDS_UPGRADE_TO_ADD_COLLECTIONS", _resourceCulture);
            }
        }
        
        public static string IDS_UPLOAD_TO {
            get {
                return ResourceManager.GetString("IDS_UPLOAD_TO", _resourceCulture);
            }
        }
        
        public static string IDS_UPLOADING {
            get {
                return ResourceManager.GetString("IDS_UPLOADING", _resourceCulture);
            }
        }
        
        public static string IDS_VALIDITY_UNLIMITED {
            get {
                return ResourceManager.GetString("IDS_VALIDITY_UNLIMITED", _resourceCulture);
            }
        }
        
        public static string IDS_VERSION {
            get {
                return ResourceManager.GetString("IDS_VERSION", _resourceCulture);
            }
        }
        
        public static string IDS_VIDEO {
            get {
                return ResourceManager.GetString("IDS_VIDEO", _resourceCulture);
            }
        }
        
        public static string IDS_VIDEO_IMPORTER_ALREADY_OPENED {
            get {
                return ResourceManager.GetString("IDS_VIDEO_IMPORTER_ALREADY_OPENED", _resourceCulture);
            }
        }
        
        public static string IDS_VIDEO_IMPORTER_FAILED {
            get {
                return ResourceManager.GetString("IDS_VIDEO_IMPORTER_FAILED", _resourceCulture);
            }
        }
        
        public static string IDS_VIDEO_IMPORTER_IMPORTING {
            get {
                return ResourceManager.GetString("IDS_VIDEO_IMPORTER_IMPORTING", _resourceCulture);
            }
        }
        
        public static string IDS_VIDEO_IMPORTER_SUCCESS {
            get {
                return ResourceManager.GetString("IDS_VIDEO_IMPORTER_SUCCESS", _resourceCulture);
            }
        }
        
        public static string IDS_VIDEO_IMPORTER_SUCCESSES {
            get {
                return ResourceManager.GetString("IDS_VIDEO_IMPORTER_SUCCESSES", _resourceCulture);
            }
        }
        
        public static string IDS_VIDEO_IMPORTER_USE {
            get {
                return ResourceManager.GetString("IDS_VIDEO_IMPORTER_USE", _resourceCulture);
            }
        }
        
        public static string IDS_IMPORTOPTION_CAMERAROLL {
            get {
                return ResourceManager.GetString("IDS_IMPORTOPTION_CAMERAROLL", _resourceCulture);
            }
        }
        
        public static string IDS_IMPORTOPTION_NAS {
            get {
                return ResourceManager.GetString("IDS_IMPORTOPTION_NAS", _resourceCulture);
            }
        }
        
        public static string IDS_VIDEO_NOT_PUBLISHED {
            get {
                return ResourceManager.GetString("IDS_VIDEO_NOT_PUBLISHED", _resourceCulture);
            }
        }
        
        public static string IDS_VIDEO_TRIMMER_FAILED {
            get {
                return ResourceManager.GetString("IDS_VIDEO_TRIMMER_FAILED", _resourceCulture);
            }
        }
    }
}
