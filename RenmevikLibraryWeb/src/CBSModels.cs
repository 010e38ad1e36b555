using System;
using System.Runtime.Serialization;
using Renmevik.Library.Base;

namespace Renmevik.Library.Web
{
    #region Helper Classes

    [DataContract]
    public class UploadParams
    {
        [DataMember]
        public string ServiceUrl { get; set; }

        [DataMember]
        public string RootFolder { get; set; }

        [DataMember]
        public string BucketName { get; set; }
    }

    #endregion // Helper Classes

    #region Media Collaboration

    /// <summary>
    /// The contract name and namespace are part of the wire format; changing them breaks exchange
    /// with peers using the same contract.
    /// </summary>
    [DataContract(Name = "CBSAWSCredentials", Namespace = "http://www.videoportal.example/2007/12/MobileDeviceService")]
    public class CBSAWSCredentials
    {        
        [DataMember(Name = "AWSAccessKeyId")]
        public string AWSAccessKeyId
        {
            get { return m_AWSAccessKeyId; }
            set { m_AWSAccessKeyId = value; }
        }
        private string m_AWSAccessKeyId;

        [DataMember(Name = "AWSSecretAccessKey")]
        public string AWSSecretAccessKey
        {
            get { return m_AWSSecretAccessKey; }
            set { m_AWSSecretAccessKey = value; }
        }
        private string m_AWSSecretAccessKey;

        [DataMember(Name = "AWSSessionToken")]
        public string AWSSessionToken
        {
            get { return m_AWSSessionToken; }
            set { m_AWSSessionToken = value; }
        }
        private string m_AWSSessionToken;

        [DataMember(Name = "AWSExpiration")]
        public DateTime AWSExpiration
        {
            get { return m_AWSExpiration; }
            set { m_AWSExpiration = value; }
        }
        private DateTime m_AWSExpiration;
            
    }

    // Represents the return value of UploadContext request
    // Arguments: Validated Rootfolder
    // Reason for existence: Originally designed to return who knows what in the future - might be reused in the future
    [DataContract(Name = "CBSUploadContextAck", Namespace = "http://www.videoportal.example/2007/12/MobileDeviceService")]
    public class CBSUploadContextAck
    {
        public CBSUploadContextAck()
        {
        }

        [DataMember(Name = "ValidatedRootFolder")]
        public string ValidatedRootFolder { get; set; }

        // The ip and port of the media collaboration server
        // This is essential for metatagging and playback clients
        // Don't persist this table because it does not make sense to persist it
        [DataMember(Name = "MediaServerAddress")]
        public string MediaServerAddress { get; set; }

        // The security token to used to identify all future requests to the media collaboration
        // If it is empty, media collaboration is currently offline
        // Don't persist this table because clients must not rely on another session
        [DataMember(Name = "SessionSecurityToken")]
        public Guid SessionSecurityToken
        {
            get;
            set;
        }

        // The one time encryption key to this session
        // The tags are encrypted by the client and decrypted by media collaboration then by CBS
        [DataMember(Name = "SymetricEncryptionKey")]
        public byte[] SymetricEncryptionKey
        {
            get;
            set;
        }

        // Represents the Session Creation TS on Media Collaboration
        // music_um.Sesions.CreationTS = CBSUploadContextAck.CreationTS
        [DataMember(Name = "CreationTS")]
        public DateTime CreationTS
        {
            get;
            set;
        }

        // AWS credentials Token assigned to this session
        [DataMember(Name = "AWSCredentials")]
        public CBSAWSCredentials AWSCredentials { get; set; }

        // Bucket name to to which the Session user temporary credentials will have S3 operation access
        // IMPORTANT: This information must also be persisted for future session uploads
        [DataMember(Name = "AWSBucket")]
        public string AWSBucket { get; set; }
    }

    // Encapsulates arguments for UploadContext request
    // Arguments: Rootfolder
    [DataContract(Name = "CBSUploadContextRequest", Namespace = "http://www.videoportal.example/2007/12/MobileDeviceService")]
    public class CBSUploadContextRequest
    {
        [DataMember(Name = "RootFolder")]
        public string RootFolder { get; set; }

        /// <summary>
        /// Guid is a value type, so an absent value arrives as Guid.Empty rather than null.
        /// </summary>
        [DataMember(Name = "DocumentGuid")]
        public Guid DocumentGuid { get; set; } // this can nullable

        [DataMember(Name = "DirectUpload")]
        public bool DirectUpload { get; set; }
    }

    #endregion Media Management

    #region Url and App Link Builder

    // URL parameter names should be defined here
    public class UrlParamConstants
    {
        public const string SESSIONLESS_TOKEN_PARAM = "SLToken";
        public const string CONTENTREF_PARAM = "CR";
        public const string APPLICATION_CONTEXT = "ctx";
        public const string SHARINGTYPE_PARAM = "sh";
        public const string SHARINGTYPE_LIMITED = "li";
        public const string ACCESSID_PARAM = "aid";
        public const string COLLECTION_CONTEXT_PARAM = "CL";
        public const string LOGIN_MESSAGE_PARAM = "LMsg";
        public const string LOGIN_REDIRECT_PARAM = "LRedirect";

        /// <summary>
        /// Embed preview links carry these three names with identifier, width and height in that
        /// order.
        /// </summary>
        public const string EMBED_CODE_ID = "ECID";
        public const string EMBED_CODE_WIDTH = "ECW";
        public const string EMBED_CODE_HEIGHT = "ECH";

        /// <summary>
        /// Written as "1" for the CL parameter; any other value is never produced by this code.
        /// </summary>
        public const long COLLECTION_CONTEXT_ENABLER = 1L;

        /// <summary>
        /// When true, application context bookmarks are written as "#!" plus the escaped context
        /// rather than "#".
        /// </summary>
        public const bool ENABLE_GOOGLE_CRAWLER_TAG = true;
    }


    #endregion // Url and App Link Builder

    #region Keyword

    // The order of members is important!
    // Used as a return type for SetKeywordList web service method
    [DataContract]
    public class KeywordListWithId
    {
        public KeywordListWithId()
        {

        }

        // Getter stored in the search index
        // Although this could be merged into the KeywordList object, there are cases when the Keywordlist is created in the front end and is asychrounously sent to the backend
        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public KeywordList KeywordList { get; set; }

        private void InitializeMembers()
        {
            this.Id = 0;
        }

        /// <summary>
        /// Runs before member values are read, so Id stays 0 when the incoming data omits it.
        /// </summary>
        [OnDeserializing()]
        public void Deserializing(StreamingContext sc)
        {
            this.InitializeMembers();
        }
    }

    [DataContract]
    public class FilteringKeywordLists
    {
        /// <summary>
        /// Both lists start empty and the setters replace null with an empty array, so readers
        /// never see null.
        /// </summary>
        public FilteringKeywordLists()
        {
            m_documentFilteringKeywordList = new FilteringKeyword[0];
            m_segmentFilteringKeywordList = new FilteringKeyword[0];
        }

        private FilteringKeyword[] m_documentFilteringKeywordList;
        [DataMember()]
        public FilteringKeyword[] DocumentFilteringKeywordList
        {
            get
            {
                return m_documentFilteringKeywordList;
            }
            set
            {
                m_documentFilteringKeywordList = value;
                if (m_documentFilteringKeywordList == null)
                {
                    m_documentFilteringKeywordList = new FilteringKeyword[0];
                }
            }
        }

        private FilteringKeyword[] m_segmentFilteringKeywordList;
        [DataMember()]
        public FilteringKeyword[] SegmentFilteringKeywordList
        {
            get
            {
                return m_segmentFilteringKeywordList;
            }
            set
            {
                m_segmentFilteringKeywordList = value;
                if (m_segmentFilteringKeywordList == null)
                {
                    m_segmentFilteringKeywordList = new FilteringKeyword[0];
                }
            }
        }
    }

    // Used in web site and app
    [DataContract]
    public class MatchBasicListPage
    {
        /// <summary>
        /// MatchList is never null; a null set, including from deserialization, becomes an empty
        /// array.
        /// </summary>
        public MatchBasicListPage()
        {
            this.TotalMatchCount = 0;
            this.MatchList = new MatchBasic[0];
        }

        private MatchBasic[] m_matchList;
        [DataMember()]
        public MatchBasic[] MatchList
        {
            get
            {
                return m_matchList;
            }
            set
            {
                m_matchList = value;
                if (m_matchList == null)
                {
                    m_matchList = new MatchBasic[0];
                }
            }
        }

        [DataMember()]
        public long TotalMatchCount { get; set; }
    }

    // Used in web site and app
    [DataContract]
    public class SegmentSearchInfoListPage
    {
        /// <summary>
        /// SegmentList is never null; a null set becomes an empty array.
        /// </summary>
        public SegmentSearchInfoListPage()
        {
            this.TotalSegmentCount = 0;
            this.m_segmentList = new SegmentSearchInfo[0];
        }

        [DataMember()]
        public long TotalSegmentCount { get; set; }

        private SegmentSearchInfo[] m_segmentList;
        [DataMember()]
        public SegmentSearchInfo[] SegmentList
        {
            get
            {
                return m_segmentList;
            }
            set
            {
                m_segmentList = value;
                if (m_segmentList == null)
                {
                    m_segmentList = new SegmentSearchInfo[0];
                }
            }
        }
    }
    #endregion // Keyword

    #region Metatag and Annotation

    // Encapsulates a scenes and its id in the database
    // Used in places where a tag id is required
    [DataContract]
    public class SceneExtendedWithId
    {
        public SceneExtendedWithId()
        {

        }

        public SceneExtendedWithId(long Id, SceneExtended sceneExtended)
        {
            this.Id = Id;
            this.SceneExtended = sceneExtended;
        }
        // Getter stored in the search index

        [DataMember]
        public long Id { get; set; }

        [DataMember]
        public SceneExtended SceneExtended { get; set; }


        private void InitializeMembers()
        {
            this.Id = 0;
        }

        /// <summary>
        /// Runs before member values are read, so Id stays 0 when the incoming data omits it.
        /// </summary>
        [OnDeserializing()]
        public void Deserializing(StreamingContext sc)
        {
            this.InitializeMembers();
        }
    }

    #endregion Metatag and Annotation

    #region Miscellaneous
    // Used by editing widgets
    [DataContract]
    public class EditionContext
    {
        public EditionContext()
        {

        }

        // Ties this session to a particular user
        [DataMember]
        public string SecurityToken { get; set; }

        // Used by the Embed Widgett
        // SecurityToken should be used in premium videos app
        [DataMember]
        public long UserId { get; set; }

        // Passed in to the context for the web site to know whether to refresh the page if we went to another page in a different channel
        [DataMember]
        public long ChannelId { get; set; }

        // Passed in to the context for the web site to know whether to refresh the page if we went to another page in a different collection
        [DataMember]
        public long CollectionId { get; set; }

        // Passed in to the context for the web site to know whether to refresh the page if we went to another page with a different video id
        [DataMember]
        public long MatchId { get; set; }

        // For the Upload Status tab to display the name of the current channel
        [DataMember]
        public string ChannelName { get; set; }

        // For the Upload Status tab to display the name of the current collection
        [DataMember]
        public string CollectionName { get; set; }

        // For the Upload Status tab to display the name of the current video, if available
        [DataMember]
        public string MatchName { get; set; }
    }

    #endregion Miscellaneous
}
