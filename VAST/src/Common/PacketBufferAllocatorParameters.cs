namespace VAST.Common
{
	/// <summary>
	/// Options for how packet buffers get their memory.
	/// </summary>
	public class PacketBufferAllocatorParameters
	{
		/// <summary>
		/// Gets or sets whether VAST.NET should use platform-specific or .NET managed memory allocation.
		/// </summary>
		public bool UsePlatformSpecificAllocation { get; set; }

		/// <summary>
		/// Gets or sets whether VAST.NET allocates packet buffers using direct or normal byte[] (heap) memory.
		/// Only applicable in Unity3d builds.
		/// </summary>
		public bool UseDirectBuffers { get; set; }
	}
}
