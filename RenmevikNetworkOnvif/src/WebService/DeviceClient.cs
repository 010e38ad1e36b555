/*
 * Gives callers three ways to reach each device web service operation on the Device channel: a
 * blocking call, a Begin/End pair over IAsyncResult, and an event-based XxxAsync method that later
 * raises an XxxCompleted event. The blocking and Begin/End members forward straight to
 * base.Channel. The XxxAsync methods instead hand ClientBase.InvokeAsync three delegates: an
 * OnBeginXxx adapter that takes the request out of an object array, an OnEndXxx adapter that packs
 * the response back into one, and an OnXxxCompleted callback that turns the library's untyped
 * completion args into typed event args. The delegate fields and events are instance members
 * shared by all calls on one client; each delegate is created on first use and reused after that.
 * The directive on this line turns off the missing XML documentation warning (CS1591) for the
 * public members below, and it is turned back on after the namespace.
 */
#pragma warning disable 1591

namespace Renmevik.Network.Onvif.WebService {
    
    public partial class DeviceClient : System.ServiceModel.ClientBase<Device>, Device {
        /// <summary>
        /// Completion callback that InvokeAsync posts for SetRemoteDiscoveryMode. Its state carries
        /// the outcome of the whole begin/end round trip, including any exception raised by the end
        /// step.
        /// </summary>
        private void OnSetRemoteDiscoveryModeCompleted(object state) {
            // With no subscriber, the outcome is dropped, including any error, and nothing reports
            // it.
            if ((this.SetRemoteDiscoveryModeCompleted != null)) {
                // The cast holds because InvokeAsync passes its own InvokeAsyncCompletedEventArgs
                // as the callback state.
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                // Error, Cancelled and UserState are copied across unchanged. UserState is the
                // object the caller gave to SetRemoteDiscoveryModeAsync, so a handler can match a
                // completion to the request that started it.
                this.SetRemoteDiscoveryModeCompleted(this, new SetRemoteDiscoveryModeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload with no user state. Completions from several such calls all carry null in
        /// UserState, so they cannot be told apart by it.
        /// </summary>
        public void SetRemoteDiscoveryModeAsync(SetRemoteDiscoveryModeRequest request) {
            this.SetRemoteDiscoveryModeAsync(request, null);
        }

        /// <summary>
        /// Returns as soon as the operation is queued. The result or failure arrives later only
        /// through the SetRemoteDiscoveryModeCompleted event, never as an exception from this call.
        /// </summary>
        public void SetRemoteDiscoveryModeAsync(SetRemoteDiscoveryModeRequest request, object userState) {
            // The delegate is built on the first call and kept in an instance field. Later calls
            // on this client reuse the same object instead of allocating a new one each time.
            if ((this.onBeginSetRemoteDiscoveryModeDelegate == null)) {
                this.onBeginSetRemoteDiscoveryModeDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetRemoteDiscoveryMode);
            }
            if ((this.onEndSetRemoteDiscoveryModeDelegate == null)) {
                this.onEndSetRemoteDiscoveryModeDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetRemoteDiscoveryMode);
            }
            if ((this.onSetRemoteDiscoveryModeCompletedDelegate == null)) {
                this.onSetRemoteDiscoveryModeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetRemoteDiscoveryModeCompleted);
            }
            // InvokeAsync captures the caller's synchronization context. It calls the begin
            // delegate with this array and the end delegate once the channel finishes, then posts
            // the completed callback to that context, for example the UI thread when the call
            // started on one.
            base.InvokeAsync(this.onBeginSetRemoteDiscoveryModeDelegate, new object[] {
                        request}, this.onEndSetRemoteDiscoveryModeDelegate, this.onSetRemoteDiscoveryModeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that holds the calling thread for the full network round trip. Faults and
        /// communication failures reach the caller here as exceptions.
        /// </summary>
        public GetDPAddressesResponse GetDPAddresses(GetDPAddressesRequest request) {
            return base.Channel.GetDPAddresses(request);
        }
        
        /// <summary>
        /// The EditorBrowsable attribute keeps this member out of default IntelliSense listings.
        /// The returned IAsyncResult must later be given to EndGetDPAddresses, and that is where
        /// the response or the error is obtained.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDPAddresses(GetDPAddressesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDPAddresses(request, callback, asyncState);
        }
        
        /// <summary>
        /// If the exchange has not finished, this call blocks until it does. A failure during the
        /// exchange is rethrown here, not in the Begin call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetDPAddressesResponse EndGetDPAddresses(System.IAsyncResult result) {
            return base.Channel.EndGetDPAddresses(result);
        }
        
        /// <summary>
        /// Adapter with the BeginOperationDelegate shape. It reads the request from slot 0 of the
        /// array built in GetDPAddressesAsync; a value of another type in that slot would fail the
        /// cast with an InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginGetDPAddresses(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetDPAddressesRequest p0 = ((GetDPAddressesRequest)(inValues[0]));
            return this.BeginGetDPAddresses(p0, callback, asyncState);
        }
        
        /// <summary>
        /// Adapter with the EndOperationDelegate shape. It wraps the single response in a
        /// one-element array, and that array becomes Results in the completion state.
        /// </summary>
        private object[] OnEndGetDPAddresses(System.IAsyncResult result) {
            GetDPAddressesResponse retVal = this.EndGetDPAddresses(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Called by InvokeAsync on the captured context. It turns the untyped completion state
        /// into typed GetDPAddressesCompletedEventArgs for subscribers.
        /// </summary>
        private void OnGetDPAddressesCompleted(object state) {
            // Without handlers the response is discarded; the request still went to the device.
            if ((this.GetDPAddressesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                // Example: GetDPAddressesAsync(req, 7) makes OnBeginGetDPAddresses receive {req}
                // and OnEndGetDPAddresses return {response}. The handler then sees Results holding
                // that response and UserState 7.
                this.GetDPAddressesCompleted(this, new GetDPAddressesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as the user state, so a handler gets no token for telling overlapping calls
        /// apart.
        /// </summary>
        public void GetDPAddressesAsync(GetDPAddressesRequest request) {
            this.GetDPAddressesAsync(request, null);
        }
        
        /// <summary>
        /// Event-based entry point. Each call starts an independent exchange; overlapping calls are
        /// not queued or merged here.
        /// </summary>
        public void GetDPAddressesAsync(GetDPAddressesRequest request, object userState) {
            // Lazily caches the begin adapter in an instance field.
            if ((this.onBeginGetDPAddressesDelegate == null)) {
                this.onBeginGetDPAddressesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetDPAddresses);
            }
            // Lazily caches the end adapter.
            if ((this.onEndGetDPAddressesDelegate == null)) {
                this.onEndGetDPAddressesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetDPAddresses);
            }
            // Lazily caches the completion callback. It is wrapped as a SendOrPostCallback because
            // InvokeAsync posts it through the synchronization context.
            if ((this.onGetDPAddressesCompletedDelegate == null)) {
                this.onGetDPAddressesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDPAddressesCompleted);
            }
            // The request sits at index 0 because OnBeginGetDPAddresses reads it from there. The
            // two must change together.
            base.InvokeAsync(this.onBeginGetDPAddressesDelegate, new object[] {
                        request}, this.onEndGetDPAddressesDelegate, this.onGetDPAddressesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the addresses in the request and blocks until the device replies, returning the
        /// reply message.
        /// </summary>
        public SetDPAddressesResponse SetDPAddresses(SetDPAddressesRequest request) {
            return base.Channel.SetDPAddresses(request);
        }
        
        /// <summary>
        /// Starts the set call without blocking. The callback, if given, runs when the channel
        /// finishes, and asyncState is handed back through the IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetDPAddresses(SetDPAddressesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDPAddresses(request, callback, asyncState);
        }
        
        /// <summary>
        /// Pairs with BeginSetDPAddresses and must receive the IAsyncResult that call returned.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetDPAddressesResponse EndSetDPAddresses(System.IAsyncResult result) {
            return base.Channel.EndSetDPAddresses(result);
        }
        
        /// <summary>
        /// Unpacks the typed request from the array that SetDPAddressesAsync built.
        /// </summary>
        private System.IAsyncResult OnBeginSetDPAddresses(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetDPAddressesRequest p0 = ((SetDPAddressesRequest)(inValues[0]));
            return this.BeginSetDPAddresses(p0, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the reply into a one-element array so the completion state can carry it as
        /// Results.
        /// </summary>
        private object[] OnEndSetDPAddresses(System.IAsyncResult result) {
            SetDPAddressesResponse retVal = this.EndSetDPAddresses(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SetDPAddressesCompleted with the reply, or with the error if the end step threw.
        /// </summary>
        private void OnSetDPAddressesCompleted(object state) {
            if ((this.SetDPAddressesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetDPAddressesCompleted(this, new SetDPAddressesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shortcut that forwards with a null user state.
        /// </summary>
        public void SetDPAddressesAsync(SetDPAddressesRequest request) {
            this.SetDPAddressesAsync(request, null);
        }
        
        /// <summary>
        /// Queues a SetDPAddresses exchange through InvokeAsync and returns at once.
        /// </summary>
        public void SetDPAddressesAsync(SetDPAddressesRequest request, object userState) {
            // The three checks fill each cached delegate field only once per client instance.
            if ((this.onBeginSetDPAddressesDelegate == null)) {
                this.onBeginSetDPAddressesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetDPAddresses);
            }
            if ((this.onEndSetDPAddressesDelegate == null)) {
                this.onEndSetDPAddressesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetDPAddresses);
            }
            if ((this.onSetDPAddressesCompletedDelegate == null)) {
                this.onSetDPAddressesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDPAddressesCompleted);
            }
            // One-element argument array, matched by index with the read in OnBeginSetDPAddresses.
            base.InvokeAsync(this.onBeginSetDPAddressesDelegate, new object[] {
                        request}, this.onEndSetDPAddressesDelegate, this.onSetDPAddressesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous request for the endpoint reference, forwarded to the channel unchanged.
        /// </summary>
        public GetEndpointReferenceResponse GetEndpointReference(GetEndpointReferenceRequest request) {
            return base.Channel.GetEndpointReference(request);
        }
        
        /// <summary>
        /// Asynchronous start. The pending operation belongs to the channel until
        /// EndGetEndpointReference collects it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetEndpointReference(GetEndpointReferenceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEndpointReference(request, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the typed reply once the exchange finishes, or rethrows its failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetEndpointReferenceResponse EndGetEndpointReference(System.IAsyncResult result) {
            return base.Channel.EndGetEndpointReference(result);
        }
        
        /// <summary>
        /// Bridges the untyped argument array used by InvokeAsync to the typed Begin method.
        /// </summary>
        private System.IAsyncResult OnBeginGetEndpointReference(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetEndpointReferenceRequest p0 = ((GetEndpointReferenceRequest)(inValues[0]));
            return this.BeginGetEndpointReference(p0, callback, asyncState);
        }
        
        /// <summary>
        /// Bridges the typed End result back to the untyped array form.
        /// </summary>
        private object[] OnEndGetEndpointReference(System.IAsyncResult result) {
            GetEndpointReferenceResponse retVal = this.EndGetEndpointReference(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Delivers the outcome of GetEndpointReferenceAsync to subscribers on the captured
        /// context.
        /// </summary>
        private void OnGetEndpointReferenceCompleted(object state) {
            // Checked each time, so handlers added after the call started still receive the
            // result.
            if ((this.GetEndpointReferenceCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetEndpointReferenceCompleted(this, new GetEndpointReferenceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with no user state.
        /// </summary>
        public void GetEndpointReferenceAsync(GetEndpointReferenceRequest request) {
            this.GetEndpointReferenceAsync(request, null);
        }
        
        /// <summary>
        /// Builds missing delegates, then hands the request to InvokeAsync.
        /// </summary>
        public void GetEndpointReferenceAsync(GetEndpointReferenceRequest request, object userState) {
            if ((this.onBeginGetEndpointReferenceDelegate == null)) {
                this.onBeginGetEndpointReferenceDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetEndpointReference);
            }
            if ((this.onEndGetEndpointReferenceDelegate == null)) {
                this.onEndGetEndpointReferenceDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetEndpointReference);
            }
            if ((this.onGetEndpointReferenceCompletedDelegate == null)) {
                this.onGetEndpointReferenceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetEndpointReferenceCompleted);
            }
            // After this returns, the request object travels with the pending operation and
            // reaches OnBeginGetEndpointReference as element 0.
            base.InvokeAsync(this.onBeginGetEndpointReferenceDelegate, new object[] {
                        request}, this.onEndGetEndpointReferenceDelegate, this.onGetEndpointReferenceCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking fetch of the remote user settings from the device.
        /// </summary>
        public GetRemoteUserResponse GetRemoteUser(GetRemoteUserRequest request) {
            return base.Channel.GetRemoteUser(request);
        }
        
        /// <summary>
        /// Non-blocking counterpart of GetRemoteUser. The callback runs when the exchange ends, on
        /// a thread the channel chooses.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetRemoteUser(GetRemoteUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRemoteUser(request, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the exchange started by BeginGetRemoteUser and returns its reply.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetRemoteUserResponse EndGetRemoteUser(System.IAsyncResult result) {
            return base.Channel.EndGetRemoteUser(result);
        }
        
        /// <summary>
        /// Takes element 0 as a GetRemoteUserRequest and starts the channel call with the supplied
        /// callback and state.
        /// </summary>
        private System.IAsyncResult OnBeginGetRemoteUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetRemoteUserRequest p0 = ((GetRemoteUserRequest)(inValues[0]));
            return this.BeginGetRemoteUser(p0, callback, asyncState);
        }
        
        /// <summary>
        /// Collects the reply and returns it as the only element of the results array.
        /// </summary>
        private object[] OnEndGetRemoteUser(System.IAsyncResult result) {
            GetRemoteUserResponse retVal = this.EndGetRemoteUser(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts the completion state into GetRemoteUserCompletedEventArgs and raises the event.
        /// </summary>
        private void OnGetRemoteUserCompleted(object state) {
            if ((this.GetRemoteUserCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetRemoteUserCompleted(this, new GetRemoteUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null user-state overload.
        /// </summary>
        public void GetRemoteUserAsync(GetRemoteUserRequest request) {
            this.GetRemoteUserAsync(request, null);
        }
        
        /// <summary>
        /// Starts the remote-user read through the event-based pattern; the result comes back only
        /// through GetRemoteUserCompleted.
        /// </summary>
        public void GetRemoteUserAsync(GetRemoteUserRequest request, object userState) {
            if ((this.onBeginGetRemoteUserDelegate == null)) {
                this.onBeginGetRemoteUserDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetRemoteUser);
            }
            if ((this.onEndGetRemoteUserDelegate == null)) {
                this.onEndGetRemoteUserDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetRemoteUser);
            }
            if ((this.onGetRemoteUserCompletedDelegate == null)) {
                this.onGetRemoteUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRemoteUserCompleted);
            }
            // The begin, end and completed delegates are handed over in the order InvokeAsync
            // calls them: start, finish, then report.
            base.InvokeAsync(this.onBeginGetRemoteUserDelegate, new object[] {
                        request}, this.onEndGetRemoteUserDelegate, this.onGetRemoteUserCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking write of the remote user settings. It returns only after the device has
        /// answered.
        /// </summary>
        public SetRemoteUserResponse SetRemoteUser(SetRemoteUserRequest request) {
            return base.Channel.SetRemoteUser(request);
        }
        
        /// <summary>
        /// Starts the write without waiting; the IAsyncResult tracks the pending exchange.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetRemoteUser(SetRemoteUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetRemoteUser(request, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the device's reply to the write, or throws the fault it produced.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetRemoteUserResponse EndSetRemoteUser(System.IAsyncResult result) {
            return base.Channel.EndSetRemoteUser(result);
        }
        
        /// <summary>
        /// Typed unwrap of the request for the InvokeAsync begin step.
        /// </summary>
        private System.IAsyncResult OnBeginSetRemoteUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetRemoteUserRequest p0 = ((SetRemoteUserRequest)(inValues[0]));
            return this.BeginSetRemoteUser(p0, callback, asyncState);
        }
        
        /// <summary>
        /// Typed finish and rewrap for the InvokeAsync end step.
        /// </summary>
        private object[] OnEndSetRemoteUser(System.IAsyncResult result) {
            SetRemoteUserResponse retVal = this.EndSetRemoteUser(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Reports the write outcome through SetRemoteUserCompleted. Error is set there instead of
        /// an exception being thrown to the caller.
        /// </summary>
        private void OnSetRemoteUserCompleted(object state) {
            if ((this.SetRemoteUserCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetRemoteUserCompleted(this, new SetRemoteUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void SetRemoteUserAsync(SetRemoteUserRequest request) {
            this.SetRemoteUserAsync(request, null);
        }
        
        /// <summary>
        /// Event-based write; several calls on one client may be in flight together.
        /// </summary>
        public void SetRemoteUserAsync(SetRemoteUserRequest request, object userState) {
            if ((this.onBeginSetRemoteUserDelegate == null)) {
                this.onBeginSetRemoteUserDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetRemoteUser);
            }
            if ((this.onEndSetRemoteUserDelegate == null)) {
                this.onEndSetRemoteUserDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetRemoteUser);
            }
            if ((this.onSetRemoteUserCompletedDelegate == null)) {
                this.onSetRemoteUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetRemoteUserCompleted);
            }
            // Element 0 of this array is the request that OnBeginSetRemoteUser casts back.
            base.InvokeAsync(this.onBeginSetRemoteUserDelegate, new object[] {
                        request}, this.onEndSetRemoteUserDelegate, this.onSetRemoteUserCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request for the user list on the device.
        /// </summary>
        public GetUsersResponse GetUsers(GetUsersRequest request) {
            return base.Channel.GetUsers(request);
        }
        
        /// <summary>
        /// Asynchronous start of the user-list request.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetUsers(GetUsersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUsers(request, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the user-list request and returns its reply.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetUsersResponse EndGetUsers(System.IAsyncResult result) {
            return base.Channel.EndGetUsers(result);
        }
        
        /// <summary>
        /// Casts element 0 back to GetUsersRequest before starting the call.
        /// </summary>
        private System.IAsyncResult OnBeginGetUsers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetUsersRequest p0 = ((GetUsersRequest)(inValues[0]));
            return this.BeginGetUsers(p0, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the user-list reply for the completion state.
        /// </summary>
        private object[] OnEndGetUsers(System.IAsyncResult result) {
            GetUsersResponse retVal = this.EndGetUsers(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetUsersCompleted on the captured context with typed args.
        /// </summary>
        private void OnGetUsersCompleted(object state) {
            if ((this.GetUsersCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUsersCompleted(this, new GetUsersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void GetUsersAsync(GetUsersRequest request) {
            this.GetUsersAsync(request, null);
        }
        
        /// <summary>
        /// Queues the user-list request and returns without waiting.
        /// </summary>
        public void GetUsersAsync(GetUsersRequest request, object userState) {
            if ((this.onBeginGetUsersDelegate == null)) {
                this.onBeginGetUsersDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetUsers);
            }
            if ((this.onEndGetUsersDelegate == null)) {
                this.onEndGetUsersDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetUsers);
            }
            if ((this.onGetUsersCompletedDelegate == null)) {
                this.onGetUsersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUsersCompleted);
            }
            // Passes the request as a one-element array in the order OnBeginGetUsers expects.
            base.InvokeAsync(this.onBeginGetUsersDelegate, new object[] {
                        request}, this.onEndGetUsersDelegate, this.onGetUsersCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call that sends the users in the request to the device for creation.
        /// </summary>
        public CreateUsersResponse CreateUsers(CreateUsersRequest request) {
            return base.Channel.CreateUsers(request);
        }
        
        /// <summary>
        /// Starts the create call; the callback, if supplied, fires when it ends.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateUsers(CreateUsersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateUsers(request, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the create call and surfaces any fault the device returned.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public CreateUsersResponse EndCreateUsers(System.IAsyncResult result) {
            return base.Channel.EndCreateUsers(result);
        }
        
        /// <summary>
        /// Extracts the CreateUsersRequest placed at index 0 by CreateUsersAsync.
        /// </summary>
        private System.IAsyncResult OnBeginCreateUsers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            CreateUsersRequest p0 = ((CreateUsersRequest)(inValues[0]));
            return this.BeginCreateUsers(p0, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the create reply as the single result element.
        /// </summary>
        private object[] OnEndCreateUsers(System.IAsyncResult result) {
            CreateUsersResponse retVal = this.EndCreateUsers(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Hands the create outcome to subscribers. A failed create arrives with Error set, not as
        /// a thrown exception.
        /// </summary>
        private void OnCreateUsersCompleted(object state) {
            if ((this.CreateUsersCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateUsersCompleted(this, new CreateUsersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with no user state.
        /// </summary>
        public void CreateUsersAsync(CreateUsersRequest request) {
            this.CreateUsersAsync(request, null);
        }
        
        /// <summary>
        /// Event-based create; the three delegates are cached on the first call.
        /// </summary>
        public void CreateUsersAsync(CreateUsersRequest request, object userState) {
            if ((this.onBeginCreateUsersDelegate == null)) {
                this.onBeginCreateUsersDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginCreateUsers);
            }
            if ((this.onEndCreateUsersDelegate == null)) {
                this.onEndCreateUsersDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndCreateUsers);
            }
            if ((this.onCreateUsersCompletedDelegate == null)) {
                this.onCreateUsersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateUsersCompleted);
            }
            // InvokeAsync runs begin, end, then the posted callback, in that order.
            base.InvokeAsync(this.onBeginCreateUsersDelegate, new object[] {
                        request}, this.onEndCreateUsersDelegate, this.onCreateUsersCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking delete of the users named in the request.
        /// </summary>
        public DeleteUsersResponse DeleteUsers(DeleteUsersRequest request) {
            return base.Channel.DeleteUsers(request);
        }
        
        /// <summary>
        /// Non-blocking start of the delete.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteUsers(DeleteUsersRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteUsers(request, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the delete and returns the reply, or rethrows its failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DeleteUsersResponse EndDeleteUsers(System.IAsyncResult result) {
            return base.Channel.EndDeleteUsers(result);
        }
        
        /// <summary>
        /// Gets the typed delete request back out of the argument array.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteUsers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DeleteUsersRequest p0 = ((DeleteUsersRequest)(inValues[0]));
            return this.BeginDeleteUsers(p0, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the delete reply into the results array.
        /// </summary>
        private object[] OnEndDeleteUsers(System.IAsyncResult result) {
            DeleteUsersResponse retVal = this.EndDeleteUsers(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises DeleteUsersCompleted with the outcome from the completion state.
        /// </summary>
        private void OnDeleteUsersCompleted(object state) {
            if ((this.DeleteUsersCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteUsersCompleted(this, new DeleteUsersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void DeleteUsersAsync(DeleteUsersRequest request) {
            this.DeleteUsersAsync(request, null);
        }
        
        /// <summary>
        /// Starts the delete through the event-based pattern.
        /// </summary>
        public void DeleteUsersAsync(DeleteUsersRequest request, object userState) {
            if ((this.onBeginDeleteUsersDelegate == null)) {
                this.onBeginDeleteUsersDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginDeleteUsers);
            }
            if ((this.onEndDeleteUsersDelegate == null)) {
                this.onEndDeleteUsersDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndDeleteUsers);
            }
            if ((this.onDeleteUsersCompletedDelegate == null)) {
                this.onDeleteUsersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteUsersCompleted);
            }
            // Single-element argument array matched to the index read in OnBeginDeleteUsers.
            base.InvokeAsync(this.onBeginDeleteUsersDelegate, new object[] {
                        request}, this.onEndDeleteUsersDelegate, this.onDeleteUsersCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking update of existing users as described by the request.
        /// </summary>
        public SetUserResponse SetUser(SetUserRequest request) {
            return base.Channel.SetUser(request);
        }
        
        /// <summary>
        /// Starts the update without waiting for the reply.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetUser(SetUserRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetUser(request, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the update; any fault raised during the exchange surfaces here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetUserResponse EndSetUser(System.IAsyncResult result) {
            return base.Channel.EndSetUser(result);
        }
        
        /// <summary>
        /// Recovers the SetUserRequest from slot 0.
        /// </summary>
        private System.IAsyncResult OnBeginSetUser(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetUserRequest p0 = ((SetUserRequest)(inValues[0]));
            return this.BeginSetUser(p0, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the update reply for InvokeAsync.
        /// </summary>
        private object[] OnEndSetUser(System.IAsyncResult result) {
            SetUserResponse retVal = this.EndSetUser(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SetUserCompleted on the captured context.
        /// </summary>
        private void OnSetUserCompleted(object state) {
            if ((this.SetUserCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetUserCompleted(this, new SetUserCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void SetUserAsync(SetUserRequest request) {
            this.SetUserAsync(request, null);
        }
        
        /// <summary>
        /// Event-based update, reusing the cached delegates after the first call.
        /// </summary>
        public void SetUserAsync(SetUserRequest request, object userState) {
            if ((this.onBeginSetUserDelegate == null)) {
                this.onBeginSetUserDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetUser);
            }
            if ((this.onEndSetUserDelegate == null)) {
                this.onEndSetUserDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetUser);
            }
            if ((this.onSetUserCompletedDelegate == null)) {
                this.onSetUserCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetUserCompleted);
            }
            // The request at index 0 must stay in step with the cast in OnBeginSetUser.
            base.InvokeAsync(this.onBeginSetUserDelegate, new object[] {
                        request}, this.onEndSetUserDelegate, this.onSetUserCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request for the WSDL location reported by the device.
        /// </summary>
        public GetWsdlUrlResponse GetWsdlUrl(GetWsdlUrlRequest request) {
            return base.Channel.GetWsdlUrl(request);
        }
        
        /// <summary>
        /// Starts the WSDL location request without blocking.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetWsdlUrl(GetWsdlUrlRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetWsdlUrl(request, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the reply carrying the reported location once the exchange ends.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetWsdlUrlResponse EndGetWsdlUrl(System.IAsyncResult result) {
            return base.Channel.EndGetWsdlUrl(result);
        }
        
        /// <summary>
        /// Unpacks GetWsdlUrlRequest for the begin step.
        /// </summary>
        private System.IAsyncResult OnBeginGetWsdlUrl(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetWsdlUrlRequest p0 = ((GetWsdlUrlRequest)(inValues[0]));
            return this.BeginGetWsdlUrl(p0, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the reply as the single result element.
        /// </summary>
        private object[] OnEndGetWsdlUrl(System.IAsyncResult result) {
            GetWsdlUrlResponse retVal = this.EndGetWsdlUrl(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Delivers the WSDL location result, or the error, through GetWsdlUrlCompleted.
        /// </summary>
        private void OnGetWsdlUrlCompleted(object state) {
            if ((this.GetWsdlUrlCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetWsdlUrlCompleted(this, new GetWsdlUrlCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void GetWsdlUrlAsync(GetWsdlUrlRequest request) {
            this.GetWsdlUrlAsync(request, null);
        }
        
        /// <summary>
        /// Queues the WSDL location request through InvokeAsync.
        /// </summary>
        public void GetWsdlUrlAsync(GetWsdlUrlRequest request, object userState) {
            if ((this.onBeginGetWsdlUrlDelegate == null)) {
                this.onBeginGetWsdlUrlDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetWsdlUrl);
            }
            if ((this.onEndGetWsdlUrlDelegate == null)) {
                this.onEndGetWsdlUrlDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetWsdlUrl);
            }
            if ((this.onGetWsdlUrlCompletedDelegate == null)) {
                this.onGetWsdlUrlCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetWsdlUrlCompleted);
            }
            // Same one-element array convention, read back by OnBeginGetWsdlUrl.
            base.InvokeAsync(this.onBeginGetWsdlUrlDelegate, new object[] {
                        request}, this.onEndGetWsdlUrlDelegate, this.onGetWsdlUrlCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request for the capability information described by the request object.
        /// </summary>
        public GetCapabilitiesResponse GetCapabilities(GetCapabilitiesRequest request) {
            return base.Channel.GetCapabilities(request);
        }
        
        /// <summary>
        /// Starts the capability request; the IAsyncResult must later be passed to
        /// EndGetCapabilities.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCapabilities(GetCapabilitiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCapabilities(request, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the capability request and returns its reply, blocking if it is still pending.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetCapabilitiesResponse EndGetCapabilities(System.IAsyncResult result) {
            return base.Channel.EndGetCapabilities(result);
        }
        
        /// <summary>
        /// Adapter that casts slot 0 to GetCapabilitiesRequest and starts the channel call.
        /// </summary>
        private System.IAsyncResult OnBeginGetCapabilities(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetCapabilitiesRequest p0 = ((GetCapabilitiesRequest)(inValues[0]));
            return this.BeginGetCapabilities(p0, callback, asyncState);
        }
        
        /// <summary>
        /// Adapter that returns the capability reply as a one-element array, which InvokeAsync
        /// passes on as Results.
        /// </summary>
        private object[] OnEndGetCapabilities(System.IAsyncResult result) {
            GetCapabilitiesResponse retVal = this.EndGetCapabilities(result);
            return new object[] {
                    retVal};
        }
    }
}

#pragma warning restore 1591
