namespace VAST.Codecs.Mpeg4
{
	/// <summary>
	/// MPEG-4 VOP coding types
	/// </summary>
	public enum VopCodingTypes: byte
	{
		/// <summary>
		/// Values match the 2-bit vop_coding_type field, 0 to 3.
		/// </summary>
		I,						// 0 Intra-coded VOP
		P,						// 1 Predictive-coded VOP
		B,						// 2 Bidirectional-predictive-coded VOP
		Sprite					// 3 Sprite VOP
	}

	/// <summary>
	/// MPEG-4 Part 2 start codes
	///
	/// First byte (after 0x000001) defines superior/parent chapter/sublevel 
	/// Reserved     : 0x000001FF, 0x000001E0~0x000001EF, 0x000001CF, 0x000001C9~0x000001CD
	/// VisualObject : 0x000001B5  
	/// Picture      : 0x000001B6
	/// </summary>
	public enum StartCodes : uint
	{
		/// <summary>
		/// Unlike the MPEG-2 table, these values include the 0x000001 prefix and compare against a
		/// full 32-bit word.
		/// </summary>
		VideoObject00	= 0x00000100,	//!< VideoObject
		VideoObject01	= 0x00000101,	//!< VideoObject
		VideoObject02	= 0x00000102,	//!< VideoObject
		VideoObject03	= 0x00000103,	//!< VideoObject
		VideoObject04	= 0x00000104,	//!< VideoObject
		VideoObject05	= 0x00000105,	//!< VideoObject
		VideoObject06	= 0x00000106,	//!< VideoObject
		VideoObject07	= 0x00000107,	//!< VideoObject
		VideoObject08	= 0x00000108,	//!< VideoObject
		VideoObject09	= 0x00000109,	//!< VideoObject
		VideoObject0A	= 0x0000010A,	//!< VideoObject
		VideoObject0B	= 0x0000010B,	//!< VideoObject
		VideoObject0C	= 0x0000010C,	//!< VideoObject
		VideoObject0D	= 0x0000010D,	//!< VideoObject
		VideoObject0E	= 0x0000010E,	//!< VideoObject
		VideoObject0F	= 0x0000010F,	//!< VideoObject
		VideoObject10	= 0x00000110,	//!< VideoObject
		VideoObject11	= 0x00000111,	//!< VideoObject
		VideoObject12	= 0x00000112,	//!< VideoObject
		VideoObject13	= 0x00000113,	//!< VideoObject
		VideoObject14	= 0x00000114,	//!< VideoObject
		VideoObject15	= 0x00000115,	//!< VideoObject
		VideoObject16	= 0x00000116,	//!< VideoObject
		VideoObject17	= 0x00000117,	//!< VideoObject
		VideoObject18	= 0x00000118,	//!< VideoObject
		VideoObject19	= 0x00000119,	//!< VideoObject
		VideoObject1A	= 0x0000011A,	//!< VideoObject
		VideoObject1B	= 0x0000011B,	//!< VideoObject
		VideoObject1C	= 0x0000011C,	//!< VideoObject
		VideoObject1D	= 0x0000011D,	//!< VideoObject
		VideoObject1E	= 0x0000011E,	//!< VideoObject
		VideoObject1F	= 0x0000011F,	//!< VideoObject

		/// <summary>
		/// Video object layer codes run from 0x120 to 0x12F.
		/// </summary>
		VideoObjectLayer20	= 0x00000120,	//!< VideoObjectLayer
		VideoObjectLayer21	= 0x00000121,	//!< VideoObjectLayer
		VideoObjectLayer22	= 0x00000122,	//!< VideoObjectLayer
		VideoObjectLayer23	= 0x00000123,	//!< VideoObjectLayer
		VideoObjectLayer24	= 0x00000124,	//!< VideoObjectLayer
		VideoObjectLayer25	= 0x00000125,	//!< VideoObjectLayer
		VideoObjectLayer26	= 0x00000126,	//!< VideoObjectLayer
		VideoObjectLayer27	= 0x00000127,	//!< VideoObjectLayer
		VideoObjectLayer28	= 0x00000128,	//!< VideoObjectLayer
		VideoObjectLayer29	= 0x00000129,	//!< VideoObjectLayer
		VideoObjectLayer2A	= 0x0000012A,	//!< VideoObjectLayer
		VideoObjectLayer2B	= 0x0000012B,	//!< VideoObjectLayer
		VideoObjectLayer2C	= 0x0000012C,	//!< VideoObjectLayer
		VideoObjectLayer2D	= 0x0000012D,	//!< VideoObjectLayer
		VideoObjectLayer2E	= 0x0000012E,	//!< VideoObjectLayer
		VideoObjectLayer2F	= 0x0000012F,	//!< VideoObjectLayer

		VideoObjectSequenceStart  = 0x000001B0,	//!< VideoObjectSequence
		VideoObjectSequenceEnd    = 0x000001B1,	//!< VideoObjectSequence

		UserData                  = 0x000001B2,	//!< UserData
		GroupOfVop                = 0x000001B3,	//!< GroupOfVop
		VideoSessionError         = 0x000001B4,	//!< VideoSessionError
		VisualObject              = 0x000001B5,	//!< VisualObject
		Vop                       = 0x000001B6,	//!< VideoPicture
		//FBA related - Head Animation
		FbaObject                 = 0x000001BA,	//!< FbaObject
		FbaObjectPlane            = 0x000001BB,	//!< FbaObjectPlane

		//MESH related
		MeshObject			= 0x000001BC,	  //!< MeshObject
		MeshObjectPlane     = 0x000001BD,	  //!< MeshObjectPlane

		//TEXTURE related
		StillTexture		= 0x000001BE,	   //!< TextureObject
		TextureSpacialLayer = 0x000001BF,	  //!< TextureSpatiallayer
		TextureSnrLayer     = 0x000001C0,	  //!< TextureSNR Layer
		TextureTile         = 0x000001C1,	   //!< TextureTile
		TextureShapeLayer   = 0x000001C2,	   //!< TextureShapeLayer

		Stuffing          = 0x000001C3,
	}

	/// <summary>
	/// Video object layer VOL shapes
	/// </summary>
	public enum VideoObjectLayerShapeTypes : byte
	{
		/// <summary>
		/// Values match the video_object_layer_shape field.
		/// </summary>
		Rectangular = 0,
		Binary = 1,
		BinaryOnly = 2,
		Grayscale = 3
	}
}
