using System;
using System.ComponentModel;

using Renmevik.Library;
using Renmevik.DCPSecurity.Base;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// Contract for checking and performing product activation on this device.
    /// </summary>
    public interface IActivationViewModel : INotifyPropertyChanged 
    {
        Guid ActivationProductId { get; set; }
        string ActivationProductPublicKey { get; set; }

        string DeviceId { get; set; } // This corresponds to the global id of the hardware on the machine. 
        string DeviceName { get; set; } // This corresponds to the machine name

        // Activation has to be done in more then one step : 
        // First, we load all expected activations stored either in a distant server controlled by Renmevik TV or by anything else we choose (cf also other APIs defined in DcpSecurity namespace)
        // Second, we check if the current machine has been activated or not.
        // If it isn't activated and an activation is needed, the second step will be achieved by a user action by means of creating a hardware key and our code folder
        IActivationSettings ActivationSettings { get; set; }
        void Activate();
        event EventHandler<CreateActivationOperationStatusEnum> ActivateFinished;
        event EventHandler ActivateFailed;
        /// <summary>
        /// Completion is reported through RevokeFinished rather than through a return value.
        /// </summary>
        void Revoke();
        event EventHandler RevokeFinished;

        // This function is called to notify if some features have being activated with some changes in the activation status (for instance trial expired, ...)
        bool ForceActivation { set; }

        bool IsActivationNeeded();
        /// <summary>
        /// The result is a Guid rather than a bool, so callers compare it instead of testing a
        /// flag.
        /// </summary>
        Guid IsFeatureActivated(Guid featureId, string featurePublicKey, int accountId);
    }
}
