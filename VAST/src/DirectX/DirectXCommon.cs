/*
 * Declares COM interop views of the DXGI object and factory interfaces so managed code can call
 * them through their native vtables.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VAST.DirectX;

[ComImport]
[Guid("aec22fb8-76f3-4639-9be0-28eb43a67a2e")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IDXGIObject
{
	void SetPrivateData([In][MarshalAs(UnmanagedType.LPStruct)] Guid name, [In] uint dataSize, [In] IntPtr data);

	void SetPrivateDataInterface([In][MarshalAs(UnmanagedType.LPStruct)] Guid name, [In][MarshalAs(UnmanagedType.IUnknown)] object unknown);

	void GetPrivateData([In][MarshalAs(UnmanagedType.LPStruct)] Guid name, [In][Out] ref uint dataSize, [Out] IntPtr data);

	void GetParent([In][MarshalAs(UnmanagedType.LPStruct)] Guid riid, out IntPtr data);
}

/// <summary>
/// Redeclares the four IDXGIObject methods first because the runtime does not lay out inherited
/// methods in a derived COM interface's vtable; the slot order here must match the native order
/// exactly.
/// </summary>
[ComImport]
[Guid("7b7166ec-21c7-44ae-b21a-c9ae321ae369")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IDXGIFactory : IDXGIObject
{
	void SetPrivateData([In][MarshalAs(UnmanagedType.LPStruct)] Guid name, [In] uint dataSize, [In] IntPtr data);

	void SetPrivateDataInterface([In][MarshalAs(UnmanagedType.LPStruct)] Guid name, [In][MarshalAs(UnmanagedType.IUnknown)] object unknown);

	void GetPrivateData([In][MarshalAs(UnmanagedType.LPStruct)] Guid name, [In][Out] ref uint dataSize, [Out] IntPtr data);

	void GetParent([In][MarshalAs(UnmanagedType.LPStruct)] Guid riid, out IntPtr data);

	/// <summary>
	/// Without PreserveSig, a failing HRESULT, such as an adapter index past the last adapter,
	/// surfaces as an exception rather than as a return value.
	/// </summary>
	void EnumAdapters([In] uint adapterNo, [Out][MarshalAs(UnmanagedType.Interface)] out IDXGIAdapter adapter);

	void MakeWindowAssociation([In] IntPtr windowHandle, [In] uint flags);

	void GetWindowAssociation([Out] IntPtr windowHandle);

	void CreateSwapChain([In][MarshalAs(UnmanagedType.IUnknown)] object device, [In] IntPtr desc, out IntPtr swapChain);

	void CreateSoftwareAdapter([In] IntPtr module, out IntPtr adapter);
}
