/*
 * Implements, on the nested channel, the end halves of asynchronous GetProfiles and GetStreamUri
 * and a blocking GetStreamUri built from a begin and end pair. Each one goes through ChannelBase
 * BeginInvoke or EndInvoke, keyed by the operation name string, and casts the returned object to
 * its response type.
 */
namespace Renmevik.Network.Onvif.WebService {
    using System.ServiceModel;

    
    public partial class MediaClient : System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>, Renmevik.Network.Onvif.WebService.Media {
        
        private partial class MediaClientChannel : System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.ChannelBase<Renmevik.Network.Onvif.WebService.Media>, Renmevik.Network.Onvif.WebService.Media {
            Renmevik.Network.Onvif.WebService.GetProfilesResponse Renmevik.Network.Onvif.WebService.Media.EndGetProfiles(System.IAsyncResult result) {
                // The end step takes no arguments because the request was passed when the call
                // began.
                object[] _args = new object[0];
                // The cast throws InvalidCastException if the reply object is not a
                // GetProfilesResponse.
                Renmevik.Network.Onvif.WebService.GetProfilesResponse _result = ((Renmevik.Network.Onvif.WebService.GetProfilesResponse)(base.EndInvoke("GetProfiles", _args, result)));
                return _result;
            }

            Renmevik.Network.Onvif.WebService.GetStreamUriResponse Renmevik.Network.Onvif.WebService.Media.EndGetStreamUri(System.IAsyncResult result) {
                object[] _args = new object[0];
                Renmevik.Network.Onvif.WebService.GetStreamUriResponse _result = ((Renmevik.Network.Onvif.WebService.GetStreamUriResponse)(base.EndInvoke("GetStreamUri", _args, result)));
                return _result;
            }

            Renmevik.Network.Onvif.WebService.GetStreamUriResponse Renmevik.Network.Onvif.WebService.Media.GetStreamUri(Renmevik.Network.Onvif.WebService.GetStreamUriRequest request) {
                object[] _args = new object[1];
                _args[0] = request;
                // The call starts with no callback or state, so the EndInvoke below blocks until
                // the reply arrives.
                System.IAsyncResult _result = base.BeginInvoke("GetStreamUri", _args, null, null);
                object _result1 = base.EndInvoke("GetStreamUri", _args, _result);
                return ((Renmevik.Network.Onvif.WebService.GetStreamUriResponse)(_result1));
            }
        }
    }
}
