namespace VAST.Codecs.Mpeg4
{
	/// <summary>
	/// MPEG-4 VOL sprite modes
	/// </summary>
	public enum SpriteModes : byte
	{
		/// <summary>
		/// Values match the sprite_enable field; 0 means no sprite.
		/// </summary>
		Static = 1,				// 01 Static sprite
		GMC = 2					// 10 Global motion compensation
	}
}
