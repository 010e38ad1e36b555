/*
 * Carries a single feature switch, whether sharing is activated, fixed at construction and exposed
 * read-only.
 */
namespace Renmevik.ViewModel.Session
{
	public class FeatureSettings : Renmevik.ViewModel.Session.IFeatureSettings, Renmevik.ViewModel.ISettings
	{
		private bool m_isSharingActivated;
		public FeatureSettings(bool isSharingActivated)
		{
			m_isSharingActivated = isSharingActivated;
		}
		public bool IsSharingActivated
		{
			get
			{
				return m_isSharingActivated;
			}
		}
	}
}
