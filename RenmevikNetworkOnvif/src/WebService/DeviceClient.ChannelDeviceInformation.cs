/*
 * Carries out device-service operations on a nested channel class by sending each call through the
 * channel base's BeginInvoke and EndInvoke under a fixed operation name. The synchronous methods
 * put the request into a one-element argument array, start the call, block at once on EndInvoke,
 * and cast the returned object to the matching response type. The End methods finish a call begun
 * elsewhere and pass an empty argument array, so no out values are read back.
 */
namespace Renmevik.Network.Onvif.WebService {
    public partial class DeviceClient : System.ServiceModel.ClientBase<Device>, Device {
        private partial class DeviceClientChannel : System.ServiceModel.ClientBase<Device>.ChannelBase<Device>, Device {
            GetDeviceInformationResponse Device.GetDeviceInformation(GetDeviceInformationRequest request) {
                object[] inValues = new object[1];
                inValues[0] = request;
                // Callback and state are null because the call is awaited straight away, so no
                // completion notice is needed.
                System.IAsyncResult result = this.BeginInvoke("GetDeviceInformation", inValues, null, null);
                object retVal = this.EndInvoke("GetDeviceInformation", inValues, result);
                // The cast throws if the reply object is not a GetDeviceInformationResponse.
                return ((GetDeviceInformationResponse)(retVal));
            }
            
            /// <summary>
            /// The operation name here must match the name used when this result's call was begun.
            /// </summary>
            GetDeviceInformationResponse Device.EndGetDeviceInformation(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetDeviceInformationResponse _result = ((GetDeviceInformationResponse)(this.EndInvoke("GetDeviceInformation", _args, result)));
                return _result;
            }
            
            GetEndpointReferenceResponse Device.EndGetEndpointReference(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetEndpointReferenceResponse _result = ((GetEndpointReferenceResponse)(this.EndInvoke("GetEndpointReference", _args, result)));
                return _result;
            }
            
            GetScopesResponse Device.EndGetScopes(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetScopesResponse _result = ((GetScopesResponse)(this.EndInvoke("GetScopes", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Uses the same begin-then-block pattern as GetDeviceInformation, for the
            /// date-and-time operation.
            /// </summary>
            GetSystemDateAndTimeResponse Device.GetSystemDateAndTime(GetSystemDateAndTimeRequest request) {
                object[] inValues = new object[1];
                inValues[0] = request;
                System.IAsyncResult result = this.BeginInvoke("GetSystemDateAndTime", inValues, null, null);
                object retVal = this.EndInvoke("GetSystemDateAndTime", inValues, result);
                return ((GetSystemDateAndTimeResponse)(retVal));
            }
            
            GetSystemDateAndTimeResponse Device.EndGetSystemDateAndTime(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetSystemDateAndTimeResponse _result = ((GetSystemDateAndTimeResponse)(this.EndInvoke("GetSystemDateAndTime", _args, result)));
                return _result;
            }
        }
    }
}
