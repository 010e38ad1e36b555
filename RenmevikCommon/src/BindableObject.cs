using System;
using System.ComponentModel;
using System.Windows.Threading;

namespace Renmevik.Common
{
	/// <summary>
	/// Base class of the objects that notify their property changes (models, settings, view models).
	/// </summary>
	public abstract class BindableObject : INotifyPropertyChanged
	{
		#region INotifyPropertyChanged Members
		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the application's UI dispatcher, on which bound views expect their notifications.
		/// </summary>
		public Dispatcher Dispatcher
		{
			get { return ExtendedDispatcher.Dispatcher; }
		}
		#endregion

		#region Static helpers
		/// <summary>
		/// Tells whether a PropertyChanged notification is about a given property. An empty or null
		/// property name in the event means that every property changed, so it matches any name.
		/// </summary>
		/// <param name="sender">The object which raised the notification.</param>
		/// <param name="e">The notification arguments.</param>
		/// <param name="propertyName">The property name to test.</param>
		/// <returns>true when the notification is about the property.</returns>
		public static bool IsProperty(object sender, PropertyChangedEventArgs e, string propertyName)
		{
			if (e == null)
				return false;
			return string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == propertyName;
		}
		#endregion

		#region Protected functions
		/// <summary>
		/// Raises the PropertyChanged event for a property.
		/// </summary>
		/// <param name="propertyName">The name of the property which changed.</param>
		protected void RaisePropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="e">The notification arguments.</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, e);
		}
		#endregion
	}
}
