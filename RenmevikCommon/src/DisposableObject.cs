using System;

namespace Renmevik.Common
{
	/// <summary>
	/// Base class which respects the disposable pattern: Dispose runs the DisposeDerived override
	/// of the class hierarchy once and takes the object off the finalization queue.
	/// </summary>
	public abstract class DisposableObject : IDisposable
	{
		#region Constructor/Destructor
		/// <summary>
		/// Finalizes an instance of the <see cref="DisposableObject"/> class.
		/// </summary>
		~DisposableObject()
		{
		}
		#endregion

		#region IDisposable implementation
		/// <summary>
		/// Frees the resources of the object. Repeated calls do nothing.
		/// </summary>
		public void Dispose()
		{
			if (m_disposed)
				return;

			DisposeDerived();
			m_disposed = true;
			GC.SuppressFinalize(this);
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
		/// The flag which tells that the object has been disposed.
		/// </summary>
		protected bool m_disposed = false;
		#endregion
	}
}
