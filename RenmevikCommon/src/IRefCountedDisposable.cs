using System;

namespace Renmevik.Common
{
	/// <summary>
	/// A disposable object shared by several owners: each owner takes a reference with AddRef and
	/// gives it back with Dispose; the object is freed when the last reference is given back.
	/// </summary>
	public interface IRefCountedDisposable : IDisposable
	{
		/// <summary>
		/// Takes one more reference on the object.
		/// </summary>
		void AddRef();
	}
}
