using System;
using System.Runtime.InteropServices;

namespace VAST.DirectX
{
	/// <summary>
	/// COM interface controlling multithread protection of a Direct3D device.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("9B7E4E00-342C-4106-A19F-4F2704F689F0")]
	public interface ID3D10Multithread
	{
		/// <summary>
		/// Enter and Leave must be paired on the same device; the member order follows the COM
		/// vtable and must not be changed.
		/// </summary>
		void Enter();

		void Leave();

		/// <summary>
		/// PreserveSig returns the raw HRESULT or value instead of throwing.
		/// </summary>
		[PreserveSig]
		int SetMultithreadProtected([In] int mtProtect);

		[PreserveSig]
		int GetMultithreadProtected();
	}
}
