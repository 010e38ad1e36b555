namespace VAST.Codecs.Mpeg4
{
	/// <summary>
	/// MPEG-4 visual object types
	/// </summary>
	public enum VisualObjectType : byte
	{
		/// <summary>
		/// Values match the 4-bit visual_object_type field.
		/// </summary>
		VideoID = 1				// 0001 Video ID
	}
}
