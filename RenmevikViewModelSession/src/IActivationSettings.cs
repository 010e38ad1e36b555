using System;
using System.ComponentModel;

using Renmevik.Library;
using ISettings = Renmevik.ViewModel.ISettings;

namespace Renmevik.ViewModel.Session
{
    // This class is responsible for all the settings required by the activation viewmodel to work
    public interface IActivationSettings : ISettings, INotifyPropertyChanged
    {
        // Information that can be passed to the activation viewmodel in order for the later to perform the activations
        int AccountId { get; set;}
        /// <summary>
        /// Settings persisted for activation, including the serialized code and request time to
        /// restore on the next check.
        /// </summary>
        string DeviceId { get; set; }

        // Information that needs to be restored in the activation viewmodel in order to check the current activations for a given machine
        string SerializedActivationCode { get; set; }
        /// <summary>
        /// Stored together with SerializedActivationCode so the saved activation can be checked
        /// again later.
        /// </summary>
        DateTime ActivationRequestTime { get; set; }
    }
}
