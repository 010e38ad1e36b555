/*
 * Exposes a DXGI display adapter to .NET through COM interop. Methods are listed in vtable order,
 * and the four IDXGIObject slots are redeclared first because ComImport interfaces don't inherit
 * base slots.
 */
using System;
using System.Runtime.InteropServices;

namespace VAST.DirectX
{
	/// <summary>
	/// COM interface representing a display adapter.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("2411e7e1-12ac-4ccf-bd14-9798e8534dc0")]
	public interface IDXGIAdapter : IDXGIObject
	{
		void SetPrivateData([In, MarshalAs(UnmanagedType.LPStruct)] Guid name, [In] uint dataSize, [In] IntPtr data);

		void SetPrivateDataInterface([In, MarshalAs(UnmanagedType.LPStruct)] Guid name, [In, MarshalAs(UnmanagedType.IUnknown)] object unknown);

		void GetPrivateData([In, MarshalAs(UnmanagedType.LPStruct)] Guid name, [In, Out] ref uint dataSize, [Out] IntPtr data);

		void GetParent([In, MarshalAs(UnmanagedType.LPStruct)] Guid riid, out IntPtr data);

		/// <summary>
		/// Indexing past the last output returns DXGI_ERROR_NOT_FOUND, which surfaces as a
		/// COMException since this method isn't PreserveSig.
		/// </summary>
		void EnumOutputs([In] uint outputNo, [MarshalAs(UnmanagedType.IUnknown)] out object output);

		void GetDesc([Out] IntPtr desc);

		void CheckInterfaceSupport([In, MarshalAs(UnmanagedType.LPStruct)] Guid interfaceName, [Out] IntPtr umdVersion);
	}
}
