/*
 * Defines filter bit flags: bit 0 favorites, bits 1–2 events and still shots, bits 3–11 undefined
 * color and eight colors, bit 12 comments.
 */
using System;

namespace Renmevik.ViewModel.Session
{
	[Flags]
	public enum FilterMask
	{
		/// <summary>
		/// 4095 covers bits 0–11 only, leaving FilterByComments outside it.
		/// </summary>
		AllFlags = (0x1 << 12) - 1, 	//  1111 1111 1111
		/// <summary>
		/// 4095 − 1 = 4094, which is every bit except ShowFavorites.
		/// </summary>
		NoFilter = AllFlags - 1,		//  1111 1111 1110
		/// <summary>
		/// 4095 − 7 = 4088, which is bits 3–11, FilterByColorUndefined through FilterByColor8.
		/// </summary>
		ColorMask = AllFlags - 7,		//  1111 1111 1000
		EventTypeMask = 0x3 << 1,		//  0000 0000 0110
        
        Zero = 0, //                        0000 0000 0000

		FilterByComments = 0x1 << 12, //    0001 0000 0000 0000

		FilterByColor8 = 0x1 << 11, //      0000 1000 0000 0000
		FilterByColor7 = 0x1 << 10, //      0000 0100 0000 0000
		FilterByColor6 = 0x1 << 9, //       0000 0010 0000 0000
		FilterByColor5 = 0x1 << 8, //       0000 0001 0000 0000
		
        FilterByColor4 = 0x1 << 7, //       0000 0000 1000 0000
		FilterByColor3 = 0x1 << 6, //       0000 0000 0100 0000
		FilterByColor2 = 0x1 << 5, //       0000 0000 0010 0000
		FilterByColor1 = 0x1 << 4, //       0000 0000 0001 0000

		FilterByColorUndefined = 0x1 << 3, // 0000 0000 0000 1000

		FilterByStillShots = 0x1 << 2, //   0000 0000 0000 0100
		FilterByEvents = 0x1 << 1, //       0000 0000 0000 0010

		ShowFavorites = 0x1 << 0,	//      0000 0000 0000 0001

	}
}
