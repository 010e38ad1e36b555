namespace Renmevik.ViewModel
{
	/// <summary>
	/// Indentifies all different interactions able to occur on a text selection.
	/// </summary>
	public interface ITextSelection
	{
		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The text.</value>
		string Text { get; set; }
		/// <summary>
		/// Gets or sets the index of the selection start.
		/// </summary>
		/// <value>The index of the selection start.</value>
		int SelectionStart { get; set; }
		/// <summary>
		/// Gets or sets the length of the selection.
		/// </summary>
		/// <value>The length of the selection.</value>
		int SelectionLength { get; set; }
	}
}
