namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A node of a drawing document. Start and End are relative to the parent's start;
	/// long.MinValue as Start and long.MaxValue as End mean open.
	/// </summary>
	public interface INode : IObjectBase
	{
		IGroup Parent { get; set; }

		long Start { get; set; }
		long End { get; set; }
		/// <summary>
		/// Start and End on the document's time line, adding the starts of all parents.
		/// </summary>
		long AbsoluteStart { get; }
		long AbsoluteEnd { get; }

		bool IsVisible { get; set; }
		bool IsSelected { get; set; }
		/// <summary>
		/// The index of the node among its parent's children; 0 without a parent.
		/// </summary>
		int ZOrder { get; }

		TempNodeFlags TempFlags { get; set; }
		string TempName { get; set; }

		bool IsFlagSet(NodeFlags flags);
		void SetFlags(NodeFlags flags);

		/// <summary>
		/// Visible and time - timeOffset lies before End and time + timeOffset not before Start.
		/// </summary>
		bool IsVisibleAtTime(long time, long timeOffset);

		/// <summary>
		/// Counts up on each Commit, so drawers know the node changed.
		/// </summary>
		long UpdateId { get; }
		void Commit();

		/// <summary>
		/// Moves Start and End by delta; open ends stay open.
		/// </summary>
		void Shift(long delta);

		/// <summary>
		/// A deep copy with a new Id and no parent.
		/// </summary>
		INode Clone();

		/// <summary>
		/// Calls the visitor's Visit for the most specific node type it visits; does nothing if it
		/// visits none.
		/// </summary>
		void Accept(object visitor);
	}
}
