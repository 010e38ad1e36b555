using System;
using System.ComponentModel;
using System.Linq;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// The navigation trees of the channel the user is in, retrieved from the web service once the
	/// user is signed in and again each time the location moves to another channel; dropped at
	/// sign-out. The default tree is the one of the given name, else the first.
	/// </summary>
	public class NavigationSettings : BindableObject, INavigationSettings
	{
		private readonly IPresenterContext m_presenterContext;
		private readonly string m_defaultNavigationTreeName;
		private WebServiceClient m_webService;
		private ILocationManager m_locationManager;
		private NavigationTreeDefinitionList m_navigationTreeDefinitionList;
		private bool m_isRetrievingNavigationDefinitionTreeList;
		private long m_channelId;

		/// <summary>
		/// The context's managers other than the session manager may still be unset here: the
		/// location manager is first read at sign-in (here when already signed in).
		/// </summary>
		public NavigationSettings(IPresenterContext presenterContext, string defaultNavigationTreeName)
		{
			m_presenterContext = Guard.ArgumentNull("presenterContext", presenterContext);
			m_defaultNavigationTreeName = defaultNavigationTreeName;
			m_presenterContext.SessionManager.LoggedIn += OnLoggedIn;
			m_presenterContext.SessionManager.LoggedOut += OnLoggedOut;
			if (m_presenterContext.SessionManager.IsUserLoggedIn)
			{
				OnLoggedIn(this, EventArgs.Empty);
			}
		}

		public event DataAccessorErrorHandler NavigationTreeDefinitionListRetrieveError;

		public NavigationTreeDefinition DefaultNavigationTreeDefinition
		{
			get
			{
				if (!HasNavigationTreeDefinitionList)
				{
					return null;
				}
				return m_navigationTreeDefinitionList.FirstOrDefault(tree => tree.Name == m_defaultNavigationTreeName) ?? m_navigationTreeDefinitionList[0];
			}
		}

		public bool IsRetrievingNavigationDefinitionTreeList
		{
			get { return m_isRetrievingNavigationDefinitionTreeList; }
			private set
			{
				if (m_isRetrievingNavigationDefinitionTreeList != value)
				{
					m_isRetrievingNavigationDefinitionTreeList = value;
					RaisePropertyChanged("IsRetrievingNavigationDefinitionTreeList");
				}
			}
		}

		public bool HasNavigationTreeDefinitionList
		{
			get { return m_navigationTreeDefinitionList != null && m_navigationTreeDefinitionList.Count > 0; }
		}

		public NavigationTreeDefinitionList NavigationTreeDefinitionList
		{
			get { return m_navigationTreeDefinitionList; }
			private set
			{
				m_navigationTreeDefinitionList = value;
				RaisePropertyChanged("NavigationTreeDefinitionList");
				RaisePropertyChanged("HasNavigationTreeDefinitionList");
				RaisePropertyChanged("DefaultNavigationTreeDefinition");
			}
		}

		private void OnLoggedIn(object sender, EventArgs e)
		{
			if (m_locationManager == null && m_presenterContext.LocationManager != null)
			{
				m_locationManager = m_presenterContext.LocationManager;
				m_locationManager.PropertyChanged += OnLocationManagerPropertyChanged;
			}
			RetrieveNavigationTreeDefinitionList(true);
		}

		private void OnLoggedOut(object sender)
		{
			m_channelId = 0;
			IsRetrievingNavigationDefinitionTreeList = false;
			NavigationTreeDefinitionList = null;
		}

		private void OnLocationManagerPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (BindableObject.IsProperty(sender, e, "LocationContext") && m_presenterContext.SessionManager.IsUserLoggedIn)
			{
				RetrieveNavigationTreeDefinitionList(false);
			}
		}

		/// <summary>
		/// Asks for the trees of the location's channel unless they are those already held (or
		/// asked for); no channel, no trees.
		/// </summary>
		private void RetrieveNavigationTreeDefinitionList(bool force)
		{
			LocationContext locationContext = m_locationManager == null ? null : m_locationManager.LocationContext;
			long channelId = locationContext == null ? 0 : locationContext.ChannelId;
			if (!force && channelId == m_channelId)
			{
				return;
			}
			m_channelId = channelId;
			if (channelId == 0)
			{
				IsRetrievingNavigationDefinitionTreeList = false;
				NavigationTreeDefinitionList = null;
				return;
			}

			if (m_webService == null)
			{
				m_webService = WebServiceClient.Create();
				m_webService.GetNavigationTreeDefinitionListCompleted += OnGetNavigationTreeDefinitionListCompleted;
			}
			IsRetrievingNavigationDefinitionTreeList = true;
			m_webService.GetNavigationTreeDefinitionListAsync(channelId, m_presenterContext.SessionManager.SecurityToken, channelId);
		}

		/// <summary>An answer for a channel the user has left since is dropped.</summary>
		private void OnGetNavigationTreeDefinitionListCompleted(object sender, AsyncCompletedEventArgs<NavigationTreeDefinitionList> e)
		{
			if (!(e.UserState is long) || (long)e.UserState != m_channelId)
			{
				return;
			}
			IsRetrievingNavigationDefinitionTreeList = false;
			Exception ex = ErrorHelper.GetWCFClientResultException(e);
			if (ex != null)
			{
				NavigationTreeDefinitionList = null;
				NavigationTreeDefinitionListRetrieveError?.Invoke(new DataRetrieverException("Cannot get navigation tree definition list", ex));
				return;
			}
			NavigationTreeDefinitionList = e.Result ?? new NavigationTreeDefinitionList();
		}
	}
}
