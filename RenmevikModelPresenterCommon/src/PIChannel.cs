/*
 * Holds a channel's data in protected fields that the derived channel fills, and reads it through
 * properties that first call an abstract Get* check. When a check answers false, the property
 * returns null or false for now, so callers must cope with missing data and with a later
 * notification. Name, thumbnail, state, URL and the checks themselves come from the derived
 * channel; keywords, creation date and playability are fixed here.
 */
using System;
using System.Collections.ObjectModel;
using Renmevik.DCPSecurity.Base;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.PresenterCommon
{
    /// <summary>
    /// A channel (content pool) as a presenter item: its data is held here and fetched on first
    /// read through the Get* methods of the derived item (each answers true when the data is
    /// there, else starts its fetch and answers false; the item notifies when it came).
    /// </summary>
    public abstract class PIChannel : PIBase, IPresenterItemChannel
    {
        #region Fields
        protected ChannelBasic m_channelBasic;
        protected ChannelExtended m_channelExtended;
        protected ChannelStatus m_channelStatus;
        /// <summary>
        /// Null until the derived channel learns the access. HasPublicReadAccess reads its Value
        /// only after GetHasPublicReadAccess answers true, so the derived channel must set it
        /// before answering true.
        /// </summary>
        protected bool? m_hasPublicReadAccess;
        protected UserChannelRights m_userChannelBond;
        protected KeywordManager m_segmentKeywordManager;
        protected ObservableCollection<IPresenterItem> m_presenterItems;
        #endregion

        /// <summary>
        /// Leaves every field null, so Id is 0 until a content reference or basic data is set.
        /// </summary>
        protected PIChannel()
        {
        }

        protected PIChannel(ChannelBasic channelBasic)
        {
            if (channelBasic == null)
            {
                // Null basic data is refused here; the other fields stay null until fetched.
                throw new PresenterModelException("Cannot create a PIChannel with a null ChannelBasic.");
            }
            m_channelBasic = channelBasic;
            m_contentReference = new DCPReference(channelBasic.Id);
        }

        #region IPresenterItem Members
        public long Id
        {
            // Prefers the content reference's pool id, then the basic data's id, else 0.
            get { return ContentReference != null ? ContentReference.PoolId : (m_channelBasic != null ? m_channelBasic.Id : 0); }
        }

        public abstract string Name { get; set; }

        public virtual string Description
        {
            get { return GetChannelBasic() ? m_channelBasic.Description : null; }
            set
            {
                // A set made before the basic data is there is dropped, not kept for later; only a
                // changed value raises PropertyChanged.
                if (GetChannelBasic() && m_channelBasic.Description != value)
                {
                    m_channelBasic.Description = value;
                    RaisePropertyChanged("Description");
                }
            }
        }

        public abstract string Thumbnail { get; set; }
        public abstract PresenterItemStateEnum State { get; }

        public DateTime CreatedDate
        {
            // These values are fixed: no creation date, no keywords and never playable, whatever
            // the derived channel holds.
            get { return DateTime.MinValue; }
        }

        public DateTime ModifiedDate { get; set; }

        public KeywordList KeywordList
        {
            get { return null; }
        }

        public bool IsKeywordListNull
        {
            get { return true; }
        }

        public bool IsPlayable
        {
            get { return false; }
        }
        #endregion

        #region IPresenterItemChannel Members
        public abstract string WebUrl { get; }
        public abstract bool IsUpdatingData { get; }

        public bool HasPublicReadAccess
        {
            get { return GetHasPublicReadAccess() && m_hasPublicReadAccess.Value; }
            // The protected setters here and below store the value without raising
            // PropertyChanged.
            protected set { m_hasPublicReadAccess = value; }
        }

        public UserChannelRights UserChannelBond
        {
            get { return GetUserChannelBond() ? m_userChannelBond : null; }
            protected set { m_userChannelBond = value; }
        }

        public bool IsChannelStatusRetrieved
        {
            // Tests the field directly, so unlike ChannelStatus it never starts a fetch.
            get { return m_channelStatus != null; }
        }
        #endregion

        #region Channel data
        public ChannelBasic ChannelBasic
        {
            get { return GetChannelBasic() ? m_channelBasic : null; }
            protected set { m_channelBasic = value; }
        }

        public ChannelExtended ChannelExtended
        {
            get { return GetChannelExtended() ? m_channelExtended : null; }
            protected set { m_channelExtended = value; }
        }

        /// <summary>
        /// The subscription status of the channel; null until retrieved.
        /// </summary>
        public ChannelStatus ChannelStatus
        {
            get { return GetChannelStatus() ? m_channelStatus : null; }
            set
            {
                // Raises PropertyChanged on every set, even of an equal value, and never calls
                // GetChannelStatus.
                m_channelStatus = value;
                RaisePropertyChanged("ChannelStatus");
            }
        }

        /// <summary>
        /// The keyword categories and values used to tag the channel's segments.
        /// </summary>
        public KeywordManager SegmentKeywordManager
        {
            get { return GetSegmentKeywordManager() ? m_segmentKeywordManager : null; }
            protected set { m_segmentKeywordManager = value; }
        }

        /// <summary>
        /// Adds a headline to the channel from its share code.
        /// </summary>
        public void AddHeadline(string shareCode)
        {
            // Delegates to the derived channel, which does all the work.
            AddHeadlineDerived(shareCode);
        }

        protected abstract void AddHeadlineDerived(string shareCode);
        protected abstract bool GetChannelBasic();
        protected abstract bool GetChannelExtended();
        protected abstract bool GetHasPublicReadAccess();
        protected abstract bool GetUserChannelBond();
        protected abstract bool GetChannelStatus();
        protected abstract bool GetSegmentKeywordManager();
        #endregion
    }
}
