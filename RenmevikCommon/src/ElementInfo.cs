namespace Renmevik.Common
{
	/// <summary>
	/// A slot of a circular buffer: the element, whether the slot holds one, and the production
	/// index of that element.
	/// </summary>
	public struct ElementInfo<T>
	{
		/// <summary>
		/// Gets or sets the element.
		/// </summary>
		public T Element { get; set; }

		/// <summary>
		/// Gets or sets whether the slot holds an element.
		/// </summary>
		public bool IsValid { get; set; }

		/// <summary>
		/// Gets or sets the production index of the element (0 for the first one produced).
		/// </summary>
		public long ProductionIndex { get; set; }
	}
}
