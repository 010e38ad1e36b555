/*
 * Extends the base navigation controller so that each channel change is written back as the
 * default branded channel in the EasyCapture settings, and a new controller starts on that saved
 * channel.
 */
using Renmevik.Application.EasyCaptureBase;
using Renmevik.Common;
using Renmevik.DCPSecurity.Base;
using Renmevik.ViewModel.Organizer;
using Renmevik.ViewModel.Session;

namespace Renmevik.Application.EasyCapture
{
	public class BrandedNavigationController : BrandedNavigationControllerBase
	{
		private IEasyCaptureSettings m_easyCaptureSettings = null;
		private long m_lastChannelSelection = -1;

		public BrandedNavigationController(ProductInfo productInfo, IRemoteOrganizerViewModel organizerViewModel, Application.EasyCaptureBase.IApplicationNavigation applicationController, IEasyCaptureSettings settings)
			: base(productInfo, organizerViewModel, applicationController)
		{
			// Must be set before ChannelId, because the ChannelId setter writes through to these
			// settings; a null settings object throws there.
			m_easyCaptureSettings = settings;
			ChannelId = m_easyCaptureSettings.DefaultBrandedChannel;
		}

		public override long ChannelId
		{
			get
			{
				return base.ChannelId;
			}
			set
			{
				base.ChannelId = value;
				LastChannelSelection = value;
			}
		}

		public long LastChannelSelection 
		{ 
			get 
			{
				return m_lastChannelSelection;
			}
			private set
			{
				m_lastChannelSelection = value;
				m_easyCaptureSettings.DefaultBrandedChannel = value;
			}
		}
	}
}
