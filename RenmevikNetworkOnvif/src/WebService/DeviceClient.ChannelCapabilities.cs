/*
 * Sends calls on the Device contract through the WCF channel, naming each operation by a string
 * and packing its request into an argument array for ChannelBase. The synchronous methods start a
 * call with BeginInvoke and then finish it at once with EndInvoke, which waits for the reply, and
 * cast the returned object to the response type. The Begin methods start the same operations but
 * return the IAsyncResult, passing on the caller's callback and state. An End method collects the
 * reply later from that result. The begin and end halves of one call must use the same operation
 * name.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Renmevik.Network.Onvif.WebService
{
    public partial class DeviceClient : System.ServiceModel.ClientBase<Device>, Device
    {
        private partial class DeviceClientChannel : System.ServiceModel.ClientBase<Device>.ChannelBase<Device>, Device
        {
            [System.Diagnostics.DebuggerStepThrough()]
            [return: System.ServiceModel.MessageParameterAttribute(Name = "Capabilities")]
            public GetCapabilitiesResponse GetCapabilities(GetCapabilitiesRequest request)
            {
                // The request is the only input argument, so the array holds just that one
                // element.
                object[] _args = new object[] { request };
                // No callback or state is given because the result is collected straight away on
                // the next line.
                IAsyncResult result = base.BeginInvoke("GetCapabilities", _args, null, null);
                object _result = base.EndInvoke("GetCapabilities", _args, result);
                // If the service returns a fault, EndInvoke throws before this cast is reached.
                return (GetCapabilitiesResponse)_result;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            [return: System.ServiceModel.MessageParameterAttribute(Name = "GUID")]
            public GetEndpointReferenceResponse GetEndpointReference(GetEndpointReferenceRequest request)
            {
                object[] _args = new object[] { request };
                // This uses the same begin-then-end pattern as GetCapabilities, here with the
                // GetEndpointReference operation name.
                IAsyncResult result = base.BeginInvoke("GetEndpointReference", _args, null, null);
                object _result = base.EndInvoke("GetEndpointReference", _args, result);
                return (GetEndpointReferenceResponse)_result;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            [return: System.ServiceModel.MessageParameterAttribute(Name = "Scopes")]
            public GetScopesResponse GetScopes(GetScopesRequest request)
            {
                object[] _args = new object[] { request };
                IAsyncResult result = base.BeginInvoke("GetScopes", _args, null, null);
                object _result = base.EndInvoke("GetScopes", _args, result);
                return (GetScopesResponse)_result;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            System.IAsyncResult Device.BeginGetCapabilities(GetCapabilitiesRequest request, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[] { request };
                // The callback and state go straight to the channel, so the callback receives this
                // same IAsyncResult, with asyncState attached, once the reply is ready.
                IAsyncResult _result = base.BeginInvoke("GetCapabilities", _args, callback, asyncState);
                return _result;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            System.IAsyncResult Device.BeginGetDeviceInformation(GetDeviceInformationRequest request, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[] { request };
                // This starts GetDeviceInformation without waiting, and the caller keeps the
                // returned result to finish the call.
                IAsyncResult _result = base.BeginInvoke("GetDeviceInformation", _args, callback, asyncState);
                return _result;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            System.IAsyncResult Device.BeginGetEndpointReference(GetEndpointReferenceRequest request, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[] { request };
                IAsyncResult _result = base.BeginInvoke("GetEndpointReference", _args, callback, asyncState);
                return _result;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            System.IAsyncResult Device.BeginGetScopes(GetScopesRequest request, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[] { request };
                IAsyncResult _result = base.BeginInvoke("GetScopes", _args, callback, asyncState);
                return _result;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            System.IAsyncResult Device.BeginGetSystemDateAndTime(GetSystemDateAndTimeRequest request, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[] { request };
                // This begins the GetSystemDateAndTime operation, following the same pattern as
                // the other Begin methods.
                IAsyncResult _result = base.BeginInvoke("GetSystemDateAndTime", _args, callback, asyncState);
                return _result;
            }

            [System.Diagnostics.DebuggerStepThrough()]
            GetCapabilitiesResponse Device.EndGetCapabilities(System.IAsyncResult result)
            {
                // Ending a call takes no input arguments, so the array is empty. The operation
                // name must still match the Begin call that produced result.
                object[] _args = new object[] { };
                GetCapabilitiesResponse _result = ((GetCapabilitiesResponse)(base.EndInvoke("GetCapabilities", _args, result)));
                return _result;
            }
        }
    }
}
