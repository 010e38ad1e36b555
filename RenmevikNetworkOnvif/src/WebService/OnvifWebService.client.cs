/*
 * Wraps the Device service contract as a WCF client and gives each operation three ways to call
 * it: a blocking call, a Begin/End pair, and an XAsync method that reports through an XCompleted
 * event. All three forward to the same channel that ClientBase exposes through base.Channel, so
 * they share one connection and its state. The event-based path runs XAsync, then
 * ClientBase.InvokeAsync, then the private OnBeginX, BeginX and the channel, then OnEndX, and ends
 * in OnXCompleted, which wraps the outcome in typed event args. Each XAsync builds the three
 * delegates it passes to InvokeAsync on first use and caches them on the instance for later calls.
 */
namespace Renmevik.Network.Onvif.WebService {
    
    
    public partial class DeviceClient : System.ServiceModel.ClientBase<Device>, Device {
        /// <summary>
        /// Completion callback for GetCapabilitiesAsync, which ClientBase runs after the end step
        /// has finished. ClientBase posts it through the synchronization context captured when the
        /// call started, so in a UI application the handlers run on the thread that called
        /// GetCapabilitiesAsync. It turns the untyped outcome into
        /// GetCapabilitiesCompletedEventArgs for subscribers.
        /// </summary>
        private void OnGetCapabilitiesCompleted(object state) {
            // With no subscriber attached, the response and any error are dropped without notice,
            // because nothing else holds on to them.
            if ((this.GetCapabilitiesCompleted != null)) {
                // state is the InvokeAsyncCompletedEventArgs that ClientBase built: Results holds
                // the array returned by the end delegate, and Error holds any exception that step
                // threw.
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                // Results, Error, Cancelled and UserState are passed on unchanged, so the
                // userState given to GetCapabilitiesAsync comes back here and lets a handler tell
                // concurrent calls apart.
                this.GetCapabilitiesCompleted(this, new GetCapabilitiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// A null userState gives handlers no token to match against this call, so with several
        /// calls in flight they cannot tell which completion belongs to which.
        /// </summary>
        public void GetCapabilitiesAsync(GetCapabilitiesRequest request) {
            this.GetCapabilitiesAsync(request, null);
        }
        
        /// <summary>
        /// Starts GetCapabilities without blocking and returns at once; the result arrives only
        /// through the GetCapabilitiesCompleted event.
        /// </summary>
        public void GetCapabilitiesAsync(GetCapabilitiesRequest request, object userState) {
            // The three delegates are created on the first call and reused afterwards, so repeated
            // calls on one client allocate no new delegates.
            if ((this.onBeginGetCapabilitiesDelegate == null)) {
                this.onBeginGetCapabilitiesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetCapabilities);
            }
            if ((this.onEndGetCapabilitiesDelegate == null)) {
                this.onEndGetCapabilitiesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetCapabilities);
            }
            if ((this.onGetCapabilitiesCompletedDelegate == null)) {
                this.onGetCapabilitiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCapabilitiesCompleted);
            }
            // InvokeAsync hands this object array to OnBeginGetCapabilities, which reads the
            // request from index 0, so the order here and the indexing there must match. When the
            // channel completes, ClientBase calls the end delegate, catches any exception it
            // throws, and posts the completion delegate with the results and userState.
            base.InvokeAsync(this.onBeginGetCapabilitiesDelegate, new object[] {
                        request}, this.onEndGetCapabilitiesDelegate, this.onGetCapabilitiesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that waits on base.Channel for the device's reply. Faults and
        /// communication errors are thrown to the caller here, whereas the XAsync path delivers
        /// them in the event's Error.
        /// </summary>
        public GetHostnameResponse GetHostname(GetHostnameRequest request) {
            return base.Channel.GetHostname(request);
        }
        
        /// <summary>
        /// EditorBrowsable Advanced hides this Begin/End pair from default IntelliSense lists. It
        /// is the asynchronous-pattern form that GetHostnameAsync also uses, through
        /// OnBeginGetHostname.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetHostname(GetHostnameRequest request, System.AsyncCallback callback, object asyncState) {
            // callback and asyncState are forwarded untouched. The IAsyncResult returned here must
            // later be passed to EndGetHostname to get the response.
            return base.Channel.BeginGetHostname(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetHostnameResponse EndGetHostname(System.IAsyncResult result) {
            // Finishes the call started by BeginGetHostname. It blocks if the operation is still
            // running and rethrows any error the operation raised.
            return base.Channel.EndGetHostname(result);
        }
        
        /// <summary>
        /// Begin step called by InvokeAsync. It receives the argument array built in
        /// GetHostnameAsync and goes back through the public BeginGetHostname, so both asynchronous
        /// styles share one channel call.
        /// </summary>
        private System.IAsyncResult OnBeginGetHostname(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // GetHostnameAsync puts exactly one element in the array, the request, so index 0 is
            // the only slot read.
            GetHostnameRequest request = ((GetHostnameRequest)(inValues[0]));
            return this.BeginGetHostname(request, callback, asyncState);
        }
        
        /// <summary>
        /// End step called by InvokeAsync. It wraps the single response in a one-element array,
        /// which becomes e.Results in OnGetHostnameCompleted and is handed to
        /// GetHostnameCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetHostname(System.IAsyncResult result) {
            GetHostnameResponse retVal = this.EndGetHostname(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetHostnameCompleted on the context ClientBase posts to; if no handler is
        /// attached, the completion is ignored.
        /// </summary>
        private void OnGetHostnameCompleted(object state) {
            if ((this.GetHostnameCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetHostnameCompleted(this, new GetHostnameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same as the two-argument overload with a null userState.
        /// </summary>
        public void GetHostnameAsync(GetHostnameRequest request) {
            this.GetHostnameAsync(request, null);
        }
        
        /// <summary>
        /// Returns at once. The three cached delegates below link InvokeAsync to
        /// OnBeginGetHostname, OnEndGetHostname and OnGetHostnameCompleted in that order.
        /// </summary>
        public void GetHostnameAsync(GetHostnameRequest request, object userState) {
            if ((this.onBeginGetHostnameDelegate == null)) {
                this.onBeginGetHostnameDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetHostname);
            }
            if ((this.onEndGetHostnameDelegate == null)) {
                this.onEndGetHostnameDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetHostname);
            }
            if ((this.onGetHostnameCompletedDelegate == null)) {
                this.onGetHostnameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetHostnameCompleted);
            }
            // The request travels inside the object array; userState travels separately and
            // reappears as e.UserState in the completion handler.
            base.InvokeAsync(this.onBeginGetHostnameDelegate, new object[] {
                        request}, this.onEndGetHostnameDelegate, this.onGetHostnameCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends a hostname change and blocks the calling thread for the full network round trip
        /// until the device replies or the channel throws.
        /// </summary>
        public SetHostnameResponse SetHostname(SetHostnameRequest request) {
            return base.Channel.SetHostname(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetHostname(SetHostnameRequest request, System.AsyncCallback callback, object asyncState) {
            // Returns as soon as the request has been handed to the channel. Completion is
            // signalled through callback, which may run on a different thread from the caller.
            return base.Channel.BeginSetHostname(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetHostnameResponse EndSetHostname(System.IAsyncResult result) {
            // Ending a call with an IAsyncResult that BeginSetHostname did not return is not a
            // valid use of this pair.
            return base.Channel.EndSetHostname(result);
        }
        
        /// <summary>
        /// Unpacks the request that SetHostnameAsync stored at index 0. It starts the channel call
        /// with the callback and state that ClientBase supplies, not the caller's userState, which
        /// ClientBase keeps apart.
        /// </summary>
        private System.IAsyncResult OnBeginSetHostname(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetHostnameRequest request = ((SetHostnameRequest)(inValues[0]));
            return this.BeginSetHostname(request, callback, asyncState);
        }
        
        /// <summary>
        /// Any exception from EndSetHostname propagates out of this method to ClientBase, which
        /// records it rather than letting it escape to the caller.
        /// </summary>
        private object[] OnEndSetHostname(System.IAsyncResult result) {
            SetHostnameResponse retVal = this.EndSetHostname(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// By the time this runs, ClientBase has already caught any exception from EndSetHostname.
        /// A failed hostname change therefore reaches handlers as e.Error, not as a thrown
        /// exception.
        /// </summary>
        private void OnSetHostnameCompleted(object state) {
            if ((this.SetHostnameCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetHostnameCompleted(this, new SetHostnameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetHostnameAsync(SetHostnameRequest request) {
            this.SetHostnameAsync(request, null);
        }
        
        /// <summary>
        /// Each call starts an independent operation. If overlapping calls are given the same
        /// userState, handlers cannot tell their completions apart.
        /// </summary>
        public void SetHostnameAsync(SetHostnameRequest request, object userState) {
            if ((this.onBeginSetHostnameDelegate == null)) {
                this.onBeginSetHostnameDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetHostname);
            }
            if ((this.onEndSetHostnameDelegate == null)) {
                this.onEndSetHostnameDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetHostname);
            }
            if ((this.onSetHostnameCompletedDelegate == null)) {
                this.onSetHostnameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetHostnameCompleted);
            }
            // The argument array, the end delegate and the completion delegate must belong to the
            // same operation; swapping in another operation's delegate would make the casts in
            // OnBeginSetHostname or OnSetHostnameCompleted fail.
            base.InvokeAsync(this.onBeginSetHostnameDelegate, new object[] {
                        request}, this.onEndSetHostnameDelegate, this.onSetHostnameCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous form of the request to take the hostname from DHCP; like every synchronous
        /// method in this class, it is a direct pass-through to the channel with no extra checks.
        /// </summary>
        public SetHostnameFromDHCPResponse SetHostnameFromDHCP(SetHostnameFromDHCPRequest request) {
            return base.Channel.SetHostnameFromDHCP(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetHostnameFromDHCP(SetHostnameFromDHCPRequest request, System.AsyncCallback callback, object asyncState) {
            // Begin half of the pair. The channel does the work, and this method adds nothing but
            // the forwarding.
            return base.Channel.BeginSetHostnameFromDHCP(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetHostnameFromDHCPResponse EndSetHostnameFromDHCP(System.IAsyncResult result) {
            // Returns the typed SetHostnameFromDHCPResponse, or rethrows the fault the device
            // returned.
            return base.Channel.EndSetHostnameFromDHCP(result);
        }
        
        /// <summary>
        /// The request reaches this method as element 0 of the array that SetHostnameFromDHCPAsync
        /// built.
        /// </summary>
        private System.IAsyncResult OnBeginSetHostnameFromDHCP(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetHostnameFromDHCPRequest request = ((SetHostnameFromDHCPRequest)(inValues[0]));
            return this.BeginSetHostnameFromDHCP(request, callback, asyncState);
        }
        
        /// <summary>
        /// The one-element array returned here is the only value that completion handlers can read
        /// for this operation.
        /// </summary>
        private object[] OnEndSetHostnameFromDHCP(System.IAsyncResult result) {
            SetHostnameFromDHCPResponse retVal = this.EndSetHostnameFromDHCP(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Builds SetHostnameFromDHCPCompletedEventArgs from the four fields of ClientBase's args,
        /// without inspecting or changing them.
        /// </summary>
        private void OnSetHostnameFromDHCPCompleted(object state) {
            if ((this.SetHostnameFromDHCPCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetHostnameFromDHCPCompleted(this, new SetHostnameFromDHCPCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetHostnameFromDHCPAsync(SetHostnameFromDHCPRequest request) {
            // The one-argument overload delegates here so that delegate caching stays in one
            // place.
            this.SetHostnameFromDHCPAsync(request, null);
        }
        
        /// <summary>
        /// The null checks make the first call build the delegates and every later call reuse them
        /// from the instance fields.
        /// </summary>
        public void SetHostnameFromDHCPAsync(SetHostnameFromDHCPRequest request, object userState) {
            if ((this.onBeginSetHostnameFromDHCPDelegate == null)) {
                this.onBeginSetHostnameFromDHCPDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetHostnameFromDHCP);
            }
            if ((this.onEndSetHostnameFromDHCPDelegate == null)) {
                this.onEndSetHostnameFromDHCPDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetHostnameFromDHCP);
            }
            if ((this.onSetHostnameFromDHCPCompletedDelegate == null)) {
                this.onSetHostnameFromDHCPCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetHostnameFromDHCPCompleted);
            }
            // After this returns, the client instance must stay alive and open until the
            // completion is posted, because the channel is owned by this ClientBase.
            base.InvokeAsync(this.onBeginSetHostnameFromDHCPDelegate, new object[] {
                        request}, this.onEndSetHostnameFromDHCPDelegate, this.onSetHostnameFromDHCPCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Reads the device's DNS settings and blocks until the response arrives.
        /// </summary>
        public GetDNSResponse GetDNS(GetDNSRequest request) {
            return base.Channel.GetDNS(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDNS(GetDNSRequest request, System.AsyncCallback callback, object asyncState) {
            // The asyncState passed here comes back on the returned IAsyncResult.AsyncState, which
            // is how a Begin/End caller matches callbacks to calls.
            return base.Channel.BeginGetDNS(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetDNSResponse EndGetDNS(System.IAsyncResult result) {
            return base.Channel.EndGetDNS(result);
        }
        
        /// <summary>
        /// Index 0 holds the GetDNSRequest placed there by GetDNSAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetDNS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetDNSRequest request = ((GetDNSRequest)(inValues[0]));
            return this.BeginGetDNS(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wrapping the response in an array fits the EndOperationDelegate signature, which returns
        /// object[] for any operation.
        /// </summary>
        private object[] OnEndGetDNS(System.IAsyncResult result) {
            GetDNSResponse retVal = this.EndGetDNS(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Typed completion for GetDNS. Handlers read the response through GetDNSCompletedEventArgs
        /// and should check Error and Cancelled first.
        /// </summary>
        private void OnGetDNSCompleted(object state) {
            if ((this.GetDNSCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDNSCompleted(this, new GetDNSCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDNSAsync(GetDNSRequest request) {
            this.GetDNSAsync(request, null);
        }
        
        /// <summary>
        /// Uses the same three-delegate pattern as GetHostnameAsync, with the delegates cached in
        /// their own fields for this operation.
        /// </summary>
        public void GetDNSAsync(GetDNSRequest request, object userState) {
            if ((this.onBeginGetDNSDelegate == null)) {
                this.onBeginGetDNSDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetDNS);
            }
            if ((this.onEndGetDNSDelegate == null)) {
                this.onEndGetDNSDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetDNS);
            }
            if ((this.onGetDNSCompletedDelegate == null)) {
                this.onGetDNSCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDNSCompleted);
            }
            base.InvokeAsync(this.onBeginGetDNSDelegate, new object[] {
                        request}, this.onEndGetDNSDelegate, this.onGetDNSCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Writes new DNS settings and blocks; whether the change was applied is known only from
        /// the returned response or the exception.
        /// </summary>
        public SetDNSResponse SetDNS(SetDNSRequest request) {
            return base.Channel.SetDNS(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetDNS(SetDNSRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDNS(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetDNSResponse EndSetDNS(System.IAsyncResult result) {
            return base.Channel.EndSetDNS(result);
        }
        
        private System.IAsyncResult OnBeginSetDNS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetDNSRequest request = ((SetDNSRequest)(inValues[0]));
            return this.BeginSetDNS(request, callback, asyncState);
        }
        
        /// <summary>
        /// The single response object becomes e.Results in OnSetDNSCompleted.
        /// </summary>
        private object[] OnEndSetDNS(System.IAsyncResult result) {
            SetDNSResponse retVal = this.EndSetDNS(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// A subscriber attached after the call started still receives the result, because the
        /// event field is checked only when the completion runs.
        /// </summary>
        private void OnSetDNSCompleted(object state) {
            if ((this.SetDNSCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetDNSCompleted(this, new SetDNSCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetDNSAsync(SetDNSRequest request) {
            this.SetDNSAsync(request, null);
        }
        
        /// <summary>
        /// Starts SetDNS without blocking; the userState is stored by ClientBase and reappears in
        /// SetDNSCompletedEventArgs.
        /// </summary>
        public void SetDNSAsync(SetDNSRequest request, object userState) {
            if ((this.onBeginSetDNSDelegate == null)) {
                this.onBeginSetDNSDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetDNS);
            }
            if ((this.onEndSetDNSDelegate == null)) {
                this.onEndSetDNSDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetDNS);
            }
            if ((this.onSetDNSCompletedDelegate == null)) {
                this.onSetDNSCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDNSCompleted);
            }
            base.InvokeAsync(this.onBeginSetDNSDelegate, new object[] {
                        request}, this.onEndSetDNSDelegate, this.onSetDNSCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Reads the device's NTP settings through the channel and blocks until the reply arrives.
        /// </summary>
        public GetNTPResponse GetNTP(GetNTPRequest request) {
            return base.Channel.GetNTP(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetNTP(GetNTPRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNTP(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetNTPResponse EndGetNTP(System.IAsyncResult result) {
            return base.Channel.EndGetNTP(result);
        }
        
        /// <summary>
        /// Starts the channel call for GetNTPAsync by unpacking the request from the argument
        /// array.
        /// </summary>
        private System.IAsyncResult OnBeginGetNTP(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetNTPRequest request = ((GetNTPRequest)(inValues[0]));
            return this.BeginGetNTP(request, callback, asyncState);
        }
        
        private object[] OnEndGetNTP(System.IAsyncResult result) {
            GetNTPResponse retVal = this.EndGetNTP(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetNTPCompleted with the outcome of a GetNTPAsync call.
        /// </summary>
        private void OnGetNTPCompleted(object state) {
            if ((this.GetNTPCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetNTPCompleted(this, new GetNTPCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetNTPAsync(GetNTPRequest request) {
            this.GetNTPAsync(request, null);
        }
        
        /// <summary>
        /// Delegates are built lazily, so a client that never calls GetNTPAsync never creates them.
        /// </summary>
        public void GetNTPAsync(GetNTPRequest request, object userState) {
            if ((this.onBeginGetNTPDelegate == null)) {
                this.onBeginGetNTPDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetNTP);
            }
            if ((this.onEndGetNTPDelegate == null)) {
                this.onEndGetNTPDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetNTP);
            }
            if ((this.onGetNTPCompletedDelegate == null)) {
                this.onGetNTPCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNTPCompleted);
            }
            base.InvokeAsync(this.onBeginGetNTPDelegate, new object[] {
                        request}, this.onEndGetNTPDelegate, this.onGetNTPCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends NTP settings and blocks for the device's reply.
        /// </summary>
        public SetNTPResponse SetNTP(SetNTPRequest request) {
            return base.Channel.SetNTP(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetNTP(SetNTPRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetNTP(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetNTPResponse EndSetNTP(System.IAsyncResult result) {
            return base.Channel.EndSetNTP(result);
        }
        
        private System.IAsyncResult OnBeginSetNTP(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetNTPRequest request = ((SetNTPRequest)(inValues[0]));
            return this.BeginSetNTP(request, callback, asyncState);
        }
        
        /// <summary>
        /// Hands the SetNTP response to ClientBase as a one-element result array.
        /// </summary>
        private object[] OnEndSetNTP(System.IAsyncResult result) {
            SetNTPResponse retVal = this.EndSetNTP(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Reports the SetNTPAsync outcome, including errors, through SetNTPCompleted.
        /// </summary>
        private void OnSetNTPCompleted(object state) {
            if ((this.SetNTPCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetNTPCompleted(this, new SetNTPCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetNTPAsync(SetNTPRequest request) {
            this.SetNTPAsync(request, null);
        }
        
        /// <summary>
        /// Event-based entry point for SetNTP, built the same way as the other XAsync methods here.
        /// </summary>
        public void SetNTPAsync(SetNTPRequest request, object userState) {
            if ((this.onBeginSetNTPDelegate == null)) {
                this.onBeginSetNTPDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetNTP);
            }
            if ((this.onEndSetNTPDelegate == null)) {
                this.onEndSetNTPDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetNTP);
            }
            if ((this.onSetNTPCompletedDelegate == null)) {
                this.onSetNTPCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetNTPCompleted);
            }
            base.InvokeAsync(this.onBeginSetNTPDelegate, new object[] {
                        request}, this.onEndSetNTPDelegate, this.onSetNTPCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Reads the dynamic DNS configuration synchronously.
        /// </summary>
        public GetDynamicDNSResponse GetDynamicDNS(GetDynamicDNSRequest request) {
            return base.Channel.GetDynamicDNS(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDynamicDNS(GetDynamicDNSRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDynamicDNS(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetDynamicDNSResponse EndGetDynamicDNS(System.IAsyncResult result) {
            return base.Channel.EndGetDynamicDNS(result);
        }
        
        private System.IAsyncResult OnBeginGetDynamicDNS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetDynamicDNSRequest request = ((GetDynamicDNSRequest)(inValues[0]));
            return this.BeginGetDynamicDNS(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the GetDynamicDNS response for ClientBase's result array.
        /// </summary>
        private object[] OnEndGetDynamicDNS(System.IAsyncResult result) {
            GetDynamicDNSResponse retVal = this.EndGetDynamicDNS(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts ClientBase's completion args into GetDynamicDNSCompletedEventArgs.
        /// </summary>
        private void OnGetDynamicDNSCompleted(object state) {
            if ((this.GetDynamicDNSCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDynamicDNSCompleted(this, new GetDynamicDNSCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDynamicDNSAsync(GetDynamicDNSRequest request) {
            this.GetDynamicDNSAsync(request, null);
        }
        
        /// <summary>
        /// Non-blocking GetDynamicDNS; the result arrives only through GetDynamicDNSCompleted.
        /// </summary>
        public void GetDynamicDNSAsync(GetDynamicDNSRequest request, object userState) {
            if ((this.onBeginGetDynamicDNSDelegate == null)) {
                this.onBeginGetDynamicDNSDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetDynamicDNS);
            }
            if ((this.onEndGetDynamicDNSDelegate == null)) {
                this.onEndGetDynamicDNSDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetDynamicDNS);
            }
            if ((this.onGetDynamicDNSCompletedDelegate == null)) {
                this.onGetDynamicDNSCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDynamicDNSCompleted);
            }
            base.InvokeAsync(this.onBeginGetDynamicDNSDelegate, new object[] {
                        request}, this.onEndGetDynamicDNSDelegate, this.onGetDynamicDNSCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends a dynamic DNS change and blocks for the device's reply.
        /// </summary>
        public SetDynamicDNSResponse SetDynamicDNS(SetDynamicDNSRequest request) {
            return base.Channel.SetDynamicDNS(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetDynamicDNS(SetDynamicDNSRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDynamicDNS(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetDynamicDNSResponse EndSetDynamicDNS(System.IAsyncResult result) {
            return base.Channel.EndSetDynamicDNS(result);
        }
        
        /// <summary>
        /// Reads the SetDynamicDNSRequest from index 0 and starts the channel call.
        /// </summary>
        private System.IAsyncResult OnBeginSetDynamicDNS(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetDynamicDNSRequest request = ((SetDynamicDNSRequest)(inValues[0]));
            return this.BeginSetDynamicDNS(request, callback, asyncState);
        }
        
        private object[] OnEndSetDynamicDNS(System.IAsyncResult result) {
            SetDynamicDNSResponse retVal = this.EndSetDynamicDNS(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Reports the SetDynamicDNSAsync outcome to subscribers, if any are attached.
        /// </summary>
        private void OnSetDynamicDNSCompleted(object state) {
            if ((this.SetDynamicDNSCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetDynamicDNSCompleted(this, new SetDynamicDNSCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetDynamicDNSAsync(SetDynamicDNSRequest request) {
            this.SetDynamicDNSAsync(request, null);
        }
        
        /// <summary>
        /// Event-based SetDynamicDNS, using lazily cached delegates like the other XAsync methods.
        /// </summary>
        public void SetDynamicDNSAsync(SetDynamicDNSRequest request, object userState) {
            if ((this.onBeginSetDynamicDNSDelegate == null)) {
                this.onBeginSetDynamicDNSDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetDynamicDNS);
            }
            if ((this.onEndSetDynamicDNSDelegate == null)) {
                this.onEndSetDynamicDNSDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetDynamicDNS);
            }
            if ((this.onSetDynamicDNSCompletedDelegate == null)) {
                this.onSetDynamicDNSCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDynamicDNSCompleted);
            }
            base.InvokeAsync(this.onBeginSetDynamicDNSDelegate, new object[] {
                        request}, this.onEndSetDynamicDNSDelegate, this.onSetDynamicDNSCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Reads the device's network interface list and blocks until the reply arrives.
        /// </summary>
        public GetNetworkInterfacesResponse GetNetworkInterfaces(GetNetworkInterfacesRequest request) {
            return base.Channel.GetNetworkInterfaces(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetNetworkInterfaces(GetNetworkInterfacesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNetworkInterfaces(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetNetworkInterfacesResponse EndGetNetworkInterfaces(System.IAsyncResult result) {
            return base.Channel.EndGetNetworkInterfaces(result);
        }
        
        private System.IAsyncResult OnBeginGetNetworkInterfaces(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetNetworkInterfacesRequest request = ((GetNetworkInterfacesRequest)(inValues[0]));
            return this.BeginGetNetworkInterfaces(request, callback, asyncState);
        }
        
        /// <summary>
        /// Hands the GetNetworkInterfaces response to ClientBase as a one-element array.
        /// </summary>
        private object[] OnEndGetNetworkInterfaces(System.IAsyncResult result) {
            GetNetworkInterfacesResponse retVal = this.EndGetNetworkInterfaces(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetNetworkInterfacesCompleted(object state) {
            if ((this.GetNetworkInterfacesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetNetworkInterfacesCompleted(this, new GetNetworkInterfacesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetNetworkInterfacesAsync(GetNetworkInterfacesRequest request) {
            this.GetNetworkInterfacesAsync(request, null);
        }
        
        /// <summary>
        /// Non-blocking GetNetworkInterfaces; subscribe to GetNetworkInterfacesCompleted before
        /// calling, or the result is lost.
        /// </summary>
        public void GetNetworkInterfacesAsync(GetNetworkInterfacesRequest request, object userState) {
            if ((this.onBeginGetNetworkInterfacesDelegate == null)) {
                this.onBeginGetNetworkInterfacesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetNetworkInterfaces);
            }
            if ((this.onEndGetNetworkInterfacesDelegate == null)) {
                this.onEndGetNetworkInterfacesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetNetworkInterfaces);
            }
            if ((this.onGetNetworkInterfacesCompletedDelegate == null)) {
                this.onGetNetworkInterfacesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNetworkInterfacesCompleted);
            }
            base.InvokeAsync(this.onBeginGetNetworkInterfacesDelegate, new object[] {
                        request}, this.onEndGetNetworkInterfacesDelegate, this.onGetNetworkInterfacesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Applies network interface settings and blocks until the device replies.
        /// </summary>
        public SetNetworkInterfacesResponse SetNetworkInterfaces(SetNetworkInterfacesRequest request) {
            return base.Channel.SetNetworkInterfaces(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetNetworkInterfaces(SetNetworkInterfacesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetNetworkInterfaces(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetNetworkInterfacesResponse EndSetNetworkInterfaces(System.IAsyncResult result) {
            return base.Channel.EndSetNetworkInterfaces(result);
        }
        
        /// <summary>
        /// Unpacks the SetNetworkInterfacesRequest from the array that SetNetworkInterfacesAsync
        /// built.
        /// </summary>
        private System.IAsyncResult OnBeginSetNetworkInterfaces(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetNetworkInterfacesRequest request = ((SetNetworkInterfacesRequest)(inValues[0]));
            return this.BeginSetNetworkInterfaces(request, callback, asyncState);
        }
        
        private object[] OnEndSetNetworkInterfaces(System.IAsyncResult result) {
            SetNetworkInterfacesResponse retVal = this.EndSetNetworkInterfaces(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Final step of the SetNetworkInterfaces event-based path: it raises
        /// SetNetworkInterfacesCompleted with the outcome, or does nothing when no handler is
        /// attached.
        /// </summary>
        private void OnSetNetworkInterfacesCompleted(object state) {
            if ((this.SetNetworkInterfacesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetNetworkInterfacesCompleted(this, new SetNetworkInterfacesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
    }
}
