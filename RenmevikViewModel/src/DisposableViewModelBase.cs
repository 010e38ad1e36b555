using System;

namespace Renmevik.ViewModel
{
	/// <summary>
	/// This class is a base class which respect the disposable pattern with invokation of:
	/// - internal implementation of your overridden Dispose of each classes in the hierarchy classes;
	/// - finalization of the object, to avoid potential source of leak if the object is not well collected.
	/// </summary>
	public abstract class DisposableViewModelBase : ViewModelBase , IDisposable
	{
		#region Constructor/Destructor
		/// <summary>
		/// Finalizes an instance of the <see cref="DisposableViewModelBase"/> class.
		/// </summary>
		~DisposableViewModelBase()
		{
		}
		#endregion
		
		#region IDisposable implementation
		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing,
		/// or resetting unmanaged resources.
		/// </summary>
		public void Dispose() 
		{
			// Repeated calls do nothing, so DisposeDerived runs at most once.
			if (m_disposed)
				return;

			// Do your clean up here.
			DisposeDerived();
			// The flag is set only after DisposeDerived returns; if it throws, a later Dispose
			// call runs it again.
			m_disposed = true;
			// Take yourself off the Finalization queue 
			// to avoid finalization execution.
			GC.SuppressFinalize (this);
		}
		#endregion
		
		#region Protected attributes
		/// <summary>
		/// Override this method to implement a fully clean up of your view model.
		/// </summary>
		protected virtual void DisposeDerived()
		{
		}
		#endregion
		
		#region Protected fields
		/// <summary>
		/// The flag which indicates if the object has already internally disposed.
		/// </summary>
		protected bool m_disposed = false;          
		#endregion        
	}
}
