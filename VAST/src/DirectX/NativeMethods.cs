/*
 * Declares native entry points that create a DXGI factory and a Direct3D 11 device; with
 * PreserveSig false, a failing HRESULT is thrown as an exception.
 */
namespace VAST.DirectX
{
    using System;
    using System.Runtime.InteropServices;

    public class NativeMethods
    {
        [DllImport("dxgi.dll", ExactSpelling = true, PreserveSig = false)]
        internal static extern void CreateDXGIFactory([In][MarshalAs(UnmanagedType.LPStruct)] Guid riid, [MarshalAs(UnmanagedType.Interface)] out IDXGIFactory factory);
        /// <summary>
        /// The device and immediate context come back as plain COM objects for the caller to cast.
        /// </summary>
        [DllImport("d3d11.dll", ExactSpelling = true, PreserveSig = false)]
        internal static extern void D3D11CreateDevice([In][MarshalAs(UnmanagedType.Interface)] IDXGIAdapter adapter, [In] int driverType, [In] IntPtr software, [In] uint flags, [In] IntPtr featureLevels, [In] uint featureLevelCount, [In] uint sdkVersion, [MarshalAs(UnmanagedType.IUnknown)] out object device, out int featureLevel, [MarshalAs(UnmanagedType.IUnknown)] out object immediateContext);
    }
}
