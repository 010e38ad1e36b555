using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Visitor that let the offset of all IBufferedObejct by the given +/-
	/// Only known visitor allowed to modify a not saved data !!!
	/// </summary>
	public class ModifyTimeOffsetVisitor : DataPropertyVisitorBase
	{
		#region Constructors

		public ModifyTimeOffsetVisitor(long deltaOffset)
			: base()
		{
			m_deltaOffset = deltaOffset;
		}
		#endregion

		#region Overridden methods
		/// <summary>
		/// The delta is relative. Applying the visitor twice shifts the offset twice, and a
		/// negative delta shifts it back.
		/// </summary>
		protected override void VisitDataProtected(IData data)
		{
			var bufferedData = data as IBufferedData;
			if (bufferedData == null)
				return;

			bufferedData.ModifyOffset(m_deltaOffset);
		}
		#endregion

		#region private interface
		private long m_deltaOffset;
		#endregion
	}
}
