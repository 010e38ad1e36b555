using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace System.Windows
{
	/// <summary>
	/// Delivers a source's PropertyChanged notifications about a property to listeners it holds
	/// weakly, so listening keeps neither the listener nor the source alive.
	/// </summary>
	public static class PropertyChangedEventManager
	{
		#region Public functions
		/// <summary>
		/// Makes a listener receive the source's notifications about a property (and the
		/// notifications about all properties, which have an empty name).
		/// </summary>
		public static void AddListener(INotifyPropertyChanged source, IWeakEventListener listener, string propertyName)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (listener == null)
				throw new ArgumentNullException("listener");
			lock (g_sources)
				g_sources.GetValue(source, CreateEntry).Add(listener, propertyName);
		}

		/// <summary>
		/// Stops a listener receiving the source's notifications about a property.
		/// </summary>
		public static void RemoveListener(INotifyPropertyChanged source, IWeakEventListener listener, string propertyName)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			SourceEntry entry;
			lock (g_sources)
			{
				if (g_sources.TryGetValue(source, out entry))
					entry.Remove(listener, propertyName);
			}
		}
		#endregion

		#region Private functions
		private static SourceEntry CreateEntry(INotifyPropertyChanged source)
		{
			SourceEntry entry = new SourceEntry();
			source.PropertyChanged += entry.OnPropertyChanged;
			return entry;
		}
		#endregion

		#region Private types
		/// <summary>
		/// The listeners of one source; it lives as long as the source.
		/// </summary>
		private sealed class SourceEntry
		{
			public void Add(IWeakEventListener listener, string propertyName)
			{
				lock (m_listeners)
					m_listeners.Add(new KeyValuePair<WeakReference<IWeakEventListener>, string>(new WeakReference<IWeakEventListener>(listener), propertyName ?? string.Empty));
			}

			public void Remove(IWeakEventListener listener, string propertyName)
			{
				lock (m_listeners)
				{
					int index = m_listeners.FindIndex(item =>
					{
						IWeakEventListener target;
						return item.Value == (propertyName ?? string.Empty) && item.Key.TryGetTarget(out target) && target == listener;
					});
					if (index != -1)
						m_listeners.RemoveAt(index);
				}
			}

			public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				List<IWeakEventListener> receivers = new List<IWeakEventListener>();
				lock (m_listeners)
				{
					m_listeners.RemoveAll(item =>
					{
						IWeakEventListener target;
						return !item.Key.TryGetTarget(out target);
					});
					foreach (KeyValuePair<WeakReference<IWeakEventListener>, string> item in m_listeners)
					{
						IWeakEventListener target;
						if (item.Key.TryGetTarget(out target) && (string.IsNullOrEmpty(e.PropertyName) || item.Value.Length == 0 || item.Value == e.PropertyName))
							receivers.Add(target);
					}
				}
				foreach (IWeakEventListener receiver in receivers)
					receiver.ReceiveWeakEvent(typeof(PropertyChangedEventManager), sender, e);
			}

			private readonly List<KeyValuePair<WeakReference<IWeakEventListener>, string>> m_listeners = new List<KeyValuePair<WeakReference<IWeakEventListener>, string>>();
		}
		#endregion

		#region Private attributes
		private static readonly ConditionalWeakTable<INotifyPropertyChanged, SourceEntry> g_sources = new ConditionalWeakTable<INotifyPropertyChanged, SourceEntry>();
		#endregion
	}
}
