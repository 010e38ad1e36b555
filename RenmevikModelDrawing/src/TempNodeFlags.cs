using System;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Flags of a node kept at runtime only; they are not serialized.
	/// </summary>
	[Flags]
	public enum TempNodeFlags
	{
		None = 0x0,
		/// <summary>
		/// A node shown while editing, not part of the drawing; hit tests skip it.
		/// </summary>
		Temporary = 0x1,
		MustResetObject = 0x2,
		IsDataStart = 0x4,
		IsScene = 0x8,
		DrawAngleControlPoint = 0x10,
		NoUnreferencedDrawingObjectsDisposal = 0x20,
		UpdateDocumentNodeLocking = 0x40,
	}
}
