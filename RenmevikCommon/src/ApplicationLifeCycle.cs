namespace Renmevik.Common
{
	/// <summary>
	/// The application's life cycle state: the platform side sets it, and the parts which must react
	/// (schedulers, the live recorder) listen to its changes.
	/// </summary>
	public class ApplicationLifeCycle : BindableObject, IApplicationLifeCycle
	{
		#region Singleton
		/// <summary>
		/// Gets the application's instance.
		/// </summary>
		public static ApplicationLifeCycle Instance
		{
			get { return g_instance; }
		}

		private static readonly ApplicationLifeCycle g_instance = new ApplicationLifeCycle();
		#endregion

		#region IApplicationLifeCycle Members
		/// <summary>
		/// Gets or sets whether the application runs in the background; a started application comes
		/// from it, so its first resume is a return to the foreground.
		/// </summary>
		public bool IsInBackground
		{
			get { return m_isInBackground; }
			set
			{
				if (m_isInBackground != value)
				{
					m_isInBackground = value;
					RaisePropertyChanged("IsInBackground");
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the application is about to be terminated.
		/// </summary>
		public bool WillTerminate
		{
			get { return m_willTerminate; }
			set
			{
				if (m_willTerminate != value)
				{
					m_willTerminate = value;
					RaisePropertyChanged("WillTerminate");
				}
			}
		}
		#endregion

		#region Private attributes
		private bool m_isInBackground = true;
		private bool m_willTerminate;
		#endregion
	}
}
