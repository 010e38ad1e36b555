/*
 * Drives device activation through the session manager in the session context. The constructor
 * subscribes to the manager's activation and login events. Activate stamps the request time and
 * asks the manager for an activation, and the success handler stores the returned code and account
 * id in the assigned IActivationSettings. Logout, a login failure without an exception, and Revoke
 * clear the stored code. A UserInfo change records the account id and activates when
 * IsActivationNeeded says so.
 */
using System;

using Renmevik.Common;
using Renmevik.ViewModel;

using Renmevik.Model.Session;
using Renmevik.DCPSecurity.Base;

using Renmevik.Component.ReporterLib;

namespace Renmevik.ViewModel.Session
{
  public class ActivationViewModel : ViewModelBase, IActivationViewModel
  {
    /// <summary>
    /// Guard rejects a null context before any subscription. The PropertyChanged cast needs the
    /// session manager to implement INotifyPropertyChanged, or it throws InvalidCastException.
    /// </summary>
    public ActivationViewModel(ISessionContext sessionContext)
    {
      m_sessionContext = Guard.ArgumentNull("sessionContext", sessionContext);
      m_sessionContext.SessionManager.CreateActivationResult += SessionManager_CreateActivationResult;
      m_sessionContext.SessionManager.CreateActivationFailed += SessionManager_CreateActivationFailed;
      m_sessionContext.SessionManager.LoggedOut += SessionManager_LoggedOut;
      m_sessionContext.SessionManager.LoginFailed += SessionManager_LoginFailed;
      ((System.ComponentModel.INotifyPropertyChanged)m_sessionContext.SessionManager).PropertyChanged += SessionManager_PropertyChanged;
    }

    /// <summary>Activation product id</summary>
    public Guid ActivationProductId
    {
      get { return m_activationProductId; }
      set 
      { 
        if (m_activationProductId == value)
          return;

        m_activationProductId = value;
        RaisePropertyChanged("ActivationProductId");
      }
    }

    /// <summary>Activation product public key</summary>
    public string ActivationProductPublicKey { get; set; }

    /// <summary>Device unique id</summary>
    public string DeviceId
    {
      get { return m_deviceId; }
      set
      {
        if (m_deviceId == value)
          return;

        m_deviceId = value;
        // The id is mirrored into the settings only while they are assigned. Settings assigned
        // later keep their own DeviceId, and that is the one IsFeatureActivated passes on.
        if (m_activationSettings != null)
          m_activationSettings.DeviceId = value;
        RaisePropertyChanged("DeviceId");
      }
    }

    /// <summary>Device name/os information</summary>
    public string DeviceName
    {
      get { return m_deviceName; }
      set 
      {
        if (m_deviceName == value)
          return;

        m_deviceName = value;
        RaisePropertyChanged("DeviceName");
      }
    }

    /// <summary>Activation settings</summary>
    public IActivationSettings ActivationSettings
    {
      get { return m_activationSettings; }
      set
      {
        if (m_activationSettings == value)
          return;

        m_activationSettings = value;
        RaisePropertyChanged("ActivationSettings");
      }
    }

    public event EventHandler<CreateActivationOperationStatusEnum> ActivateFinished;
    public event EventHandler ActivateFailed;
    public event EventHandler RevokeFinished;

    // <summary>Activates the system</summary>
    public virtual void Activate()
    {
      LogHelper.LogInfo(SystemUIHandler, string.Format("ActivationViewModel.Activate() called id:{0}, name:{1} product:{2}", DeviceId, DeviceName, ActivationProductId));
      // DoIsActvationNeeded adds the refresh period to this stamp, so it is set before the request
      // whatever the outcome.
      if(ActivationSettings != null)
        ActivationSettings.ActivationRequestTime = DateTime.UtcNow;
      // Clearing the flag here makes a forced activation apply to one request only.
      m_forceActivation = false;
      // The outcome comes back through the CreateActivationResult or CreateActivationFailed
      // handlers subscribed in the constructor.
      m_sessionContext.SessionManager.CreateActivation(DeviceId, DeviceName, ActivationProductId);
    }

    /// <summary>Revokes this device's activation: the stored code is dropped</summary>
    public virtual void Revoke()
    {
      // Revoke works locally: the session manager is not called, and listeners learn of it only
      // through RevokeFinished.
      if(ActivationSettings != null)
        ActivationSettings.SerializedActivationCode = string.Empty;
      if(RevokeFinished != null)
        RevokeFinished(this, EventArgs.Empty);
    }

    public bool ForceActivation
    {
      get { return m_forceActivation; }
      set { m_forceActivation = value; }
    }

    /// <summary>Checks if the current activation needs to be renewed/revoked</summary>
    public virtual bool IsActivationNeeded() 
    { 
      // Without a license nothing is needed, even when ForceActivation is set.
      if(!m_sessionContext.SessionManager.UserInfo.HasLicense)
        return false;

      return DoIsActvationNeeded();
    }

    /// <summary>Checks if a feature is activated</summary>
    public Guid IsFeatureActivated(Guid featureId, string featurePublicKey, int accountId)
    {
      // Guid.Empty is returned when no settings are assigned or no code is stored.
      if(m_activationSettings == null || string.IsNullOrEmpty(m_activationSettings.SerializedActivationCode))
        return Guid.Empty;
      
      var helpers = new ActivationHelpers();
      // Guard throws when ActivationProductPublicKey is null or empty, so the key must be set
      // before any feature is checked against a stored code.
      helpers.VerifyActivationCode(m_activationSettings.SerializedActivationCode, Guard.ArgumentNullOrEmpty("ActivationProductPublicKey", ActivationProductPublicKey));
      return helpers.VerifyFeature(featureId, featurePublicKey, ActivationSettings.DeviceId, accountId);
    }

    /// <summary>Checks if activation needed</summary>
    protected bool DoIsActvationNeeded()
    {
      var helpers = new ActivationHelpers();
      // Checks run in order: the force flag, then a stored code belonging to another account, then
      // verification and refresh timing. No code or a failed verification falls through to true.
      if(ForceActivation)
        return true;

      if(!string.IsNullOrEmpty(ActivationSettings.SerializedActivationCode) && m_sessionContext.SessionManager.UserInfo.AccountId != ActivationSettings.AccountId)
          return true;

      if(!string.IsNullOrEmpty(ActivationSettings.SerializedActivationCode))
      {
        var result = helpers.VerifyActivationCode(ActivationSettings.SerializedActivationCode, Guard.ArgumentNullOrEmpty("ActivationProductPublicKey", ActivationProductPublicKey));
        if(result.OperationStatus == VerifyActivationCodeOperationStatusEnum.Success)
        {
          var networkInformation = NetworkInformation.Instance;
          // A verified code is kept while offline, since no renewal request could be sent.
          if(!networkInformation.IsNetworkAvailable)
            return false;

          if(ForceActivation)
            return true;

          // Example with a 24-hour refresh period and a request at 10:00: at 09:00 the next day
          // 10:00+24h is still ahead, so false; at 11:00 it has passed, so true.
          if(m_activationSettings.ActivationRequestTime + result.ActivationRefreshPeriod >= DateTime.UtcNow)
            return false;
        }
      }

      return true;
    }

    /// <summary>Gets called after the activation has terminated</summary>
    protected virtual void SessionManager_CreateActivationResult(object sender, CreateActivationResult result)
    {
      // Only a successful result with settings assigned is stored. The account id falls back to -1
      // when user info is unavailable.
      if(result != null && result.OperationStatusFromInt == CreateActivationOperationStatusEnum.Success && ActivationSettings != null)
      {
        ActivationSettings.AccountId = m_sessionContext?.SessionManager?.UserInfo != null ? m_sessionContext.SessionManager.UserInfo.AccountId : -1;
        ActivationSettings.SerializedActivationCode = result.ActivationCode;
      }
      // Finished runs for every result, so ActivateFinished listeners also receive non-success
      // statuses.
      Finished(result);
    }
    
    private void Finished(CreateActivationResult result)
    {
      if(ActivateFinished != null)
        ActivateFinished(this, result.OperationStatusFromInt);
    }

    /// <summary>Gets called when the user info changed</summary>
    private void SessionManager_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Only UserInfo changes with a user and settings present are handled; other property names
      // are ignored.
      if(!BindableObject.IsProperty(m_sessionContext.SessionManager, e, "UserInfo") || m_sessionContext.SessionManager.UserInfo == null || ActivationSettings == null)
        return;

      ActivationSettings.AccountId = m_sessionContext.SessionManager.UserInfo.AccountId;
      // Activate if required
      if (IsActivationNeeded())
        Activate();
    }

    /// <summary>
    /// The exception is dropped; listeners receive only EventArgs.Empty.
    /// </summary>
    private void SessionManager_CreateActivationFailed(object sender, Exception exception)
    {
      if(ActivateFailed != null)
        ActivateFailed(this, EventArgs.Empty);
    }

    /// <summary>
    /// Dropping the code on logout means that, for a licensed user, the next UserInfo change finds
    /// no code and activation is needed.
    /// </summary>
    private void SessionManager_LoggedOut(object sender)
    {
      if(ActivationSettings != null)
        ActivationSettings.SerializedActivationCode = string.Empty;
    }

    private void SessionManager_LoginFailed(object sender, CreateSecurityTokenResult loginResponse, Exception exception)
    {
      // A failure reported without an exception clears the stored code; one carrying an exception
      // leaves it in place.
      if(exception == null && ActivationSettings != null)
        ActivationSettings.SerializedActivationCode = string.Empty;
    }

    private ISessionContext m_sessionContext;
    private Guid m_activationProductId;
    private string m_deviceId;
    private string m_deviceName;
    /// <summary>
    /// Null until assigned. Most members test it before use, and results are stored only once it is
    /// set.
    /// </summary>
    private IActivationSettings m_activationSettings;
    /// <summary>
    /// Set from outside and reset by Activate; DoIsActvationNeeded reads it first.
    /// </summary>
    private bool m_forceActivation;
  }
}
