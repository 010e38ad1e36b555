/*
 * Holds the live collaboration values as a bindable object. Each setter returns early on an
 * unchanged value; otherwise it stores the value, calls RaisePropertyChanged with the property
 * name, then raises ConfigurationChanged. A real change therefore reaches listeners of both
 * channels, in that order. XmlSerializer skips EndPoint and stores it through SerializedEndPoint
 * instead.
 */
using System;
using System.Net;
using System.Xml.Serialization;
using Renmevik.Common;
using Renmevik.ViewModel.Tagger;

namespace Renmevik.Application.EasyCaptureBase
{
	/// <summary>
	/// Live collaboration settings: the session id, the end point to reach and whether the feature
	/// is used. The end point is serialized as its "address:port" text.
	/// </summary>
	[Serializable]
	public class LiveCollaborationSettings : BindableObject, ILiveCollaborationConfiguration
	{
		public LiveCollaborationSettings()
		{
		}

		private string		m_sessionId;
		private IPEndPoint	m_endPoint;
		private bool		m_useLiveCollaboration;

		public event EventHandler ConfigurationChanged;

		#region Properties

		public string SessionId
		{
			get { return m_sessionId; }
			set
			{
				if (m_sessionId == value) return;
				m_sessionId = value;
				RaisePropertyChanged("SessionId");
				RaiseConfigurationChanged();
			}
		}

		[XmlIgnore]
		public IPEndPoint EndPoint
		{
			get { return m_endPoint; }
			set
			{
				// Equals(object, object) compares IPEndPoints by address and port, so assigning a
				// new but equal end point raises no events; two nulls also count as equal.
				if (Equals(m_endPoint, value)) return;
				m_endPoint = value;
				RaisePropertyChanged("EndPoint");
				RaiseConfigurationChanged();
			}
		}

		public string SerializedEndPoint
		{
			get { return m_endPoint == null ? null : m_endPoint.ToString(); }
			set
			{
				IPEndPoint endPoint;
				EndPoint = (string.IsNullOrEmpty(value) == false && IPEndPoint.TryParse(value, out endPoint)) ? endPoint : null;
			}
		}

		public bool UseLiveCollaboration
		{
			get { return m_useLiveCollaboration; }
			set
			{
				if (m_useLiveCollaboration == value) return;
				m_useLiveCollaboration = value;
				RaisePropertyChanged("UseLiveCollaboration");
				RaiseConfigurationChanged();
			}
		}

		#endregion

		/// <summary>
		/// Copies through the public setters, so each differing value raises its own events; three
		/// changed values fire ConfigurationChanged three times.
		/// </summary>
		public void DeepCopyFrom(ILiveCollaborationConfiguration configuration)
		{
			SessionId = configuration.SessionId;
			EndPoint = configuration.EndPoint;
			UseLiveCollaboration = configuration.UseLiveCollaboration;
		}

		private void RaiseConfigurationChanged()
		{
			var handler = ConfigurationChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
