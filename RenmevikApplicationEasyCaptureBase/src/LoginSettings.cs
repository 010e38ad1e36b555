using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.ViewModel;

namespace Renmevik.Application.EasyCaptureBase
{
	/// <summary>
	/// Login Settings Object: the signed-in account as the application keeps it between runs
	/// (loaded and saved by the settings persister). The password and the automatic login id are
	/// stored only encrypted, as ActivationSettings stores the account id.
	/// </summary>
	[Serializable]
	public class LoginSettings : BindableObject, ILoginSettings, IVersionableSettings
	{
		#region Lifecycle

		/// <summary>
		/// Default constructor
		/// </summary>
		public LoginSettings()
		{
		}

		#endregion

		private string	m_username;
		private string	m_encryptedPassword;
		private string	m_encryptedAutomaticLoginId;
		private string	m_uniqueUserId;
		private int		m_accountId = -1;
		private long	m_personalChannelId = -1;
		private long	m_defaultChannel;
		private long	m_defaultCollection;

		#region Properties

		public string Username
		{
			get { return m_username; }
			set
			{
				if (m_username == value) return;
				m_username = value;
				RaisePropertyChanged("Username");
			}
		}

		/// <summary>
		/// Derived from EncryptedPassword, the value that is serialized.
		/// </summary>
		[XmlIgnore]
		public string Password
		{
			get { return Decrypt(EncryptedPassword); }
			set
			{
				EncryptedPassword = Encrypt(value);
				RaisePropertyChanged("Password");
			}
		}

		public string EncryptedPassword
		{
			get { return m_encryptedPassword; }
			set { m_encryptedPassword = value; }
		}

		/// <summary>
		/// Derived from EncryptedAutomaticLoginId, the value that is serialized.
		/// </summary>
		[XmlIgnore]
		public string AutomaticLoginId
		{
			get { return Decrypt(EncryptedAutomaticLoginId); }
			set
			{
				EncryptedAutomaticLoginId = Encrypt(value);
				RaisePropertyChanged("AutomaticLoginId");
			}
		}

		public string EncryptedAutomaticLoginId
		{
			get { return m_encryptedAutomaticLoginId; }
			set { m_encryptedAutomaticLoginId = value; }
		}

		public string UniqueUserId
		{
			get { return m_uniqueUserId; }
			set
			{
				if (m_uniqueUserId == value) return;
				m_uniqueUserId = value;
				RaisePropertyChanged("UniqueUserId");
			}
		}

		public int AccountId
		{
			get { return m_accountId; }
			set
			{
				if (m_accountId == value) return;
				m_accountId = value;
				RaisePropertyChanged("AccountId");
			}
		}

		public long PersonalChannelId
		{
			get { return m_personalChannelId; }
			set
			{
				if (m_personalChannelId == value) return;
				m_personalChannelId = value;
				RaisePropertyChanged("PersonalChannelId");
			}
		}

		public long DefaultChannel
		{
			get { return m_defaultChannel; }
			set
			{
				if (m_defaultChannel == value) return;
				m_defaultChannel = value;
				RaisePropertyChanged("DefaultChannel");
			}
		}

		public long DefaultCollection
		{
			get { return m_defaultCollection; }
			set
			{
				if (m_defaultCollection == value) return;
				m_defaultCollection = value;
				RaisePropertyChanged("DefaultCollection");
			}
		}

		[XmlIgnore]
		public IComponentLogger ComponentLogger { get; set; }

		#endregion

		/// <summary>
		/// Fills the default channel from the personal channel when it is unset (0). The default
		/// collection stays unset: the settings know no collection of the account's tree.
		/// </summary>
		public void SetDefaultValueForChannelAndCollection()
		{
			if (DefaultChannel == 0)
				DefaultChannel = PersonalChannelId;
		}

		#region Internal Operations

		/// <summary>
		/// Null and empty values are stored as null. A stored value that does not decrypt reads
		/// as null (and is logged), so a damaged file means signing in again.
		/// </summary>
		private string Decrypt(string encrypted)
		{
			if (string.IsNullOrEmpty(encrypted))
				return null;
			try
			{
				return Encryptor.Decrypt(encrypted);
			}
			catch (Exception e)
			{
				LogHelper.LogException(ComponentLogger, e);
				return null;
			}
		}

		private static string Encrypt(string value)
		{
			return string.IsNullOrEmpty(value) ? null : Encryptor.Encrypt(value);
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

		public void Validate()
		{
			Version = LATEST_VERSION;
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
		}
	}
}
