using System;

namespace VAST.Codecs.H264
{
	/// <summary>
	/// H.264 NAL unit types
	/// </summary>
	public enum NalUnitTypes: byte
	{
		/// <summary>
		/// Values equal the 5-bit nal_unit_type field of the NAL header, so members are numbered
		/// from 0 with no gaps and must not be reordered.
		/// </summary>
		Unspecified			= 0,    //    0 Unspecified                                                   non-VCL
		SliceNonIdr,                //    1 Coded slice of a non-IDR picture                              VCL
		SliceDataPartA,             //    2 Coded slice data partition A                                  VCL
		SliceDataPartB,             //    3 Coded slice data partition B                                  VCL
		SliceDataPartC,             //    4 Coded slice data partition C                                  VCL
		SliceIdr,					//    5 Coded slice of an IDR picture                                 VCL
		Sei,                        //    6 Supplemental enhancement information (SEI)                    non-VCL
		Sps,                        //    7 Sequence parameter set                                        non-VCL
		Pps,                        //    8 Picture parameter set                                         non-VCL
		AccessUnitDelimiter,        //    9 Access unit delimiter                                         non-VCL
		EndOfSequence,              //   10 End of sequence                                               non-VCL
		EndOfStream,                //   11 End of stream                                                 non-VCL
		FillerData,                 //   12 Filler data                                                   non-VCL
		SpsExtension,               //   13 Sequence parameter set extension                              non-VCL
		Prefix,                     //   14 Prefix NAL unit                                               non-VCL
		SubsetSps,                  //   15 Subset sequence parameter set                                 non-VCL
		Reserved1,                  //   16 Reserved                                                      non-VCL
		Reserved2,                  //   17 Reserved                                                      non-VCL
		Reserved3,                  //   18 Reserved                                                      non-VCL
		SliceAuxPicture,            //   19 Coded slice of an auxiliary coded picture wo partitioning     non-VCL
		SliceExtension,				//   20 Coded slice extension                                         non-VCL
		SliceExtensionForDepthView,	//   21 Coded slice extension for a depth view component              VCL
		Reserved4,                  //   22 Reserved                                                      non-VCL
		Reserved5,                  //   23 Reserved                                                      non-VCL
		/// <summary>
		/// Types 24 to 29 occur only in RTP payloads, where they wrap or split NAL units.
		/// </summary>
		StapA,						//   24 Single-time aggregation packet type A                         non-VCL (RTP)
		StapB,						//   25 Single-time aggregation packet type B                         non-VCL (RTP)
		Mtap16,						//   26 Multi-time aggregation packet with 16 bit offset              non-VCL (RTP)
		Mtap24,						//   27 Multi-time aggregation packet with 24 bit offset              non-VCL (RTP)
		FuA,						//   28 Fragmentation unit A                                          non-VCL (RTP)
		FuB,						//   29 Fragmentation unit B                                          non-VCL (RTP)
		Reserved6,					//   30 Reserved                                                      non-VCL
		Reserved7,                  //   31 Reserved                                                      non-VCL
		/// <summary>
		/// Size is one past the last type, 32, and can size tables indexed by type.
		/// </summary>
		Size,                       //      // Size
	}
}
