using System;
using System.Threading;

namespace Renmevik.Common
{
	/// <summary>
	/// A disposable object shared by several owners. It is created with one reference; AddRef takes
	/// one more, each Dispose gives one back, and DisposeDerived runs when the count reaches zero.
	/// </summary>
	public abstract class RefCountedDisposableObject : IRefCountedDisposable
	{
		#region Constructor/Destructor
		/// <summary>
		/// Builds an instance holding one reference for its creator.
		/// </summary>
		protected RefCountedDisposableObject()
		{
			m_refCount = 1;
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="RefCountedDisposableObject"/> class.
		/// </summary>
		~RefCountedDisposableObject()
		{
		}
		#endregion

		#region IRefCountedDisposable implementation
		/// <summary>
		/// Takes one more reference on the object.
		/// </summary>
		public void AddRef()
		{
			Interlocked.Increment(ref m_refCount);
		}

		/// <summary>
		/// Gives back one reference; the last one frees the object. Calls beyond the last reference
		/// do nothing.
		/// </summary>
		public void Dispose()
		{
			int newRefCount = Interlocked.Decrement(ref m_refCount);
			if (newRefCount == 0)
			{
				DisposeDerived();
				m_disposed = true;
				GC.SuppressFinalize(this);
			}
			else if (newRefCount < 0)
			{
				Interlocked.Increment(ref m_refCount);
			}
		}
		#endregion

		#region Protected functions
		/// <summary>
		/// Override this method to free the resources of the derived class.
		/// </summary>
		protected virtual void DisposeDerived()
		{
		}
		#endregion

		#region Protected fields
		/// <summary>
		/// The flag which tells that the last reference has been given back.
		/// </summary>
		protected bool m_disposed = false;
		#endregion

		#region Private attributes
		private int m_refCount;
		#endregion
	}
}
