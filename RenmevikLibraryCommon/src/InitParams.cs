using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.IO;
using System.Xml;
using System.Globalization;
using Renmevik.Library.Base;

namespace Renmevik.Library.Common
{
    /// <summary>
    /// Encapsulate the initParams string sent by the DCP apps.
    /// </summary>
    public class InitParams
    {
        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string VERSION = "version";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string SERVER = "server";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string SECURITY_TOKEN = "securityToken";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string
        /// </summary>
        private const string IS_USER_LOGGED_IN = "isUserLoggedIn";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string POOL_ID = "poolId";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string COLLECTION_ID = "collectionId";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string MATCH_ID = "matchId";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string SCENE_ID = "sceneId";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string SEGMENT_ID = "segmentId";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string CONTENT_REFERENCE = "CR";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string MATCHPANEL_WIDTH = "matchPanelWidth";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string VIDEO_WIDTH = "videoWidth";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string VIDEO_HEIGHT = "videoHeight";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string CONTROLS_HEIGHT = "controlsHeight";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string NAVIGATOR_HEIGHT = "navigatorHeight";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string PLAYLIST_WIDTH = "playListWidth";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string PLAYLISTS = "playLists";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string AUTO_PLAY = "autoPlay";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string AUTO_SIZE = "autoSize";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string ACTIVATE_SHARING = "activateSharing";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string AUTO_SHOW_MENU = "autoShowMenu";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string AUTO_SHOW_MATCHNAVIGATOR = "autoShowDetailsPanel";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string ACTIVATE_RENMEVIK_PLAYER_LINK = "DFPlayerLink";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string LOG_ERROR_ON_SERVER = "errorServerLog";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string PREVIEW_VIDEOSOURCE = "previewVideoSource";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string THRESHOLD = "threshold";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string UICULTURE = "uiCulture";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string CULTURE = "culture";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string CHANNEL_BASIC = "channelBasic";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string COLLECTION_BASIC = "collectionBasic";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string MATCH_BASIC = "matchBasic";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string MATCH_SEARCH_CONTEXT = "matchSearchContext";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string RESTRICT_CONTENT_TO_COLLECTION = "CL";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string DOCUMENT_IS_TARGET = "DocTarget";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string DEFAULT_PRESENTER_MODE = "PM";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string NAVIGATION_TREE_DEFINITION_LIST = "navTreeDefList";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string MATCHNAVIGATOR_WIDTH_DEPRECATED = "matchNavigatorWidth";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string MATCHNAVIGATOR_WIDTH = "detailsPanelWidth";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string MATCHPANEL_HEIGHT = "matchPanelHeight";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string MATCHPANEL_BELOW = "matchPanelBelow";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string PLAYLIST_PLAY_ALL = "playListPlayAll";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string HAS_PLAYER = "hasPlayer";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string HAS_ORGANIZER = "hasOrganizer";

        /// <summary>
        /// Default value for ItemsPerPage when layout is large.
        /// </summary>
        private const long ITEM_PER_PAGE_LARGE_LAYOUT_VALUE = 12;

        /// <summary>
        /// Default value for ItemsPerPages when layout is small.
        /// </summary>
        private const long ITEM_PER_PAGE_SMALL_LAYOUT_VALUE = 6;

        /// <summary>
        /// Default Page Index count when layout is large.
        /// </summary>
        private const int PAGE_INDEX_COUNT_LARGE_LAYOUT_VALUE = 7;

        /// <summary>
        /// Default Page Index count when layout is small.
        /// </summary>
        private const int PAGE_INDEX_COUNT_SMALL_LAYOUT_VALUE = 3;

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string IS_ITEM_VIEW_PAGED = "isItemViewPaged";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string ITEM_PER_PAGE_LARGE_LAYOUT = "itemPerPage_LargeLayout";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string ITEM_PER_PAGE_SMALL_LAYOUT = "itemPerPage_SmallLayout";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string ITEM_PER_PAGE_LIST = "itemmPerPageList";

        /// <summary>
        /// Default value for ItemsPerPage when selecting the item per page.
        /// </summary>
        private readonly long[] ITEM_PER_PAGE_LIST_VALUE = { 12, 36, 60, 120, 300 };

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string PAGE_INDEX_COUNT_LARGE_LAYOUT = "pageIndexCount_LargeLayout";

        /// <summary>
        /// Keyword containing the name of the parameter in InitParams string.
        /// </summary>
        private const string PAGE_INDEX_COUNT_SMALL_LAYOUT = "pageIndexCount_SmallLayout";

        /// <summary>
        /// Our SilverlightApplication for DCP.
        /// </summary>
        public const string SILVERLIGHT_APPPLICATION_NAME = "WebPresenterApp.xap";

        /// <summary>
        /// The XAP is inside this folder.
        /// </summary>
        public const string SILVERLIGHT_APPPLICATION_FOLDER = "ClientBin";

        /// <summary>
        /// Default embed code template.
        /// </summary>
        protected static string g_embedCodeTemplate =
            "<object id='WebPresenterSilverlightControl' type='application/x-silverlight-2' width='{0}' height='{1}'>" +
            "<param name='source' value='{2}'/>" +
            "<param name='background' value='black' />" +
            "<param name='minRuntimeVersion' value='5.0.61118.0' />" +
            "<param name='autoUpgrade' value='true' />" +
            "<param name='enableHtmlAccess' value='true' />" +
            "<param name='allowHtmlPopupWindow' value='true' />" +
            "<param name='initParams' value='{3}' />" +
            "<a href='http://go.microsoft.com/fwlink/?LinkID=149156&v=5.0.61118.0' style='text-decoration:none'>" +
            "<img src='http://go.microsoft.com/fwlink/?LinkId=161376' alt='Get Microsoft Silverlight' style='border-style:none'/>" +
            "</a>" +
            "</object>";
        /// <summary>
        /// DCP server host.
        /// </summary>
        public static string RENMEVIK_TV = "http://www.videoportal.example/WebPresenter";

        public static string RENMEVIK_TV2 = "http://dcp.videoportal.example/WebPresenter";

        /// <summary>
        /// Tells how much width should be reserved on top of the width of the embedded video for the control set etc...
        /// </summary>
        public static int EMBED_PREVIEW_WIDTH_MARGIN = 40;

        public static int EMBED_PREVIEW_HEIGHT_MARGIN = EMBED_PREVIEW_WIDTH_MARGIN + 40;

        /// <summary>
        /// Player controls height.
        /// </summary>
        public const int PLAYER_CONTROLS_HEIGHT = 40;

        /// <summary>
        /// Player controls height in a version prior to PDK5. Videos used in DCP have been created wit PDK 4 which
        /// uses a larger height for the controls.
        /// </summary>
        public const int PLAYER_OLD_CONTROLS_HEIGHT = 103;

        /// <summary>
        /// Player navigator height.
        /// </summary>
        public const int PLAYER_NAVIGATOR_HEIGHT = 90;

        /// <summary>
        /// Player video height.
        /// </summary>
        public const int PLAYER_VIDEO_HEIGHT = 352;

        /// <summary>
        /// Player video width.
        /// </summary>
        public const int PLAYER_VIDEO_WIDTH = 480;

        /// <summary>
        /// Score panel width.
        /// </summary>
        public const int MATCH_PANEL_WIDTH = 450;

        /// <summary>
        /// Tabs header height.
        /// </summary>
        public const int TABS_HEADER_OFF_SET = 160;

        /// <summary>
        /// Default play list width.
        /// </summary>
        public const int PLAY_LIST_WIDTH = 300;

        /// <summary>
        /// Default Match navigator width.
        /// </summary>
        public const int MATCH_NAVIGATOR_WIDTH = 320;

        /// <summary>
        /// Default match panel height
        /// </summary>
        public const int MATCH_PANEL_HEIGHT = 202;

        private ChannelBasic m_channelBasic;
        private CollectionBasic m_collectionBasic;
        private MatchBasic m_matchBasic;
        private SearchContext m_matchSearchContext;
        private NavigationTreeDefinitionList m_navigationTreeDefinitionList;
        private bool m_restrictContentToCollection;
        private bool m_documentIsTarget;
        private ApplicationMode m_defaultApplicationMode;
        private IPlayerContext m_playerContext;
        private PlaylistList m_playlistList;
        private string m_version;
        private string m_server;
        private string m_securityToken;
        private bool m_isUserLoggedIn;
        private ApplicationType m_applicationType;
        private DCPReference m_dcpReference;
        private int m_matchPanelWidth;
        private int m_videoWidth;
        private int m_videoHeight;
        private int m_controlsHeight;
        private int m_navigatorHeight;
        private int m_playListWidth;
        private int m_matchNavigatorWidth;
        private int m_matchPanelHeight;
        private bool m_matchPanelBelow;
        private bool m_playListPlayAll;
        private bool m_hasPlayer;
        private bool m_hasOrganizer;
        private bool m_isItemViewPaged;
        private long m_itemPerPage_LargeLayout;
        private long m_itemPerPage_SmallLayout;
        private long[] m_itemPerPageList;
        private int m_pageIndexCount_LargeLayout;
        private int m_pageIndexCount_SmallLayout;
        private bool m_autoPlay;
        private bool m_autoSize;
        private bool m_autoShowMenu;
        private bool m_autoShowMatchNavigator;
        private bool m_activateSharing;
        private bool m_activateRenmevikPlayerLink;
        private bool m_logErrorOnServer;
        private int m_previewVideoSource;
        private double m_threshold;
        private string m_uiCulture;
        private string m_culture;
        private string[] m_supportedUICultures;

        /// <summary>
        /// Builds an instance holding the same defaults as Reset, so an Init call only has to
        /// override the keys it receives.
        /// </summary>
        public InitParams()
        {
            this.Reset();
        }

        /// <summary>
        /// Sets the points that were changed in the constructors
        /// </summary>
        public void Reset()
        {
            // Restores every field to its start-up default. Init does not call this, so call Reset
            // before Init to drop values left from an earlier Init.
            this.m_version = null;
            this.m_server = null;
            this.m_securityToken = null;
            this.m_isUserLoggedIn = false;
            this.m_applicationType = ApplicationType.Hosted;
            this.m_dcpReference = null;
            this.m_matchPanelWidth = 0;
            // The video starts at 480 x 352 with 40 pixels of controls. With no other overrides,
            // GetEmbedCode yields a 480 x 392 object.
            this.m_videoWidth = PLAYER_VIDEO_WIDTH;
            this.m_videoHeight = PLAYER_VIDEO_HEIGHT;
            this.m_controlsHeight = PLAYER_CONTROLS_HEIGHT;
            this.m_navigatorHeight = 0;
            this.m_playListWidth = 0;
            // -1 is a sentinel for "not set". It is still written as "detailsPanelWidth=-1",
            // because AddInt writes negative values too.
            this.m_matchNavigatorWidth = -1;
            // A negative panel height makes GetEmbedCode add the navigator height instead of the
            // match panel. Any value of 0 or more switches it to the match panel rule.
            this.m_matchPanelHeight = -1;
            this.m_matchPanelBelow = false;
            this.m_playListPlayAll = false;
            this.m_hasPlayer = true;
            this.m_hasOrganizer = true;
            this.m_isItemViewPaged = true;
            this.m_itemPerPage_LargeLayout = ITEM_PER_PAGE_LARGE_LAYOUT_VALUE;
            this.m_itemPerPage_SmallLayout = ITEM_PER_PAGE_SMALL_LAYOUT_VALUE;
            // This assigns the instance's own default array, not a copy. Changing an element
            // through ItemPerPageList also changes what a later Reset on this instance restores.
            this.m_itemPerPageList = ITEM_PER_PAGE_LIST_VALUE;
            this.m_pageIndexCount_LargeLayout = PAGE_INDEX_COUNT_LARGE_LAYOUT_VALUE;
            this.m_pageIndexCount_SmallLayout = PAGE_INDEX_COUNT_SMALL_LAYOUT_VALUE;
            this.m_autoPlay = true;
            this.m_autoSize = true;
            this.m_autoShowMenu = false;
            this.m_autoShowMatchNavigator = false;
            this.m_activateSharing = true;
            this.m_activateRenmevikPlayerLink = false;
            this.m_logErrorOnServer = false;
            this.m_previewVideoSource = 0;
            this.m_threshold = 0;
            this.m_uiCulture = null;
            this.m_culture = null;
            // A new array is created on every Reset, so edits to SupportedUICultures never outlive
            // a Reset.
            this.m_supportedUICultures = new string[] { "en", "fr", "de", "it", "ko", "ja", "zh" };
            this.m_channelBasic = null;
            this.m_collectionBasic = null;
            this.m_matchBasic = null;
            this.m_matchSearchContext = null;
            this.m_restrictContentToCollection = false;
            // Defaults to true. GetInitParamString only writes DocTarget when it is false, so a
            // missing key always means the default.
            this.m_documentIsTarget = true;
            this.m_navigationTreeDefinitionList = null;
            this.m_playlistList = null;
            this.m_defaultApplicationMode = null;
            // This is cleared here as well, so a reused instance does not keep the flag from a
            // previous switch.
            this.UpdatedByApplicationContext = false;
        }

        /// <summary>
        /// Version id of the control.
        /// </summary>
        public string Version
        {
            get
            {
                return this.m_version;
            }
            set
            {
                this.m_version = value;
            }
        }

        /// <summary>
        /// Server URL of the dataservices. If null it works locally.
        /// </summary>
        public string Server
        {
            get
            {
                return this.m_server;
            }
            set
            {
                this.m_server = value;
            }
        }

        /// <summary>
        /// Security token that is used when the DCP runs embedded in a DFPlayer session.
        /// </summary>
        public string SecurityToken
        {
            get
            {
                return this.m_securityToken;
            }
            set
            {
                this.m_securityToken = value;
            }
        }

        /// <summary>
        /// Is this DCP embedded?
        /// </summary>
        public bool IsEmbedded
        {
            get
            {
                // Always false. No field or parameter can change it.
                return false;
            }
        }

        /// <summary>
        /// Type of the application (desktop or hosted).
        /// </summary>
        public ApplicationType ApplicationType
        {
            get
            {
                return this.m_applicationType;
            }
            set
            {
                this.m_applicationType = value;
            }
        }

        /// <summary>
        /// Returns if the user is logged in or not
        /// </summary>
        public bool IsUserLoggedIn
        {
            get
            {
                return this.m_isUserLoggedIn;
            }
            set
            {
                this.m_isUserLoggedIn = value;
            }
        }

        /// <summary>
        /// Reference on the content that is currently active.
        /// </summary>
        public DCPReference ContentReference
        {
            get
            {
                return this.m_dcpReference;
            }
            set
            {
                this.m_dcpReference = value;
            }
        }

        /// <summary>
        /// Width of the score panel to show synchronized with the video.
        /// </summary>
        public int MatchPanelWidth
        {
            get
            {
                return this.m_matchPanelWidth;
            }
            set
            {
                this.m_matchPanelWidth = value;
            }
        }

        /// <summary>
        /// Width of the video in pixel.
        /// </summary>
        public int VideoWidth
        {
            get
            {
                return this.m_videoWidth;
            }
            set
            {
                this.m_videoWidth = value;
            }
        }

        /// <summary>
        /// Height of the video in pixel.
        /// </summary>
        public int VideoHeight
        {
            get
            {
                return this.m_videoHeight;
            }
            set
            {
                this.m_videoHeight = value;
            }
        }

        /// <summary>
        /// Height of the player controlset in pixel.
        /// </summary>
        public int ControlsHeight
        {
            get
            {
                return this.m_controlsHeight;
            }
            set
            {
                this.m_controlsHeight = value;
            }
        }

        /// <summary>
        /// Height of the video navigator in pixel.
        /// </summary>
        public int NavigatorHeight
        {
            get
            {
                return this.m_navigatorHeight;
            }
            set
            {
                this.m_navigatorHeight = value;
            }
        }

        /// <summary>
        /// The width of the playlist holder in the sliverlight app in points.
        /// </summary>
        public int PlayListWidth
        {
            get
            {
                return this.m_playListWidth;
            }
            set
            {
                this.m_playListWidth = value;
            }
        }

        /// <summary>
        /// The width of the Match Navigator  in the sliverlight app in points.
        /// </summary>
        public int MatchNavigatorWidth
        {
            get
            {
                return this.m_matchNavigatorWidth;
            }
            set
            {
                this.m_matchNavigatorWidth = value;
            }
        }

        /// <summary>
        /// The height of the Match Panel
        /// </summary>
        public int MatchPanelHeight
        {
            get
            {
                return this.m_matchPanelHeight;
            }
            set
            {
                this.m_matchPanelHeight = value;
            }
        }

        /// <summary>
        /// Specifies if the match panel should be placed below the video
        /// </summary>
        public bool MatchPanelBelow
        {
            get
            {
                return this.m_matchPanelBelow;
            }
            set
            {
                this.m_matchPanelBelow = value;
            }
        }

        /// <summary>
        /// Specifies if Play All button should be displayed
        /// </summary>
        public bool PlayListPlayAll
        {
            get
            {
                return this.m_playListPlayAll;
            }
            set
            {
                this.m_playListPlayAll = value;
            }
        }

        /// <summary>
        /// Check if playlists have been created
        /// </summary>
        public bool HasPlaylists
        {
            get
            {
                // This is also true when the playlists key was present but could not be parsed. In
                // that case CreatePlaylistListFromString returns an empty list, not null.
                return (PlaylistList != null);
            }
        }

        /// <summary>
        /// The playlists to be displayed
        /// </summary>
        public PlaylistList PlaylistList
        {
            get
            {
                return this.m_playlistList;
            }
            set
            {
                this.m_playlistList = value;
            }
        }

        /// <summary>
        /// Is a player visible.
        /// </summary>
        public bool HasPlayer
        {
            get
            {
                return this.m_hasPlayer;
            }
            set
            {
                this.m_hasPlayer = value;
            }
        }

        /// <summary>
        /// Is an organizer visible.
        /// </summary>
        public bool HasOrganizer
        {
            get
            {
                return this.m_hasOrganizer;
            }
            set
            {
                this.m_hasOrganizer = value;
            }
        }

        /// <summary>
        /// Are items grouped in pages.
        /// </summary>
        public bool IsItemViewPaged
        {
            get
            {
                return this.m_isItemViewPaged;
            }
            set
            {
                this.m_isItemViewPaged = value;
            }
        }

        /// <summary>
        /// Number of items per page when layout is large.
        /// </summary>
        public long ItemPerPage_LargeLayout
        {
            get
            {
                return this.m_itemPerPage_LargeLayout;
            }
            set
            {
                this.m_itemPerPage_LargeLayout = value;
            }
        }

        /// <summary>
        /// Number of items per page when layout is small.
        /// </summary>
        public long ItemPerPage_SmallLayout
        {
            get
            {
                return this.m_itemPerPage_SmallLayout;
            }
            set
            {
                this.m_itemPerPage_SmallLayout = value;
            }
        }

        /// <summary>
        /// The page size choices. The list is null when the itemmPerPageList value is empty, and an
        /// empty array when any entry fails to parse.
        /// </summary>
        public long[] ItemPerPageList
        {
            get { return m_itemPerPageList; }
            set { m_itemPerPageList = value; }
        }

        /// <summary>
        /// Page index count when layout is large.
        /// </summary>
        public int PageIndexCount_LargeLayout
        {
            get
            {
                return this.m_pageIndexCount_LargeLayout;
            }
            set
            {
                this.m_pageIndexCount_LargeLayout = value;
            }
        }

        /// <summary>
        /// Page index count when layout is small.
        /// </summary>
        public int PageIndexCount_SmallLayout
        {
            get
            {
                return this.m_pageIndexCount_SmallLayout;
            }
            set
            {
                this.m_pageIndexCount_SmallLayout = value;
            }
        }

        /// <summary>
        /// Should the video play as soon as the app starts.
        /// </summary>
        public bool AutoPlay
        {
            get
            {
                return this.m_autoPlay;
            }
            set
            {
                this.m_autoPlay = value;
            }
        }

        /// <summary>
        /// Should the DCP if possible be automatically sized and updated accordingly (should only be TRUE when the dcp is emebed without its container).
        /// </summary>
        public bool AutoSize
        {
            get
            {
                return this.m_autoSize;
            }
            set
            {
                this.m_autoSize = value;
            }
        }

        /// <summary>
        /// Should the app show its menu.
        /// </summary>
        public bool AutoShowMenu
        {
            get
            {
                return this.m_autoShowMenu;
            }
            set
            {
                this.m_autoShowMenu = value;
            }
        }

        /// <summary>
        /// Should the app show its Match Navigator.
        /// </summary>
        public bool AutoShowMatchNavigator
        {
            get
            {
                return this.m_autoShowMatchNavigator;
            }
            set
            {
                this.m_autoShowMatchNavigator = value;
            }
        }

        /// <summary>
        /// Is sharing activated. Will enable the sharing buttons in the app.
        /// </summary>
        public bool ActivateSharing
        {
            get
            {
                return this.m_activateSharing;
            }
            set
            {
                this.m_activateSharing = value;
            }
        }

        /// <summary>
        /// Should the buttons for downloading the video be active. The renmevik player program has to be installed in order to actually be able to download them.
        /// </summary>
        [Obsolete("Download via Renmevik Player on desktops is deprecated since 1st May 2014")]
        public bool ActivateRenmevikPlayerLink
        {
            get
            {
                return this.m_activateRenmevikPlayerLink;
            }
            set
            {
                this.m_activateRenmevikPlayerLink = value;
            }
        }

        /// <summary>
        /// Should app errors be logged on the server when using a hosted app.
        /// </summary>
        public bool LogErrorOnServer
        {
            get
            {
                return this.m_logErrorOnServer;
            }
            set
            {
                this.m_logErrorOnServer = value;
            }
        }

        /// <summary>
        /// What source should the video preview use.
        /// </summary>
        public int PreviewVideoSource
        {
            get
            {
                return this.m_previewVideoSource;
            }
            set
            {
                this.m_previewVideoSource = value;
            }
        }

        /// <summary>
        /// Read and written with the invariant culture, so a value such as 0.5 travels as "0.5",
        /// never "0,5".
        /// </summary>
        public double Threshold
        {
            get
            {
                return this.m_threshold;
            }
            set
            {
                this.m_threshold = value;
            }
        }

        /// <summary>
        /// The user is running in given user culture
        /// </summary>
        public string UICulture
        {
            get
            {
                return this.m_uiCulture;
            }
            set
            {
                this.m_uiCulture = value;
            }
        }

        /// <summary>
        /// Culture to format the dates in.
        /// </summary>
        public string Culture
        {
            get
            {
                return this.m_culture;
            }
            set
            {
                this.m_culture = value;
            }
        }

        /// <summary>
        /// What cultures are we aware of.
        /// </summary>
        public string[] SupportedUICultures
        {
            get
            {
                return this.m_supportedUICultures;
            }
            set
            {
                this.m_supportedUICultures = value;
            }
        }

        /// <summary>
        /// Channel to show.
        /// </summary>
        public ChannelBasic ChannelBasic
        {
            get
            {
                return this.m_channelBasic;
            }
            set
            {
                this.m_channelBasic = value;
            }
        }

        /// <summary>
        /// Collection to show.
        /// </summary>
        public CollectionBasic CollectionBasic
        {
            get
            {
                return this.m_collectionBasic;
            }
            set
            {
                this.m_collectionBasic = value;
            }
        }

        /// <summary>
        /// Match to show.
        /// </summary>
        public MatchBasic MatchBasic
        {
            get
            {
                return this.m_matchBasic;
            }
            set
            {
                this.m_matchBasic = value;
            }
        }

        /// <summary>
        /// Match search context.
        /// </summary>
        public SearchContext MatchSearchContext
        {
            get
            {
                return this.m_matchSearchContext;
            }
            set
            {
                this.m_matchSearchContext = value;
            }
        }

        /// <summary>
        /// When retrieving matches restrict them to the current collection defined by the search context.
        /// </summary>
        public bool RestrictContentToCollection
        {
            get
            {
                return this.m_restrictContentToCollection;
            }
            set
            {
                this.m_restrictContentToCollection = value;
            }
        }

        /// <summary>
        /// Does the ContentReference point to the active document or the one that was actually clicked in the client grid.
        /// </summary>
        public bool DocumentIsTarget
        {
            get
            {
                return this.m_documentIsTarget;
            }
            set
            {
                this.m_documentIsTarget = value;
            }
        }

        /// <summary>
        /// Default mode of the presenter.
        /// </summary>
        public ApplicationMode DefaultPresenterMode
        {
            get
            {
                return this.m_defaultApplicationMode;
            }
            set
            {
                this.m_defaultApplicationMode = value;
            }
        }

        /// <summary>
        /// Navigator tree to show in the match navigator.
        /// </summary>
        public NavigationTreeDefinitionList NavigationTreeDefinitionList
        {
            get
            {
                return this.m_navigationTreeDefinitionList;
            }
            set
            {
                this.m_navigationTreeDefinitionList = value;
            }
        }

        /// <summary>
        /// When switching from within the app, specifies if we should update the player from the state of the
        /// ApplicationContext
        /// </summary>
        public bool UpdatedByApplicationContext
        {
            // Auto-property with no backing field. Reset sets it to false.
            get;
            set;
        }

        /// <summary>
        /// Used By Sofware that embeds WebPresenter as a Plugin. It is used to retrieve the playing position of the
        /// embedding Player and to request a seek inside it.
        /// </summary>
        public IPlayerContext PlayerContext
        {
            get
            {
                return this.m_playerContext;
            }
            set
            {
                this.m_playerContext = value;
            }
        }

        /// <summary>
        /// Initializes the instance from the given parameters.
        /// </summary>
        /// <param name="initParams"></param>
        public void Init(IDictionary<string, string> initParams)
        {
            // version (optional)
            if (initParams.ContainsKey(VERSION))
            {
                // Keys that are absent leave the current value untouched. Values that are present
                // but unparsable fall back to the current value, except the content reference ids,
                // which fall back to 0.
                this.m_version = initParams[VERSION];
            }

            // server (not optional)
            if (initParams.ContainsKey(SERVER))
            {
                this.m_server = initParams[SERVER];
            }

            // security token (optional)
            if (initParams.ContainsKey(SECURITY_TOKEN))
            {
                this.m_securityToken = initParams[SECURITY_TOKEN];
            }

            // User Logged In (optional)
            if (initParams.ContainsKey(IS_USER_LOGGED_IN))
            {
                this.m_isUserLoggedIn = this.ReadBool(initParams[IS_USER_LOGGED_IN], false);
            }

            // DCPReference -> CR (optional)
            this.m_dcpReference = null;
            // Any exception while building the reference leaves ContentReference null instead of
            // aborting Init. A malformed CR value therefore just means no content is selected.
            try
            {
                // The path form in CR takes precedence. The separate poolId, collectionId,
                // matchId, sceneId and segmentId keys are ignored whenever CR is present.
                if (initParams.ContainsKey(CONTENT_REFERENCE))
                {
                    this.m_dcpReference = new DCPReference(initParams[CONTENT_REFERENCE]);
                }
                else if (initParams.ContainsKey(POOL_ID))
                {
                    // An unparsable or empty poolId becomes pool 0; the reference is still
                    // created.
                    long id = this.ReadLong(initParams[POOL_ID], 0);

                    this.m_dcpReference = new DCPReference(id);

                    if (initParams.ContainsKey(COLLECTION_ID))
                    {
                        this.m_dcpReference.CollectionId = this.ReadLong(initParams[COLLECTION_ID], 0);
                    }
                    if (initParams.ContainsKey(MATCH_ID))
                    {
                        this.m_dcpReference.MatchId = this.ReadLong(initParams[MATCH_ID], 0);
                    }
                    if (initParams.ContainsKey(SCENE_ID))
                    {
                        this.m_dcpReference.SceneId = this.ReadLong(initParams[SCENE_ID], 0);
                    }
                    if (initParams.ContainsKey(SEGMENT_ID))
                    {
                        this.m_dcpReference.SegmentId = this.ReadLong(initParams[SEGMENT_ID], 0);
                    }
                }
            }
            catch (Exception)
            {
                this.m_dcpReference = null;
            }

            // matchpanelwidth (optional)
            if (initParams.ContainsKey(MATCHPANEL_WIDTH))
            {
                this.m_matchPanelWidth = this.ReadInt(initParams[MATCHPANEL_WIDTH], this.m_matchPanelWidth);
            }

            // videoWidth (optional)
            if (initParams.ContainsKey(VIDEO_WIDTH))
            {
                this.m_videoWidth = this.ReadInt(initParams[VIDEO_WIDTH], this.m_videoWidth);
            }

            // videoHeight (optional)
            if (initParams.ContainsKey(VIDEO_HEIGHT))
            {
                this.m_videoHeight = this.ReadInt(initParams[VIDEO_HEIGHT], this.m_videoHeight);
            }

            // controlsHeight (optional)
            if (initParams.ContainsKey(CONTROLS_HEIGHT))
            {
                this.m_controlsHeight = this.ReadInt(initParams[CONTROLS_HEIGHT], this.m_controlsHeight);
            }

            // navigatorHeight (optional)
            if (initParams.ContainsKey(NAVIGATOR_HEIGHT))
            {
                this.m_navigatorHeight = this.ReadInt(initParams[NAVIGATOR_HEIGHT], this.m_navigatorHeight);
            }

            // playListWidth (optional)
            if (initParams.ContainsKey(PLAYLIST_WIDTH))
            {
                this.m_playListWidth = this.ReadInt(initParams[PLAYLIST_WIDTH], this.m_playListWidth);
            }

            // matchNavigatorWidth (optional)
            if (initParams.ContainsKey(MATCHNAVIGATOR_WIDTH_DEPRECATED))
            {
                // The deprecated key is read first so that detailsPanelWidth, read next, wins when
                // both are supplied. Swapping these two blocks would reverse that precedence.
                this.m_matchNavigatorWidth = this.ReadInt(initParams[MATCHNAVIGATOR_WIDTH_DEPRECATED], this.m_matchNavigatorWidth);
            }

            // This is the key GetInitParamString writes, so round-tripped strings only ever carry
            // this name.
            if (initParams.ContainsKey(MATCHNAVIGATOR_WIDTH))
            {
                this.m_matchNavigatorWidth = this.ReadInt(initParams[MATCHNAVIGATOR_WIDTH], this.m_matchNavigatorWidth);
            }

            // matchPanelHeight (optional)
            if (initParams.ContainsKey(MATCHPANEL_HEIGHT))
            {
                this.m_matchPanelHeight = this.ReadInt(initParams[MATCHPANEL_HEIGHT], this.m_matchPanelHeight);
            }

            // MatchPanelBelow (optional)
            if (initParams.ContainsKey(MATCHPANEL_BELOW))
            {
                this.m_matchPanelBelow = this.ReadBool(initParams[MATCHPANEL_BELOW], this.m_matchPanelBelow);
            }

            // playListPlayAll (optional)
            if (initParams.ContainsKey(PLAYLIST_PLAY_ALL))
            {
                this.m_playListPlayAll = this.ReadBool(initParams[PLAYLIST_PLAY_ALL], this.m_playListPlayAll);
            }

            // hasPlayer (optional)
            if (initParams.ContainsKey(HAS_PLAYER))
            {
                this.m_hasPlayer = this.ReadBool(initParams[HAS_PLAYER], this.m_hasPlayer);
            }

            // hasOrganizer (optional)
            if (initParams.ContainsKey(HAS_ORGANIZER))
            {
                this.m_hasOrganizer = this.ReadBool(initParams[HAS_ORGANIZER], this.m_hasOrganizer);
            }

            // isItemViewPaged (optional)
            if (initParams.ContainsKey(IS_ITEM_VIEW_PAGED))
            {
                this.m_isItemViewPaged = this.ReadBool(initParams[IS_ITEM_VIEW_PAGED], this.m_isItemViewPaged);
            }

            // gridLayoutElements (optional)
            if (initParams.ContainsKey(ITEM_PER_PAGE_LARGE_LAYOUT))
            {
                // Values of 0 or below parse fine here. AddLong never writes them back, so they do
                // not survive a round trip.
                this.m_itemPerPage_LargeLayout = this.ReadLong(initParams[ITEM_PER_PAGE_LARGE_LAYOUT], this.m_itemPerPage_LargeLayout);
            }

            // gridLayoutElements (optional)
            if (initParams.ContainsKey(ITEM_PER_PAGE_SMALL_LAYOUT))
            {
                this.m_itemPerPage_SmallLayout = this.ReadLong(initParams[ITEM_PER_PAGE_SMALL_LAYOUT],
                                                               this.m_itemPerPage_SmallLayout);
            }

            // gridLayoutElements (optional)
            if (initParams.ContainsKey(ITEM_PER_PAGE_LIST))
            {
                // Replaces the whole list. An empty value yields null and a bad entry yields an
                // empty array, not the previous list.
                this.m_itemPerPageList = this.CreateItemPerPageListFromString(initParams[ITEM_PER_PAGE_LIST]);
            }

            // gridPageIndexCount (optional)
            if (initParams.ContainsKey(PAGE_INDEX_COUNT_LARGE_LAYOUT))
            {
                this.m_pageIndexCount_LargeLayout = this.ReadInt(initParams[PAGE_INDEX_COUNT_LARGE_LAYOUT],
                                                                 this.m_pageIndexCount_LargeLayout);
            }

            // gridPageIndexCount (optional)
            if (initParams.ContainsKey(PAGE_INDEX_COUNT_SMALL_LAYOUT))
            {
                this.m_pageIndexCount_SmallLayout = this.ReadInt(initParams[PAGE_INDEX_COUNT_SMALL_LAYOUT],
                                                                 this.m_pageIndexCount_SmallLayout);
            }

            // autoPlay (optional)
            if (initParams.ContainsKey(AUTO_PLAY))
            {
                this.m_autoPlay = this.ReadBool(initParams[AUTO_PLAY], this.m_autoPlay);
            }

            // autoSize (optional)
            if (initParams.ContainsKey(AUTO_SIZE))
            {
                this.m_autoSize = this.ReadBool(initParams[AUTO_SIZE], this.m_autoSize);
            }

            // autoShowMenu (optional)
            if (initParams.ContainsKey(AUTO_SHOW_MENU))
            {
                this.m_autoShowMenu = this.ReadBool(initParams[AUTO_SHOW_MENU], this.m_autoShowMenu);
            }

            // autoShowMatchNavigator (optional)
            if (initParams.ContainsKey(AUTO_SHOW_MATCHNAVIGATOR))
            {
                this.m_autoShowMatchNavigator = this.ReadBool(initParams[AUTO_SHOW_MATCHNAVIGATOR], this.m_autoShowMatchNavigator);
            }

            // activateSharing (optional)
            if (initParams.ContainsKey(ACTIVATE_SHARING))
            {
                this.m_activateSharing = this.ReadBool(initParams[ACTIVATE_SHARING], this.m_activateSharing);
            }

            // activateRenmevikPlayerLink (optional)
            if (initParams.ContainsKey(ACTIVATE_RENMEVIK_PLAYER_LINK))
            {
                this.m_activateRenmevikPlayerLink = this.ReadBool(initParams[ACTIVATE_RENMEVIK_PLAYER_LINK], this.m_activateRenmevikPlayerLink);
            }

            // Log errors on server (optional)
            if (initParams.ContainsKey(LOG_ERROR_ON_SERVER))
            {
                this.m_logErrorOnServer = this.ReadBool(initParams[LOG_ERROR_ON_SERVER], this.m_logErrorOnServer);
            }

            // previewvideosource (optional)
            if (initParams.ContainsKey(PREVIEW_VIDEOSOURCE))
            {
                this.m_previewVideoSource = this.ReadInt(initParams[PREVIEW_VIDEOSOURCE], this.m_previewVideoSource);
            }

            // threshold (optional)
            if (initParams.ContainsKey(THRESHOLD))
            {
                this.m_threshold = this.ReadDouble(initParams[THRESHOLD], this.m_threshold);
            }

            // uiCulture (optional)
            if (initParams.ContainsKey(UICULTURE))
            {
                // Taken verbatim. It is not checked against SupportedUICultures.
                this.m_uiCulture = initParams[UICULTURE];
            }

            // culture (optional)
            if (initParams.ContainsKey(CULTURE))
            {
                this.m_culture = initParams[CULTURE];
            }

            // channel (optional)
            if (initParams.ContainsKey(CHANNEL_BASIC))
            {
                // Failures in the JSON helpers give null, which overwrites any channel set
                // earlier.
                this.m_channelBasic = CreateChannelBasicFromString(initParams[CHANNEL_BASIC]);
            }

            // collection (optional)
            if (initParams.ContainsKey(COLLECTION_BASIC))
            {
                this.m_collectionBasic = CreateCollectionBasicFromString(initParams[COLLECTION_BASIC]);
            }

            // match (optional)
            if (initParams.ContainsKey(MATCH_BASIC))
            {
                this.m_matchBasic = CreateMatchBasicFromString(initParams[MATCH_BASIC]);
            }

            // restrict content to collection (optional)
            if (initParams.ContainsKey(RESTRICT_CONTENT_TO_COLLECTION))
            {
                this.m_restrictContentToCollection = this.ReadBool(initParams[RESTRICT_CONTENT_TO_COLLECTION], this.m_restrictContentToCollection);
            }

            // document is target (optional)
            if (initParams.ContainsKey(DOCUMENT_IS_TARGET))
            {
                this.m_documentIsTarget = this.ReadBool(initParams[DOCUMENT_IS_TARGET], this.m_documentIsTarget);
            }

            // default presenter mode
            if (initParams.ContainsKey(DEFAULT_PRESENTER_MODE))
            {
                // Unlike the other complex values, this is not wrapped in a try. An exception from
                // Deserialize escapes Init, leaving every field assigned above already changed and
                // the later keys unread.
                this.m_defaultApplicationMode = new ApplicationMode();
                this.m_defaultApplicationMode.Deserialize(initParams[DEFAULT_PRESENTER_MODE]);
            }

            // matchSearchContext (optional)
            if (initParams.ContainsKey(MATCH_SEARCH_CONTEXT))
            {
                this.m_matchSearchContext = CreateSearchContextFromString(initParams[MATCH_SEARCH_CONTEXT]);
            }

            // navigation tree definition list (optional)
            if (initParams.ContainsKey(NAVIGATION_TREE_DEFINITION_LIST))
            {
                this.m_navigationTreeDefinitionList = CreateNavigationTreeDefinitionListFromString(initParams[NAVIGATION_TREE_DEFINITION_LIST]);
            }

            // playlists (optional)
            if (initParams.ContainsKey(PLAYLISTS))
            {
                // Never null after this line, even for garbage input; see
                // CreatePlaylistListFromString.
                this.m_playlistList = CreatePlaylistListFromString(initParams[PLAYLISTS]);
            }
        }

        /// <summary>
        /// Gets an initParams string representation of this object.
        /// </summary>
        /// <param name="bForEmbedCode">Specify true if the string will be used to build an embed code.</param>
        /// <param name="bForPlayLists">Specifies if we include play lists in the init params. This depends of the fact enough space is left over in the javascript initparams sting.
        ///                             The set is split in two string as a work around.</param>
        /// <returns></returns>
        public string GetInitParamString(bool bForEmbedCode, bool bForPlayLists)
        {
            // Builds "key=value" pairs joined by commas. Every complex value embedded here must
            // have its commas escaped, or the pairs would split inside it.
            string result = "";

            // The embed code carries the version and a non-default server. The security token and
            // login flag are only written for the in-app string, never into the published snippet.
            if (bForEmbedCode)
            {
                if (m_version != null)
                {
                    AddString(ref result, VERSION, m_version);
                }
                // The server is left out when it is one of the two default hosts, so an embed
                // pointing at either host carries no server key.
                if ((m_server != null) && (m_server != RENMEVIK_TV) && (m_server != RENMEVIK_TV2))
                {
                    AddString(ref result, SERVER, m_server);
                }
            }
            else
            {
                if (m_securityToken != null)
                {
                    AddString(ref result, SECURITY_TOKEN, m_securityToken);
                }

                // Written as 1/0 because ReadBool treats only the integer 1 as true.
                AddInt(ref result, IS_USER_LOGGED_IN, this.m_isUserLoggedIn == true ? 1 : 0);
            }

            // CR is always emitted, even as "CR=" when there is no reference. AddString skips only
            // null, not empty.
            AddString(ref result, CONTENT_REFERENCE, this.ContentReference != null ? this.ContentReference.ToPathStringForm() : string.Empty);
            AddInt(ref result, MATCHPANEL_WIDTH, this.m_matchPanelWidth);
            AddInt(ref result, VIDEO_WIDTH, this.m_videoWidth);
            AddInt(ref result, VIDEO_HEIGHT, this.m_videoHeight);
            AddInt(ref result, CONTROLS_HEIGHT, this.m_controlsHeight);
            AddInt(ref result, NAVIGATOR_HEIGHT, this.m_navigatorHeight);
            AddInt(ref result, MATCHNAVIGATOR_WIDTH, this.m_matchNavigatorWidth);
            AddInt(ref result, MATCHPANEL_HEIGHT, this.m_matchPanelHeight);
            AddInt(ref result, MATCHPANEL_BELOW, this.m_matchPanelBelow == true ? 1 : 0);
            AddInt(ref result, PLAYLIST_PLAY_ALL, this.m_playListPlayAll == true ? 1 : 0);
            AddInt(ref result, HAS_PLAYER, this.m_hasPlayer == true ? 1 : 0);
            AddInt(ref result, HAS_ORGANIZER, this.m_hasOrganizer == true ? 1 : 0);
            AddInt(ref result, IS_ITEM_VIEW_PAGED, this.m_isItemViewPaged == true ? 1 : 0);
            // AddLong drops values of 0 or less, so the reader keeps its defaults of 12 and 6 in
            // that case.
            AddLong(ref result, ITEM_PER_PAGE_LARGE_LAYOUT, this.m_itemPerPage_LargeLayout);
            AddLong(ref result, ITEM_PER_PAGE_SMALL_LAYOUT, this.m_itemPerPage_SmallLayout);
            // A null list produces "itemmPerPageList=" with an empty value. Reading that back
            // gives a null list again.
            AddString(ref result, ITEM_PER_PAGE_LIST, ItemPerPageListToString(this.m_itemPerPageList));
            AddInt(ref result, PAGE_INDEX_COUNT_LARGE_LAYOUT, this.m_pageIndexCount_LargeLayout);
            AddInt(ref result, PAGE_INDEX_COUNT_SMALL_LAYOUT, this.m_pageIndexCount_SmallLayout);
            AddInt(ref result, AUTO_PLAY, this.m_autoPlay == true ? 1 : 0);
            AddInt(ref result, AUTO_SIZE, this.m_autoSize == true ? 1 : 0);
            AddInt(ref result, AUTO_SHOW_MENU, this.m_autoShowMenu == true ? 1 : 0);
            AddInt(ref result, AUTO_SHOW_MATCHNAVIGATOR, this.m_autoShowMatchNavigator == true ? 1 : 0);
            AddInt(ref result, ACTIVATE_SHARING, this.m_activateSharing == true ? 1 : 0);
            AddInt(ref result, ACTIVATE_RENMEVIK_PLAYER_LINK, this.m_activateRenmevikPlayerLink == true ? 1 : 0);
            AddInt(ref result, LOG_ERROR_ON_SERVER, this.m_logErrorOnServer == true ? 1 : 0);
            AddInt(ref result, PREVIEW_VIDEOSOURCE, this.m_previewVideoSource);
            AddDouble(ref result, THRESHOLD, this.m_threshold);
            // Null cultures are skipped entirely, so the reader keeps its own null default.
            AddString(ref result, UICULTURE, this.m_uiCulture);
            AddString(ref result, CULTURE, this.m_culture);

            // Written only when it differs from the Reset default of false, which keeps the string
            // short.
            if (this.m_restrictContentToCollection)
            {
                AddInt(ref result, RESTRICT_CONTENT_TO_COLLECTION, this.m_restrictContentToCollection == true ? 1 : 0);
            }

            // Likewise, only the non-default false value is written.
            if (!this.m_documentIsTarget)
            {
                AddInt(ref result, DOCUMENT_IS_TARGET, 0);
            }

            // These parameters are not supported in the embed code
            if (!bForEmbedCode)
            {
                // These values are only produced for the in-app string. They never appear in the
                // embed code, whatever bForPlayLists says.
                if (this.m_defaultApplicationMode != null)
                {
                    AddString(ref result, DEFAULT_PRESENTER_MODE, this.m_defaultApplicationMode.Serialize());
                }

                if (this.m_channelBasic != null)
                {
                    AddString(ref result, CHANNEL_BASIC, ChannelBasicToString(this.m_channelBasic));
                }

                if (this.CollectionBasic != null)
                {
                    AddString(ref result, COLLECTION_BASIC, CollectionBasicToString(this.m_collectionBasic));
                }

                if (this.MatchBasic != null)
                {
                    AddString(ref result, MATCH_BASIC, MatchBasicToString(this.m_matchBasic));
                }

                if (this.m_matchSearchContext != null)
                {
                    AddString(ref result, MATCH_SEARCH_CONTEXT, SearchContextToString(this.m_matchSearchContext));
                }

                if (this.m_navigationTreeDefinitionList != null)
                {
                    AddString(ref result, NAVIGATION_TREE_DEFINITION_LIST, NavigationTreeDefinitionListToString(this.m_navigationTreeDefinitionList));
                }
            }

            // Play lists are only included in the embed code when requested
            if (bForEmbedCode && bForPlayLists)
            {
                // bForPlayLists has no effect unless bForEmbedCode is also true. The playlist
                // width only matters for embed sizing.
                AddInt(ref result, PLAYLIST_WIDTH, this.m_playListWidth);
                // With no playlists this writes "playLists=" with an empty value. On reading, that
                // becomes an empty list, not null.
                AddString(ref result, PLAYLISTS, PlaylistListToString(this.m_playlistList));
            }

            return result;
        }

        /// <summary>
        /// Carries only the content reference, so a video link restores the selected content and
        /// leaves every other setting at the receiver's defaults.
        /// </summary>
        public string GetInitParamStringForVideoLink()
        {
            string result = "";
            // As in GetInitParamString, a missing reference still yields "CR=" rather than
            // omitting the key.
            AddString(ref result, CONTENT_REFERENCE, this.ContentReference != null ? this.ContentReference.ToPathStringForm() : string.Empty);
            return result;
        }

        /// <summary>
        /// Serializes a deep copy, not the live object. Any exception yields an empty string, which
        /// the caller still writes as an empty value.
        /// </summary>
        private string ChannelBasicToString(ChannelBasic channelBasic)
        {
            try
            {
                if (channelBasic != null)
                {
                    ChannelBasic outputChannel = new ChannelBasic();
                    channelBasic.DeepCopyTo(outputChannel);
                    return JsonSerializerHelper.Serialize(outputChannel);
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Any deserialization failure, including an empty string, yields null.
        /// </summary>
        private ChannelBasic CreateChannelBasicFromString(string channelBasicString)
        {
            try
            {
                return JsonSerializerHelper.Deserialize<ChannelBasic>(channelBasicString);
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Same copy-then-serialize pattern as ChannelBasicToString, with an empty string on
        /// failure.
        /// </summary>
        private string CollectionBasicToString(CollectionBasic collectionBasic)
        {
            try
            {
                if (collectionBasic != null)
                {
                    CollectionBasic outputCollection = new CollectionBasic();
                    collectionBasic.DeepCopyTo(outputCollection);
                    return JsonSerializerHelper.Serialize(outputCollection);
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// A failure yields null and replaces any earlier collection.
        /// </summary>
        private CollectionBasic CreateCollectionBasicFromString(string collectionBasicString)
        {
            try
            {
                return JsonSerializerHelper.Deserialize<CollectionBasic>(collectionBasicString);
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Same copy-then-serialize pattern. A failure gives an empty string.
        /// </summary>
        private string MatchBasicToString(MatchBasic matchBasic)
        {
            try
            {
                if (matchBasic != null)
                {
                    MatchBasic matchInputDef = new MatchBasic();
                    matchBasic.DeepCopyTo(matchInputDef);
                    return JsonSerializerHelper.Serialize(matchInputDef);
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// A failure yields null.
        /// </summary>
        private MatchBasic CreateMatchBasicFromString(string matchBasicString)
        {
            try
            {
                return JsonSerializerHelper.Deserialize<MatchBasic>(matchBasicString);
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Writes the context as XML with no declaration, then escapes it so it can sit inside a
        /// comma-separated, quote-delimited initParams value.
        /// </summary>
        private string SearchContextToString(SearchContext searchContext)
        {
            try
            {
                if (searchContext != null)
                {
                    StringWriter stringWriter = new StringWriter();
                    XmlWriter xmlWriter = XmlWriter.Create(stringWriter, CreateXmlWriterSettings());
                    searchContext.WriteXml(xmlWriter);
                    // The XmlWriter buffers its output. It must be flushed before the StringWriter
                    // is read, or the returned text would be truncated or empty.
                    xmlWriter.Flush();
                    stringWriter.Flush();
                    string output = stringWriter.ToString();
                    xmlWriter.Close();
                    stringWriter.Close();
                    return EscapeInitParamsString(output);
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Unescapes before parsing. Any parse or read error yields null.
        /// </summary>
        private SearchContext CreateSearchContextFromString(string searchContextString)
        {
            try
            {
                StringReader stringReader = new StringReader(UnescapeInitParamsString(searchContextString));
                XmlReader xmlReader = XmlReader.Create(stringReader);
                SearchContext searchContext = new SearchContext();
                searchContext.ReadXml(xmlReader);
                xmlReader.Close();
                stringReader.Close();
                return searchContext;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Same XML-then-escape pattern as SearchContextToString. Null or a failure gives an empty
        /// string.
        /// </summary>
        private string PlaylistListToString(PlaylistList playlistList)
        {
            try
            {
                if (playlistList != null)
                {
                    StringWriter stringWriter = new StringWriter();
                    XmlWriter xmlWriter = XmlWriter.Create(stringWriter, CreateXmlWriterSettings());
                    playlistList.WriteXml(xmlWriter);
                    xmlWriter.Flush();
                    stringWriter.Flush();
                    string output = stringWriter.ToString();
                    xmlWriter.Close();
                    stringWriter.Close();
                    return EscapeInitParamsString(output);
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Unlike the other readers, this returns an empty list instead of null on failure.
        /// </summary>
        private PlaylistList CreatePlaylistListFromString(string playlistListString)
        {
            try
            {
                StringReader stringReader = new StringReader(UnescapeInitParamsString(playlistListString));
                XmlReader xmlReader = XmlReader.Create(stringReader);
                PlaylistList playlistList = new PlaylistList();
                // IsStartElement skips to the first element. Only a root named Pll is read, and
                // any other root silently gives an empty list.
                if (xmlReader.IsStartElement("Pll"))
                {
                    playlistList.ReadXml(xmlReader);
                }
                xmlReader.Close();
                stringReader.Close();
                return playlistList;
            }
            catch (Exception)
            {
            }
            return new PlaylistList();
        }

        /// <summary>
        /// Same XML-then-escape pattern, with an empty string on null or failure.
        /// </summary>
        private string NavigationTreeDefinitionListToString(NavigationTreeDefinitionList navigationTreeDefinitionList)
        {
            try
            {
                if (navigationTreeDefinitionList != null)
                {
                    StringWriter stringWriter = new StringWriter();
                    XmlWriter xmlWriter = XmlWriter.Create(stringWriter, CreateXmlWriterSettings());
                    navigationTreeDefinitionList.WriteXml(xmlWriter);
                    xmlWriter.Flush();
                    stringWriter.Flush();
                    string output = stringWriter.ToString();
                    xmlWriter.Close();
                    stringWriter.Close();
                    return EscapeInitParamsString(output);
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// A failure yields null.
        /// </summary>
        private NavigationTreeDefinitionList CreateNavigationTreeDefinitionListFromString(string navigationTreeDefinitionListString)
        {
            try
            {
                StringReader stringReader = new StringReader(UnescapeInitParamsString(navigationTreeDefinitionListString));
                XmlReader xmlReader = XmlReader.Create(stringReader);
                NavigationTreeDefinitionList navigationTreeDefinitionList = new NavigationTreeDefinitionList();
                navigationTreeDefinitionList.ReadXml(xmlReader);
                xmlReader.Close();
                stringReader.Close();
                return navigationTreeDefinitionList;
            }
            catch (Exception)
            {
            }
            return null;
        }

        private XmlWriterSettings CreateXmlWriterSettings()
        {
            XmlWriterSettings xmlWriterSetting = new XmlWriterSettings();
            // No XML declaration is written, so the value is just the element. Without this
            // setting, a declaration with its quoted attributes would be added to every value.
            xmlWriterSetting.OmitXmlDeclaration = true;
            xmlWriterSetting.Encoding = System.Text.Encoding.Unicode;
            return xmlWriterSetting;
        }

        /// <summary>
        /// Reverses EscapeInitParamsString. Null or empty input gives an empty string, never null.
        /// </summary>
        private string UnescapeInitParamsString(string input)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(input))
            {
                result = input.Replace(AMPERSAND_ISO_CHAR, "&");
                result = result.Replace(APOSTROPHE_ISO_CHAR, "'");
                result = result.Replace(QUOTE_ISO_CHAR, "\"");
                result = result.Replace(COMMA_ISO_CHAR, ",");
            }
            return result;
        }

        /// <summary>
        /// The ampersand is replaced first. Done later, it would re-escape the "&amp;" inside the
        /// entities that the following replacements introduce. Example: a'b,c becomes
        /// a&amp;#39;b_#44_c.
        /// </summary>
        private string EscapeInitParamsString(string input)
        {
            string ouput = string.Empty;
            if (!string.IsNullOrEmpty(input))
            {
                // Ampersands, apostrophes and quotes would break the single-quoted HTML attribute
                // in the embed template. Commas would split the value into extra parameters.
                ouput = input.Replace("&", AMPERSAND_ISO_CHAR);
                ouput = ouput.Replace("'", APOSTROPHE_ISO_CHAR);
                ouput = ouput.Replace("\"", QUOTE_ISO_CHAR);
                ouput = ouput.Replace(",", COMMA_ISO_CHAR);
            }
            return ouput;
        }

        /// <summary>
        /// Escaped form of the ampersand in initParams strings.
        /// </summary>
        public const string AMPERSAND_ISO_CHAR = "&#38;";

        /// <summary>
        /// Escaped form of the apostrophe in initParams strings.
        /// </summary>
        public const string APOSTROPHE_ISO_CHAR = "&#39;";

        /// <summary>
        /// Escaped form of the double quote in initParams strings.
        /// </summary>
        public const string QUOTE_ISO_CHAR = "&#34;";

        /// <summary>
        /// Escaped form of the comma in initParams strings.
        /// </summary>
        public const string COMMA_ISO_CHAR = "_#44_";

        #region ItemsPerPageList

        /// <summary>
        /// Semicolon, not comma, because comma already separates initParams pairs. Example: { 12,
        /// 36, 60 } travels as "12;36;60".
        /// </summary>
        private const char ITEM_PER_PAGE_LIST_SEPARATOR = ';';

        /// <summary>
        /// An empty input gives null. Any unparsable entry, including one left by a trailing
        /// separator, gives an empty array. long.Parse uses the current culture here.
        /// </summary>
        private long[] CreateItemPerPageListFromString(string initparamString)
        {
            if (string.IsNullOrEmpty(initparamString))
            {
                return null;
            }
            try
            {
                string[] values = initparamString.Split(ITEM_PER_PAGE_LIST_SEPARATOR);
                long[] result = new long[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    result[i] = long.Parse(values[i]);
                }
                return result;
            }
            catch
            {
            }
            return new long[0];
        }

        /// <summary>
        /// Joins with the separator and no trailing one. Null gives an empty string; an empty array
        /// also gives an empty string.
        /// </summary>
        private string ItemPerPageListToString(long[] m_itemPerPageList)
        {
            if (m_itemPerPageList == null)
            {
                return string.Empty;
            }
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < m_itemPerPageList.Length; i++)
            {
                builder.Append(m_itemPerPageList[i].ToString());

                if (i != m_itemPerPageList.Length - 1)
                {
                    builder.Append(ITEM_PER_PAGE_LIST_SEPARATOR);
                }
            }

            return builder.ToString();
        }

        #endregion ItemsPerPageList

        /// <summary>
        /// Builds the embed code to be pasted in a web page.
        /// </summary>
        /// <param name="bForPlayLists">Specifies if we should use initparams for play lists. If not enough space in the init paramsstring, it is split into 2 sets.</param>
        /// <returns>The embed code to directly paste on a web page</returns>
        public string GetEmbedCode(bool bForPlayLists)
        {
            // The embed code always uses the embed form, so no security token or complex values
            // reach the page.
            string initParamString = GetInitParamString(true, bForPlayLists);
            // A null server concatenates as an empty string, which leaves a relative path to the
            // application.
            string application = m_server + "/ClientBin/WebPresenterApp.xap";

            // The width grows by the playlist width only when playlists are embedded. Example: 480
            // + 300 = 780.
            int width = this.m_videoWidth;
            if (bForPlayLists)
            {
                width += this.m_playListWidth;
            }

            int height = 0;
            // A match panel height of 0 or more uses the panel rule and ignores the navigator.
            // Example: 352 + 40 + 202 = 594 when the panel is below, otherwise 392.
            if (this.m_matchPanelHeight >= 0)
            {
                height = this.m_videoHeight + this.m_controlsHeight;
                if (this.m_matchPanelBelow)
                {
                    height += m_matchPanelHeight;
                }
            }
            else
            {
                // Used when MatchPanelHeight is negative, which is the Reset default. Example: 352
                // + 40 + 90 = 482 with a 90-pixel navigator.
                height = this.m_videoHeight + this.m_controlsHeight + this.m_navigatorHeight;
            }

            // The placeholders are {0} width, {1} height, {2} source and {3} initParams, in that
            // order. The initParams land inside a single-quoted attribute.
            string embedCode = string.Format(g_embedCodeTemplate,
                                             width,
                                             height,
                                             application,
                                             initParamString
                                             );

            return embedCode;
        }

        /// <summary>
        /// Wraps the snippet in an AddEmbedCode call with double-quoted JavaScript string
        /// arguments.
        /// </summary>
        public static string GetGlobalEmbedCodeSetterJsCode(string embedCode, string embedCodeIdentifier)
        {
            // Double quotes become single quotes so they cannot end the JavaScript string literal
            // early.
            string safeEmbedCode = embedCode.Replace("\"", "'");
            // "\r\n" is removed before "\n", so no stray "\r" is left behind. A JavaScript string
            // literal cannot span lines.
            safeEmbedCode = safeEmbedCode.Replace("\r\n", "");
            safeEmbedCode = safeEmbedCode.Replace("\n", "");

            // Creation of the javascript to be called from the client app.
            string callFunctionString = "AddEmbedCode(\"" + embedCodeIdentifier + "\",\"" + safeEmbedCode + "\");";
            return callFunctionString;
        }

        /// <summary>
        /// Skips null values but writes empty ones as "key=". The first pair gets no leading comma.
        /// </summary>
        protected void AddString(ref string result, string paramName, string param)
        {
            if (param != null)
            {
                if (string.IsNullOrEmpty(result))
                {
                    result = paramName + "=" + param;
                }
                else
                {
                    result = result + "," + paramName + "=" + param;
                }
            }
        }

        /// <summary>
        /// Only positive values are written. Zero and negative longs leave no key at all.
        /// </summary>
        protected void AddLong(ref string result, string paramName, long id)
        {
            if (id > 0)
            {
                if (string.IsNullOrEmpty(result))
                {
                    result = paramName + "=" + id.ToString();
                }
                else
                {
                    result = result + "," + paramName + "=" + id.ToString();
                }
            }
        }

        /// <summary>
        /// Always writes the value, including 0 and negatives such as the -1 sentinels.
        /// </summary>
        protected void AddInt(ref string result, string paramName, int i)
        {
            if (string.IsNullOrEmpty(result))
            {
                result = paramName + "=" + i.ToString();
            }
            else
            {
                result = result + "," + paramName + "=" + i.ToString();
            }
        }

        /// <summary>
        /// Uses the invariant culture so the decimal separator is never a comma, which would
        /// collide with the pair separator.
        /// </summary>
        protected void AddDouble(ref string result, string paramName, double d)
        {
            if (string.IsNullOrEmpty(result))
            {
                result = paramName + "=" + d.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                result = result + "," + paramName + "=" + d.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Uses NumberStyles.Any with the invariant culture, so surrounding spaces, signs and group
        /// separators are accepted. Anything unparsable, empty or null returns defaultValue.
        /// </summary>
        protected long ReadLong(string stringToParse, long defaultValue)
        {
            if (!string.IsNullOrEmpty(stringToParse))
            {
                long result = 0;
                bool parsingResult = long.TryParse(stringToParse, NumberStyles.Any, CultureInfo.InvariantCulture, out result);
                if (parsingResult)
                {
                    return result;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Same rules as ReadLong. A value outside the int range fails to parse and returns
        /// defaultValue.
        /// </summary>
        protected int ReadInt(string stringToParse, int defaultValue)
        {
            if (!string.IsNullOrEmpty(stringToParse))
            {
                int result = 0;
                bool parsingResult = int.TryParse(stringToParse, NumberStyles.Any, CultureInfo.InvariantCulture, out result);
                if (parsingResult)
                {
                    return result;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Only the integer 1 means true. Any other integer, such as 0 or 2, means false, while
        /// text like "true" fails to parse and returns defaultValue.
        /// </summary>
        protected bool ReadBool(string stringToParse, bool defaultValue)
        {
            if (!string.IsNullOrEmpty(stringToParse))
            {
                int result = 0;
                bool parsingResult = int.TryParse(stringToParse, NumberStyles.Any, CultureInfo.InvariantCulture, out result);
                if (parsingResult)
                {
                    return (result == 1);
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Invariant culture, so "0.5" parses as one half whatever the thread culture is.
        /// </summary>
        protected double ReadDouble(string stringToParse, double defaultValue)
        {
            if (!string.IsNullOrEmpty(stringToParse))
            {
                double result = 0;
                bool parsingResult = double.TryParse(stringToParse, NumberStyles.Any, CultureInfo.InvariantCulture, out result);
                if (parsingResult)
                {
                    return result;
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Checks the raw parameters without building an instance. A key that is present with any
        /// non-null value counts, even an empty string.
        /// </summary>
        public static bool HasSecurityToken(IDictionary<string, string> initParams)
        {
            string securityToken = null;

            if (initParams.ContainsKey(SECURITY_TOKEN))
            {
                securityToken = initParams[SECURITY_TOKEN];
            }

            if (securityToken != null)
            {
                return true;
            }

            return false;
        }
    }
}
