using System;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Flags of a node that are saved with it.
	/// </summary>
	[Flags]
	public enum NodeFlags
	{
		None = 0x0,
		DisallowMoveBetweenDocumentAndClipboard = 0x1,
		DrawTextBackground = 0x2,
		EditorWasTrimmed = 0x4,
	}
}
