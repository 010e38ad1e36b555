using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Dummy class used to override nodeTime provider used
	/// during updateFromPresenterItemVisitor
	/// </summary>
	public class InfinityNodeTimeProvider : INodeTimeProvider
	{
		#region INodeTimeProvider

		/// <summary>
		/// Always reports long.MaxValue, the same value that ShiftNodeEndVisitor treats as an open
		/// end.
		/// </summary>
		public long GetNodeTime(INode node)
		{
			return long.MaxValue;
		}
		#endregion


	}
}
