using System;
using System.Xml.Serialization;
using SysDebug = System.Diagnostics.Debug;
using Renmevik.ViewModel;
using Renmevik.ViewModel.Session;
using Renmevik.Common;
using System.Runtime.Serialization;

namespace Renmevik.Application.EasyCaptureBase
{
	/// <summary>
	/// Activation Settings Object
	/// </summary>
	[Serializable]
	public class ActivationSettings : BindableObject, IActivationSettings, IVersionableSettings
	{
		#region Lifecycle

		/// <summary>
		/// Default constructor
		/// </summary>
		public ActivationSettings ()
		{
		}
		
		#endregion

		/// <summary>
		/// The account id is persisted only in encrypted form. The AccountId property below
		/// encrypts and decrypts it on every access.
		/// </summary>
		private string	m_accountId;
		private string	m_serializedActivationCode;
		private string	m_deviceId;
		private DateTime m_activationTime;

		#region Properties

		/// <summary>
		/// This is excluded from XML because it is derived from EncryptedAccountId, which is the
		/// value that is actually serialized.
		/// </summary>
		[XmlIgnore]
		public int AccountId
		{
			// A null or empty stored value gives -1, and so does any failure to decrypt or parse.
			// Callers cannot tell a missing account from a corrupt one.
			get
			{
				int	val;
				
				if(string.IsNullOrEmpty(EncryptedAccountId) == false)
				{
					try
					{
						val = int.Parse(Encryptor.Decrypt(EncryptedAccountId));
					}
					catch (Exception e)
					{
						val = -1;
					}
				}
				else
					return -1;
				
				return val;
			}
			set
			{
				// Any int is stored, including -1 and 0. It is written as its decimal string
				// before being encrypted.
				EncryptedAccountId = Encryptor.Encrypt(value.ToString());
				
				RaisePropertyChanged("AccountId");
			}
		}
		

		public string EncryptedAccountId
		{
			get { return m_accountId; }
			// No change notification is raised here. Only the AccountId setter raises one.
			set
			{
				if (m_accountId == value) return;
				
				m_accountId = value;
			}
		}

		public string DeviceId
		{
			get { return m_deviceId; }
			set
			{
				if (m_deviceId == value) return;
				m_deviceId = value;
				RaisePropertyChanged("DeviceId");
			}
		}
		
		public string SerializedActivationCode
		{
			get { return m_serializedActivationCode; }
			set
			{
				if (m_serializedActivationCode == value) return;
				m_serializedActivationCode = value;
				RaisePropertyChanged("SerializedActivationCode");
			}
		}

		/// <summary>
		/// Creation Time on the system clock
		/// Used to determine the best date to use as reference when performing an activation request.
		/// </summary>
		public DateTime ActivationRequestTime
		{
			get { return m_activationTime; }
			set
			{
				if (m_activationTime == value) return;
				m_activationTime = value;
				RaisePropertyChanged ("ActivationRequestTime");
			}
		}
		
		#endregion
		
		#region Internal Operations

		/// <summary>
		/// Resets this instance to the default values. Overridable by subclasses.
		/// </summary>
		protected void ResetToDefault()
		{
			// This assigns the fields directly, so no change notifications are raised for the
			// reset.
			m_serializedActivationCode = string.Empty;
			m_activationTime = DateTime.MinValue;
		}

		#endregion
		/// <summary>
		/// Settings version (Do not change the current value unless your are upgrading the settings version)
		/// </summary>
		private string m_version = "1.0";
		private const string LATEST_VERSION = "1.0";
		public string Version
		{
			get { return m_version; }
			set { m_version = value; }
		}

		/// <summary>
		/// The stored version is always overwritten with LATEST_VERSION. A non-numeric Version
		/// string makes the Version constructor throw before that happens.
		/// </summary>
		public void Validate()
		{
			var currentVersion = new Version(Version);
			var latestVersion = new Version(LATEST_VERSION);

			Version = LATEST_VERSION;
		}
		

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}
	}
}
