namespace Renmevik.Network.Onvif.WebService {
    using System;
    
    
    public partial class MediaClient : System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>, Renmevik.Network.Onvif.WebService.Media {
        
        #region Channel Class
        /// <summary>
        /// The class is the actual channel in use. This is a private nested class within the larger
        /// service client implementation that explicitly implements the service interface in order
        /// to host the IClientChannel interface which provides the Open/Close/Abort methods on the proxy.
        /// </summary>
        private partial class MediaClientChannel : System.ServiceModel.ClientBase<Media>.ChannelBase<Media>, Media {
            
            /// <summary>
            /// Blocks the caller until the camera answers: starts the call with no callback or
            /// state, then waits on EndInvoke for the reply of that same call.
            /// </summary>
            [return: System.ServiceModel.MessageParameterAttribute(Name="Profiles")]
            public Renmevik.Network.Onvif.WebService.GetProfilesResponse GetProfiles(Renmevik.Network.Onvif.WebService.GetProfilesRequest request) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetProfiles", _args, null, null);
                // The same argument array must be handed back so the channel can fill any out or
                // ref values; a fault from the camera surfaces here as an exception.
                object _result1 = base.EndInvoke("GetProfiles", _args, _result);
                return ((Renmevik.Network.Onvif.WebService.GetProfilesResponse)(_result1));
            }
            
            /// <summary>
            /// Returns at once; the caller must later pass the returned result to the matching
            /// EndGetProfiles call to collect the profiles.
            /// </summary>
            System.IAsyncResult Renmevik.Network.Onvif.WebService.Media.BeginGetProfiles(Renmevik.Network.Onvif.WebService.GetProfilesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetProfiles", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The operation name string must match the contract's action name, or the channel
            /// cannot map the call.
            /// </summary>
            System.IAsyncResult Renmevik.Network.Onvif.WebService.Media.BeginGetStreamUri(Renmevik.Network.Onvif.WebService.GetStreamUriRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetStreamUri", _args, callback, asyncState);
                return _result;
            }
        }
        #endregion
    }
}
