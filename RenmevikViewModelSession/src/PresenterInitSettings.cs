/*
 * Holds the settings a presenter starts with: an initial content reference, a default mode, a flag
 * for whether the application context updated the init parameters, and a player context. All four
 * are set once in the constructor and only read afterwards.
 */
using Renmevik.Library.Base;
using Renmevik.Library.Common;
namespace Renmevik.ViewModel.Session
{
	public class PresenterInitSettings : Renmevik.ViewModel.Session.IPresenterInitSettings, Renmevik.ViewModel.ISettings
	{
		private Renmevik.Library.Base.DCPReference m_initContentReference;
		private Renmevik.Library.Common.ApplicationMode m_defaultPresenterMode;
		private bool m_initParamsUpdatedByApplicationContext;
		private Renmevik.Library.Common.IPlayerContext m_playerContext;
		/// <summary>
		/// No argument is checked, so nulls pass through unchanged to the getters.
		/// </summary>
		public PresenterInitSettings(DCPReference initContentReference, ApplicationMode defaultPresenterMode, bool initParamsUpdatedByApplicationContext, IPlayerContext playerContext)
		{
			m_initContentReference = initContentReference;
			m_defaultPresenterMode = defaultPresenterMode;
			m_initParamsUpdatedByApplicationContext = initParamsUpdatedByApplicationContext;
			m_playerContext = playerContext;
		}
		public DCPReference InitContentReference
		{
			get
			{
				return m_initContentReference;
			}
		}
		public ApplicationMode DefaultPresenterMode
		{
			get
			{
				return m_defaultPresenterMode;
			}
		}
		public bool InitParamsUpdatedByApplicationContext
		{
			get
			{
				return m_initParamsUpdatedByApplicationContext;
			}
		}
		public IPlayerContext PlayerContext
		{
			get
			{
				return m_playerContext;
			}
		}
	}
}
