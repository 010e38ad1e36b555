namespace VAST.Codecs.Mpeg4
{
	/// <summary>
	/// MPEG-4 VOP complexity estimation methods
	/// </summary>
	public enum EstimationMethods : byte
	{
		/// <summary>
		/// Values match the 2-bit estimation_method field.
		/// </summary>
		Default = 0,			// 00 Version 1 estimation
		Type1 = 1				// 01 Version 2 estimation
	}
}
