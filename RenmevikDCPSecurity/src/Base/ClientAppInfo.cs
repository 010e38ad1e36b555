using System;

namespace Renmevik.DCPSecurity.Base
{
    /// <summary>
    /// Identifies the client application and device in the calls that sign in and activate.
    /// </summary>
    public class ClientAppInfo
    {
        /// <summary>The product's code (a Guid from the application's resources).</summary>
        public Guid ProductCode { get; set; }
        /// <summary>A per-install id of the product (the platform's device id).</summary>
        public string ProductUniqueId { get; set; }
        public string ProductVersion { get; set; }
        /// <summary>The device id shared with the activation model.</summary>
        public string DeviceId { get; set; }
        /// <summary>The push-message token of the device, when there is one.</summary>
        public string FirebaseToken { get; set; }
    }
}
