using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.WebSession;
using Renmevik.ViewModel.Organizer;

namespace Renmevik.Application.EasyCaptureBase
{
    /// <summary>
    /// The navigation of a branded product: the channels the back-end lists for the product
    /// (ChannelList, retrieved when the controller is built), the selected one (ChannelId,
    /// CurrentChannelInfo) and the navigation tree of the remote organizer, walked forward down to
    /// the matches under a path (the organizer browsing them) and back.
    /// ChannelList stays null until the list arrives; a failed retrieval leaves it null. Selecting a
    /// channel (the first of the list when none of it is) places the remote organizer's navigation in it.
    /// </summary>
    public abstract class BrandedNavigationControllerBase : BindableObject, IInnerNavigation
    {
        #region Constructor

        protected BrandedNavigationControllerBase(ProductInfo productInfo, IRemoteOrganizerViewModel organizerViewModel, IApplicationNavigation applicationNavigation)
        {
            m_productInfo = Guard.ArgumentNull("productInfo", productInfo);
            m_organizerViewModel = organizerViewModel;
            m_applicationNavigation = applicationNavigation;

            RetrieveChannelList();
        }

        #endregion

        #region Properties

        public ProductInfo ProductInfo
        {
            get { return m_productInfo; }
        }

        public IRemoteOrganizerViewModel OrganizerViewModel
        {
            get { return m_organizerViewModel; }
        }

        public INavigationViewModel NavigationViewModel
        {
            get { return m_organizerViewModel != null ? m_organizerViewModel.NavigationViewModel : null; }
        }

        protected IApplicationNavigation ApplicationNavigation
        {
            get { return m_applicationNavigation; }
        }

        /// <summary>
        /// The product's channels; null until the back-end has answered.
        /// </summary>
        public List<MDContentPoolInfo> ChannelList
        {
            get { return m_channelList; }
            private set
            {
                m_channelList = value;
                RaisePropertyChanged("ChannelList");
                RaisePropertyChanged("CurrentChannelInfo");
            }
        }

        /// <summary>
        /// The selected channel; -1 when none is.
        /// </summary>
        public virtual long ChannelId
        {
            get { return m_channelId; }
            set
            {
                if (m_channelId == value)
                    return;
                m_channelId = value;
                RaisePropertyChanged("ChannelId");
                RaisePropertyChanged("CurrentChannelInfo");
                // The remote organizer navigates the selected channel's trees.
                if (m_organizerViewModel != null && value > 0)
                {
                    m_organizerViewModel.PresenterContext.LocationManager.Init(new LocationContext(value, 0));
                    m_organizerViewModel.EnterOrganizerMode(OrganizerModeEnum.Navigation);
                }
            }
        }

        /// <summary>
        /// The entry of ChannelList for ChannelId; null when the list has not arrived or does not
        /// hold the channel.
        /// </summary>
        public MDContentPoolInfo CurrentChannelInfo
        {
            get { return m_channelList != null ? m_channelList.Find(channel => channel.Id == m_channelId) : null; }
        }

        #endregion

        #region Navigation

        /// <summary>
        /// Back from the matches (the organizer browsing them), or a level up the tree.
        /// </summary>
        public bool CanNavigateBack()
        {
            return (m_organizerViewModel != null && m_organizerViewModel.IsOrganizerModeBrowsing) || (NavigationViewModel != null && NavigationViewModel.CanNavigateBack());
        }

        /// <summary>
        /// From the matches, the organizer navigates again: at the level they were opened from
        /// (a group past the tree's last level is left first). Else a level up the tree.
        /// </summary>
        public void NavigateBack()
        {
            if (m_organizerViewModel != null && m_organizerViewModel.IsOrganizerModeBrowsing)
            {
                if (IsPastLastLevel && NavigationViewModel.CanNavigateBack())
                    NavigationViewModel.NavigateBack();
                m_organizerViewModel.EnterOrganizerMode(OrganizerModeEnum.Navigation);
                return;
            }
            NavigationViewModel.NavigateBack();
        }

        /// <summary>
        /// Steps into the group; the level's root group ("all videos of" the path), or a group with
        /// no level of groups below it, opens the matches under the path: the organizer browses them.
        /// </summary>
        public void NavigateForward(NavigationGroupViewModel navigationGroup)
        {
            bool isGroupRoot = navigationGroup != null && navigationGroup.IsGroupRoot;
            if (!isGroupRoot)
                NavigationViewModel.NavigateForward(navigationGroup);
            if (isGroupRoot || IsPastLastLevel)
                m_organizerViewModel.EnterOrganizerMode(OrganizerModeEnum.Browsing);
        }

        /// <summary>The level shown has no keyword: the path went past the tree's last level.</summary>
        bool IsPastLastLevel
        {
            get
            {
                var header = NavigationViewModel.NavigationContext?.NavigationHeader;
                return header != null && header.KeywordHeader.IsEmpty;
            }
        }

        #endregion

        #region Implementation

        void RetrieveChannelList()
        {
            var client = WebServiceClient.Create();
            client.GetProductChannelListCompleted += OnGetProductChannelListCompleted;
            client.GetProductChannelListAsync(m_productInfo.ProductId, null);
        }

        void OnGetProductChannelListCompleted(object sender, AsyncCompletedEventArgs<ChannelBasic[]> e)
        {
            ((WebServiceClient)sender).GetProductChannelListCompleted -= OnGetProductChannelListCompleted;
            if (e.Error != null || e.Result == null)
                return;

            ChannelList = e.Result.Select(channel => new MDContentPoolInfo { Id = channel.Id, Name = channel.Name, LogoUrl = channel.Thumbnail }).ToList();
            // Without a selection among the product's channels, its first is selected.
            if (CurrentChannelInfo == null && ChannelList.Count > 0)
                ChannelId = ChannelList[0].Id;
        }

        #endregion

        #region Fields

        ProductInfo m_productInfo;
        IRemoteOrganizerViewModel m_organizerViewModel;
        IApplicationNavigation m_applicationNavigation;
        List<MDContentPoolInfo> m_channelList;
        long m_channelId = -1;

        #endregion
    }
}
