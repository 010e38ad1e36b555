namespace Renmevik.ViewModel.Organizer
{
	/// <summary>
	/// The two sub-modes of editing: managing the content, or defining the keywords and navigation
	/// trees. Exactly one of them is current.
	/// </summary>
	public interface IManageDefineViewModel
	{
		bool IsInManagingMode { get; }
		bool IsInDefiningMode { get; }
		void EnterManagingMode();
		void EnterDefiningMode();
	}
}
