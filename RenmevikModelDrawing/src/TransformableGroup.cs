/*
 * Defines a group that moves its children by a Translation vector, taken from time data and
 * starting at zero.
 */
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A group whose children are moved by Translation.
	/// </summary>
	public class TransformableGroup : Group, ITransformableGroup
	{
		#region Constructors

		public TransformableGroup()
		{
			Translation = new Vector2ConstData(new Vector2(0, 0));
		}
		#endregion

		#region ITransformableGroup Members

		public IData<Vector2> Translation { get; set; }

		/// <summary>
		/// Evaluates Translation at the given time and builds a translation matrix from it.
		/// </summary>
		public override Matrix3 GetTransformMatrix(DataTime time)
		{
			return Matrix3.Translate(Translation.GetValue(time));
		}

		/// <summary>
		/// Uses the negated vector at the same time, so the two matrices undo each other; for
		/// example, a translation of (3, 4) gives an inverse of (-3, -4).
		/// </summary>
		public override Matrix3 GetInverseTransformMatrix(DataTime time)
		{
			return Matrix3.Translate(-Translation.GetValue(time));
		}

		public override void Accept(object visitor)
		{
			if (!Visit<ITransformableGroup>(visitor, this))
				base.Accept(visitor);
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Translation is replaced with a CloneData result after Group copies its own members.
		/// </summary>
		protected override void CloneMembers()
		{
			base.CloneMembers();
			Translation = CloneData(Translation);
		}
		#endregion
	}
}
