using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Renmevik.Common
{
	/// <summary>
	/// Tells whether a network is available (following the system's network changes) and whether
	/// the back-end service answers. Changes of IsNetworkAvailable and IsRenmevikTvReachable are
	/// notified.
	/// </summary>
	public class NetworkInformation : BindableObject
	{
		#region Singleton
		/// <summary>
		/// Gets the application's instance.
		/// </summary>
		public static NetworkInformation Instance
		{
			get { return g_instance.Value; }
		}

		private static readonly Lazy<NetworkInformation> g_instance = new Lazy<NetworkInformation>(() => new NetworkInformation());
		#endregion

		#region Constructor
		private NetworkInformation()
		{
			m_isNetworkAvailable = NetworkInterface.GetIsNetworkAvailable();
			m_isRenmevikTvReachable = m_isNetworkAvailable;
			NetworkChange.NetworkAvailabilityChanged += OnNetworkAvailabilityChanged;
			m_isInitialized = true;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets whether the network state has been read.
		/// </summary>
		public bool IsInitialized
		{
			get { return m_isInitialized; }
		}

		/// <summary>
		/// Gets whether a network is available.
		/// </summary>
		public bool IsNetworkAvailable
		{
			get { return m_isNetworkAvailable; }
			private set
			{
				if (m_isNetworkAvailable != value)
				{
					m_isNetworkAvailable = value;
					RaisePropertyChanged("IsNetworkAvailable");
				}
			}
		}

		/// <summary>
		/// Gets whether the back-end service answered the last check.
		/// </summary>
		public bool IsRenmevikTvReachable
		{
			get { return m_isRenmevikTvReachable; }
			private set
			{
				if (m_isRenmevikTvReachable != value)
				{
					m_isRenmevikTvReachable = value;
					RaisePropertyChanged("IsRenmevikTvReachable");
				}
			}
		}

		/// <summary>
		/// Gets or sets the address of the back-end service whose host and port the reachability
		/// check connects to. Without one, the service counts as reachable whenever a network is.
		/// </summary>
		public Uri ServiceUri { get; set; }
		#endregion

		#region Public functions
		/// <summary>
		/// Checks whether the back-end service accepts a connection (within 5 seconds) and updates
		/// IsRenmevikTvReachable.
		/// </summary>
		public async Task<bool> IsRenmevikTvReachableAsync()
		{
			bool reachable = IsNetworkAvailable;
			Uri serviceUri = ServiceUri;
			if (reachable && serviceUri != null)
			{
				try
				{
					using (TcpClient client = new TcpClient())
					{
						Task connect = client.ConnectAsync(serviceUri.Host, serviceUri.Port);
						reachable = await Task.WhenAny(connect, Task.Delay(REACHABILITY_TIMEOUT_MS)).ConfigureAwait(false) == connect && client.Connected;
					}
				}
				catch (SocketException)
				{
					reachable = false;
				}
			}
			IsRenmevikTvReachable = reachable;
			return reachable;
		}
		#endregion

		#region Private functions
		private void OnNetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
		{
			IsNetworkAvailable = e.IsAvailable;
			if (!e.IsAvailable)
				IsRenmevikTvReachable = false;
			else
				IsRenmevikTvReachableAsync();
		}
		#endregion

		#region Private attributes
		private const int REACHABILITY_TIMEOUT_MS = 5000;
		private readonly bool m_isInitialized;
		private bool m_isNetworkAvailable;
		private bool m_isRenmevikTvReachable;
		#endregion
	}
}
