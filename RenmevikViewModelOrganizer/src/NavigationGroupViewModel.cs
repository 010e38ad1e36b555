using System;
using System.Windows.Input;
using System.Collections.Generic;
using Renmevik.Common;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// Helper class to compare INavigationGroupViewModel instances by group name
    /// </summary>
    public class NavigationGroupViewModelComparer : IEqualityComparer<INavigationGroupViewModel>
    {
        public bool Equals(INavigationGroupViewModel x, INavigationGroupViewModel y)
        {
            // Groups with equal names compare equal even when their topics or counts differ; null
            // arguments throw.
            return x.GroupName == y.GroupName;
        }

        public int GetHashCode(INavigationGroupViewModel obj)
        {
            // Must hash the same text Equals compares; a null GroupName throws here.
            return obj.GroupName.GetHashCode();
        }
    }

    /// <summary>
    /// NavigationGroupViewModel:
    /// - Corresponds to having a group of items in the navigation panel
    /// </summary>
    public class NavigationGroupViewModel : ViewModelBase, INavigationGroupViewModel
    {
        private NavigationGroupLayoutEnum m_navigationGroupLayoutEnum;
        private NavigationGroup m_navigationGroup;

        /// <summary>
        /// Default constructor. Creates a NavigationGroup from a Group
        /// </summary>
        /// <param name="navigationGroup">A navigation group</param>
        public NavigationGroupViewModel(NavigationGroup navigationGroup)
        {
            if (navigationGroup == null)
            {
                throw new ArgumentNullException("Cannot create a NavigationGroupViewModel with a null NavigationGroup");
            }  

            m_navigationGroup = navigationGroup;
            m_navigationGroupLayoutEnum = NavigationGroupLayoutEnum.Default;

        }

        #region "Public properties"

        /// <summary>
        /// The forward navigation command
        /// </summary>
        public ICommand NavigationForwardCommand
        {
            get
            {
                return OrganizerCommands.NavigateForwardCommand;
            }
        }

        /// <summary>
        /// The layout of the item
        /// </summary>
        public NavigationGroupLayoutEnum NavigationGroupLayout
        {
            get
            {
                return m_navigationGroupLayoutEnum;
            }
            set
            {
                m_navigationGroupLayoutEnum = value;
                RaisePropertyChanged("NavigationGroupLayout");
                // ShowNameRightThumbnail is derived from the layout, so it has to be raised
                // together with it for bindings to update.
                RaisePropertyChanged("ShowNameRightThumbnail");
            }
        }

        /// <summary>
        /// Whether to show the right thumbnail if any topic is presented
        /// </summary>
        public bool ShowNameRightThumbnail
        {
            get
            {
                // The layout is a flag set; this is true only when the ShowTopicRightThumbnail
                // bits are all set, whatever other flags are present.
                return (m_navigationGroupLayoutEnum & NavigationGroupLayoutEnum.ShowTopicRightThumbnail) == NavigationGroupLayoutEnum.ShowTopicRightThumbnail;
            }
        }
        
        /// <summary>
        /// The name of the group
        /// </summary>
        public virtual string GroupName
        {
            get
            {
                // Root subclasses override this, since their group is created empty and its topic
                // has nothing to show.
                return m_navigationGroup.GroupTopic.ToString();
            }
        }
        /// <summary>
        /// The topic of the group
        /// </summary>
        public Keyword GroupTopic
        {
            get
            {
                return m_navigationGroup.GroupTopic;
            }
        }

        /// <summary>
        /// The type of the group content
        /// </summary>
        public NavigationGroupContentType ContentType
        {
            get
            {
                if (m_navigationGroup.SourceType == NavigationGroup.SourceTypeEnum.Unknown)
                {
                    return NavigationGroupContentType.Unknown;
                }

                if (m_navigationGroup.SourceType == NavigationGroup.SourceTypeEnum.Documents)
                {
                    return NavigationGroupContentType.Document;
                }

                if (m_navigationGroup.SourceType == NavigationGroup.SourceTypeEnum.Segments)
                {
                    return NavigationGroupContentType.Segment;
                }

                // Any source type other than the three handled maps to Unknown instead of failing.
                return NavigationGroupContentType.Unknown;
            }
        }

        /// <summary>
        /// The number of videos associated to this group
        /// </summary>
        public virtual int VideoCount
        {
            get
            {
                // Overridden by the root group, which reports the presenter's live count instead
                // of this stored total.
                return m_navigationGroup.TotalItemCount;
            }
        }

        /// <summary>
        /// get the thumbnail associated with the current group
        /// </summary>
        public string Thumbnail
        {
            get
            {
                return m_navigationGroup.Thumbnail;
            }
        }

        /// <summary>
        /// Whether a thumbnail is defined for the group
        /// </summary>
        public bool HasThumbnail
        {
            get
            {
                // An empty string counts as no thumbnail, the same as null.
                return !string.IsNullOrEmpty(m_navigationGroup.Thumbnail);
            }
        }

        /// <summary>
        /// Only NavigationGroupRootViewModel has a value true
        /// </summary>
        public virtual bool IsGroupRoot
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Groups sort by their name.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            return string.Compare(GroupName, ((INavigationGroupViewModel)obj).GroupName, StringComparison.CurrentCulture);
        }

        #endregion
    }
}
