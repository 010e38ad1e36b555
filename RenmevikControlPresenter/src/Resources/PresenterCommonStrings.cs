namespace Renmevik.Control.Presenter.Resources
{
	/// <summary>
	/// The texts shared by the presenter's controls and dialogs.
	/// </summary>
	public static class PresenterCommonStrings
	{
		public static string IDS_OK { get { return "OK"; } }
	}
}
