/*
 * Exposes the device's relay output, auxiliary command, client certificate mode, certificate and
 * Dot1X configuration operations on a WCF client, each reachable in up to three ways. The
 * synchronous method and the Begin/End pair forward straight to the channel that ClientBase
 * provides. The event-based Async method lazily creates three delegates, caches them, and hands
 * them to ClientBase.InvokeAsync along with the request wrapped in a one-element array. The begin
 * delegate unwraps the request, the end delegate wraps the response back into a one-element array,
 * and the completion callback turns the base class's event arguments into an operation-specific
 * Completed event. The cached delegates are instance fields shared by every async call of the same
 * operation.
 */
namespace Renmevik.Network.Onvif.WebService {
    
    
    public partial class DeviceClient : System.ServiceModel.ClientBase<Device>, Device {
        
        /// <summary>
        /// Completion callback for SetClientCertificateModeAsync. InvokeAsync posts it through the
        /// synchronization context captured when the call started, so with a UI context the handler
        /// runs on that thread. If nothing is subscribed to SetClientCertificateModeCompleted, the
        /// finished result, including any error, is dropped without notice.
        /// </summary>
        private void OnSetClientCertificateModeCompleted(object state) {
            if ((this.SetClientCertificateModeCompleted != null)) {
                // The base class passes its own InvokeAsyncCompletedEventArgs as the callback
                // state, which is what makes this cast hold.
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                // Results is the array produced by OnEndSetClientCertificateMode. Error carries
                // any exception raised while ending the call. UserState is the value given to
                // SetClientCertificateModeAsync, so a handler can tell overlapping calls apart.
                this.SetClientCertificateModeCompleted(this, new SetClientCertificateModeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState, so the Completed handler sees UserState as null and cannot use
        /// it to match the result to this particular call.
        /// </summary>
        public void SetClientCertificateModeAsync(SetClientCertificateModeRequest request) {
            this.SetClientCertificateModeAsync(request, null);
        }
        
        /// <summary>
        /// Starts the call without blocking and returns at once; the outcome arrives only through
        /// the SetClientCertificateModeCompleted event.
        /// </summary>
        public void SetClientCertificateModeAsync(SetClientCertificateModeRequest request, object userState) {
            // Each of the three delegates is built on first use and kept in a field, so repeated
            // calls reuse the same instances instead of allocating new ones.
            if ((this.onBeginSetClientCertificateModeDelegate == null)) {
                this.onBeginSetClientCertificateModeDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetClientCertificateMode);
            }
            if ((this.onEndSetClientCertificateModeDelegate == null)) {
                this.onEndSetClientCertificateModeDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetClientCertificateMode);
            }
            if ((this.onSetClientCertificateModeCompletedDelegate == null)) {
                this.onSetClientCertificateModeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetClientCertificateModeCompleted);
            }
            // InvokeAsync calls the begin delegate with this array and later calls the end
            // delegate with the resulting IAsyncResult. It then posts the completion delegate with
            // the outcome and userState.
            base.InvokeAsync(this.onBeginSetClientCertificateModeDelegate, new object[] {
                        request}, this.onEndSetClientCertificateModeDelegate, this.onSetClientCertificateModeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call: hands the request unchanged to the channel and returns the channel's
        /// response; channel faults and communication exceptions reach the caller directly.
        /// </summary>
        public GetRelayOutputsDeviceResponse GetRelayOutputs(GetRelayOutputsDeviceRequest request) {
            return base.Channel.GetRelayOutputs(request);
        }
        
        /// <summary>
        /// Marked Advanced so editors that honour EditorBrowsableState hide it by default. Callback
        /// and asyncState go to the channel untouched, so the callback's IAsyncResult carries
        /// asyncState as its AsyncState.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetRelayOutputs(GetRelayOutputsDeviceRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRelayOutputs(request, callback, asyncState);
        }
        
        /// <summary>
        /// Expects the IAsyncResult returned by BeginGetRelayOutputs for this client. The response
        /// or any exception from the call surfaces here, not in Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetRelayOutputsDeviceResponse EndGetRelayOutputs(System.IAsyncResult result) {
            return base.Channel.EndGetRelayOutputs(result);
        }
        
        /// <summary>
        /// Begin delegate used by GetRelayOutputsAsync. The array InvokeAsync passes in is the
        /// one-element array built there, so index 0 is always the request.
        /// </summary>
        private System.IAsyncResult OnBeginGetRelayOutputs(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetRelayOutputsDeviceRequest request = ((GetRelayOutputsDeviceRequest)(inValues[0]));
            // Routes through the public BeginGetRelayOutputs rather than the channel, so the Async
            // path and the Begin/End path take the same route to the service.
            return this.BeginGetRelayOutputs(request, callback, asyncState);
        }
        
        /// <summary>
        /// End delegate: ends the channel call and wraps the single response in a one-element
        /// array. InvokeAsync exposes that array as Results, so the response sits at Results[0].
        /// </summary>
        private object[] OnEndGetRelayOutputs(System.IAsyncResult result) {
            // If the channel call failed, this throws; InvokeAsync catches the exception and
            // reports it through the completion event's Error instead of to the caller.
            GetRelayOutputsDeviceResponse retVal = this.EndGetRelayOutputs(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetRelayOutputsCompleted once per finished GetRelayOutputsAsync call, on the
        /// context that was current when the call began.
        /// </summary>
        private void OnGetRelayOutputsCompleted(object state) {
            if ((this.GetRelayOutputsCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                // The operation-specific event args are built from the base results. For example,
                // after GetRelayOutputsAsync(req, "x") succeeds, Results holds the one response
                // returned by OnEndGetRelayOutputs, Error is null, Cancelled is false and
                // UserState is "x".
                this.GetRelayOutputsCompleted(this, new GetRelayOutputsDeviceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same as the two-argument overload with a null userState.
        /// </summary>
        public void GetRelayOutputsAsync(GetRelayOutputsDeviceRequest request) {
            this.GetRelayOutputsAsync(request, null);
        }
        
        /// <summary>
        /// Example: GetRelayOutputsAsync(a, "first") followed by GetRelayOutputsAsync(b, "second")
        /// shares the three cached delegates. Each call still raises GetRelayOutputsCompleted
        /// exactly once, and UserState tells the handler which one finished.
        /// </summary>
        public void GetRelayOutputsAsync(GetRelayOutputsDeviceRequest request, object userState) {
            // The null checks make creation lazy; a field that is already set is left alone, so
            // only the first call per client allocates these delegates.
            if ((this.onBeginGetRelayOutputsDelegate == null)) {
                this.onBeginGetRelayOutputsDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetRelayOutputs);
            }
            if ((this.onEndGetRelayOutputsDelegate == null)) {
                this.onEndGetRelayOutputsDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetRelayOutputs);
            }
            if ((this.onGetRelayOutputsCompletedDelegate == null)) {
                this.onGetRelayOutputsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRelayOutputsCompleted);
            }
            // The request is placed at index 0 because OnBeginGetRelayOutputs reads it from there;
            // changing the array layout would break that cast.
            base.InvokeAsync(this.onBeginGetRelayOutputsDelegate, new object[] {
                        request}, this.onEndGetRelayOutputsDelegate, this.onGetRelayOutputsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous relay settings update; the request object is passed through as given, with
        /// no checks or changes on the client side.
        /// </summary>
        public SetRelayOutputSettingsDeviceResponse SetRelayOutputSettings(SetRelayOutputSettingsDeviceRequest request) {
            return base.Channel.SetRelayOutputSettings(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetRelayOutputSettings(SetRelayOutputSettingsDeviceRequest request, System.AsyncCallback callback, object asyncState) {
            // The asynchronous channel call starts here; the matching EndSetRelayOutputSettings
            // must be called with the returned IAsyncResult to collect the response.
            return base.Channel.BeginSetRelayOutputSettings(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetRelayOutputSettingsDeviceResponse EndSetRelayOutputSettings(System.IAsyncResult result) {
            // Rethrows any fault from the service for this call, so callers using Begin/End
            // directly handle errors here.
            return base.Channel.EndSetRelayOutputSettings(result);
        }
        
        /// <summary>
        /// Unpacks the request that SetRelayOutputSettingsAsync placed alone in the argument array,
        /// then starts the call through the public Begin method.
        /// </summary>
        private System.IAsyncResult OnBeginSetRelayOutputSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetRelayOutputSettingsDeviceRequest request = ((SetRelayOutputSettingsDeviceRequest)(inValues[0]));
            return this.BeginSetRelayOutputSettings(request, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the response as the only element of the results array, the shape
        /// SetRelayOutputSettingsDeviceCompletedEventArgs is built from.
        /// </summary>
        private object[] OnEndSetRelayOutputSettings(System.IAsyncResult result) {
            SetRelayOutputSettingsDeviceResponse retVal = this.EndSetRelayOutputSettings(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion callback for SetRelayOutputSettingsAsync; without a subscriber to
        /// SetRelayOutputSettingsCompleted, the response and any error are discarded.
        /// </summary>
        private void OnSetRelayOutputSettingsCompleted(object state) {
            if ((this.SetRelayOutputSettingsCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                // Forwards Results, Error, Cancelled and UserState unchanged; reading the response
                // from args whose Error is set is governed by the event args type, not by this
                // method.
                this.SetRelayOutputSettingsCompleted(this, new SetRelayOutputSettingsDeviceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the update with a null userState.
        /// </summary>
        public void SetRelayOutputSettingsAsync(SetRelayOutputSettingsDeviceRequest request) {
            this.SetRelayOutputSettingsAsync(request, null);
        }
        
        /// <summary>
        /// Non-blocking counterpart of SetRelayOutputSettings; the result is reported only through
        /// SetRelayOutputSettingsCompleted.
        /// </summary>
        public void SetRelayOutputSettingsAsync(SetRelayOutputSettingsDeviceRequest request, object userState) {
            if ((this.onBeginSetRelayOutputSettingsDelegate == null)) {
                this.onBeginSetRelayOutputSettingsDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetRelayOutputSettings);
            }
            if ((this.onEndSetRelayOutputSettingsDelegate == null)) {
                this.onEndSetRelayOutputSettingsDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetRelayOutputSettings);
            }
            if ((this.onSetRelayOutputSettingsCompletedDelegate == null)) {
                this.onSetRelayOutputSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetRelayOutputSettingsCompleted);
            }
            // The three cached delegates plus userState are everything InvokeAsync needs to run
            // the begin, end and completion steps in order.
            base.InvokeAsync(this.onBeginSetRelayOutputSettingsDelegate, new object[] {
                        request}, this.onEndSetRelayOutputSettingsDelegate, this.onSetRelayOutputSettingsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous relay state change, forwarded to the channel as is.
        /// </summary>
        public SetRelayOutputStateDeviceResponse SetRelayOutputState(SetRelayOutputStateDeviceRequest request) {
            return base.Channel.SetRelayOutputState(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetRelayOutputState(SetRelayOutputStateDeviceRequest request, System.AsyncCallback callback, object asyncState) {
            // Callback and asyncState are handed to the channel unchanged.
            return base.Channel.BeginSetRelayOutputState(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetRelayOutputStateDeviceResponse EndSetRelayOutputState(System.IAsyncResult result) {
            // Must receive the IAsyncResult from BeginSetRelayOutputState; errors from the service
            // appear here.
            return base.Channel.EndSetRelayOutputState(result);
        }
        
        /// <summary>
        /// Index 0 holds the request because SetRelayOutputStateAsync builds a one-element array
        /// around it.
        /// </summary>
        private System.IAsyncResult OnBeginSetRelayOutputState(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetRelayOutputStateDeviceRequest request = ((SetRelayOutputStateDeviceRequest)(inValues[0]));
            return this.BeginSetRelayOutputState(request, callback, asyncState);
        }
        
        /// <summary>
        /// A one-element results array keeps the same shape as every other end delegate in this
        /// class, so each Completed event args type finds its response at index 0.
        /// </summary>
        private object[] OnEndSetRelayOutputState(System.IAsyncResult result) {
            SetRelayOutputStateDeviceResponse retVal = this.EndSetRelayOutputState(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs after OnEndSetRelayOutputState, posted through the captured synchronization
        /// context, and raises SetRelayOutputStateCompleted only if a handler is attached.
        /// </summary>
        private void OnSetRelayOutputStateCompleted(object state) {
            if ((this.SetRelayOutputStateCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                // Example: SetRelayOutputStateAsync(req, 7) that fails in the channel gives args
                // with Error set to that exception and UserState 7.
                this.SetRelayOutputStateCompleted(this, new SetRelayOutputStateDeviceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void SetRelayOutputStateAsync(SetRelayOutputStateDeviceRequest request) {
            this.SetRelayOutputStateAsync(request, null);
        }
        
        /// <summary>
        /// Uses its own three cached delegate fields, independent of the other operations, so
        /// starting this call leaves their delegates untouched.
        /// </summary>
        public void SetRelayOutputStateAsync(SetRelayOutputStateDeviceRequest request, object userState) {
            if ((this.onBeginSetRelayOutputStateDelegate == null)) {
                this.onBeginSetRelayOutputStateDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetRelayOutputState);
            }
            if ((this.onEndSetRelayOutputStateDelegate == null)) {
                this.onEndSetRelayOutputStateDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetRelayOutputState);
            }
            if ((this.onSetRelayOutputStateCompletedDelegate == null)) {
                this.onSetRelayOutputStateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetRelayOutputStateCompleted);
            }
            // Wraps the request in a new array on every call; only the delegates are shared
            // between calls.
            base.InvokeAsync(this.onBeginSetRelayOutputStateDelegate, new object[] {
                        request}, this.onEndSetRelayOutputStateDelegate, this.onSetRelayOutputStateCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the auxiliary command request to the channel and returns the channel's response
        /// directly.
        /// </summary>
        public SendAuxiliaryCommandResponse SendAuxiliaryCommand(SendAuxiliaryCommandRequest request) {
            return base.Channel.SendAuxiliaryCommand(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSendAuxiliaryCommand(SendAuxiliaryCommandRequest request, System.AsyncCallback callback, object asyncState) {
            // Begin half of the auxiliary command call; the channel owns the operation until
            // EndSendAuxiliaryCommand is called.
            return base.Channel.BeginSendAuxiliaryCommand(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SendAuxiliaryCommandResponse EndSendAuxiliaryCommand(System.IAsyncResult result) {
            // Completes the call started by BeginSendAuxiliaryCommand and returns its response, or
            // throws the call's fault.
            return base.Channel.EndSendAuxiliaryCommand(result);
        }
        
        /// <summary>
        /// Begin delegate for SendAuxiliaryCommandAsync, reading the request from the
        /// single-element argument array.
        /// </summary>
        private System.IAsyncResult OnBeginSendAuxiliaryCommand(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SendAuxiliaryCommandRequest request = ((SendAuxiliaryCommandRequest)(inValues[0]));
            return this.BeginSendAuxiliaryCommand(request, callback, asyncState);
        }
        
        /// <summary>
        /// End delegate: the response becomes element 0 of the results handed to
        /// SendAuxiliaryCommandCompletedEventArgs.
        /// </summary>
        private object[] OnEndSendAuxiliaryCommand(System.IAsyncResult result) {
            SendAuxiliaryCommandResponse retVal = this.EndSendAuxiliaryCommand(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion callback for SendAuxiliaryCommandAsync, invoked once per call.
        /// </summary>
        private void OnSendAuxiliaryCommandCompleted(object state) {
            if ((this.SendAuxiliaryCommandCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                // The base args are copied field for field into the operation's own event args
                // type before handlers see them.
                this.SendAuxiliaryCommandCompleted(this, new SendAuxiliaryCommandCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState.
        /// </summary>
        public void SendAuxiliaryCommandAsync(SendAuxiliaryCommandRequest request) {
            this.SendAuxiliaryCommandAsync(request, null);
        }
        
        /// <summary>
        /// Lazily creates and caches its delegates, then starts the command without blocking.
        /// </summary>
        public void SendAuxiliaryCommandAsync(SendAuxiliaryCommandRequest request, object userState) {
            if ((this.onBeginSendAuxiliaryCommandDelegate == null)) {
                this.onBeginSendAuxiliaryCommandDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSendAuxiliaryCommand);
            }
            if ((this.onEndSendAuxiliaryCommandDelegate == null)) {
                this.onEndSendAuxiliaryCommandDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSendAuxiliaryCommand);
            }
            if ((this.onSendAuxiliaryCommandCompletedDelegate == null)) {
                this.onSendAuxiliaryCommandCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSendAuxiliaryCommandCompleted);
            }
            // InvokeAsync runs begin, end and completion in that order for this single request.
            base.InvokeAsync(this.onBeginSendAuxiliaryCommandDelegate, new object[] {
                        request}, this.onEndSendAuxiliaryCommandDelegate, this.onSendAuxiliaryCommandCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous CA certificate query, passed straight to the channel.
        /// </summary>
        public GetCACertificatesResponse GetCACertificates(GetCACertificatesRequest request) {
            return base.Channel.GetCACertificates(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCACertificates(GetCACertificatesRequest request, System.AsyncCallback callback, object asyncState) {
            // Starts the CA certificate query; asyncState reaches the callback through the
            // returned IAsyncResult.
            return base.Channel.BeginGetCACertificates(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetCACertificatesResponse EndGetCACertificates(System.IAsyncResult result) {
            // Returns the CA certificate response for the given IAsyncResult, or rethrows the
            // call's error.
            return base.Channel.EndGetCACertificates(result);
        }
        
        /// <summary>
        /// Unpacks the request that GetCACertificatesAsync put at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetCACertificates(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetCACertificatesRequest request = ((GetCACertificatesRequest)(inValues[0]));
            return this.BeginGetCACertificates(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the CA certificate response as Results[0] for the Completed event.
        /// </summary>
        private object[] OnEndGetCACertificates(System.IAsyncResult result) {
            GetCACertificatesResponse retVal = this.EndGetCACertificates(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetCACertificatesCompleted after the call ends; an unsubscribed event means the
        /// response is dropped.
        /// </summary>
        private void OnGetCACertificatesCompleted(object state) {
            if ((this.GetCACertificatesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                // Builds GetCACertificatesCompletedEventArgs from Results, Error, Cancelled and
                // UserState.
                this.GetCACertificatesCompleted(this, new GetCACertificatesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void GetCACertificatesAsync(GetCACertificatesRequest request) {
            this.GetCACertificatesAsync(request, null);
        }
        
        /// <summary>
        /// Non-blocking CA certificate query reporting through GetCACertificatesCompleted.
        /// </summary>
        public void GetCACertificatesAsync(GetCACertificatesRequest request, object userState) {
            if ((this.onBeginGetCACertificatesDelegate == null)) {
                this.onBeginGetCACertificatesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetCACertificates);
            }
            if ((this.onEndGetCACertificatesDelegate == null)) {
                this.onEndGetCACertificatesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetCACertificates);
            }
            if ((this.onGetCACertificatesCompletedDelegate == null)) {
                this.onGetCACertificatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCACertificatesCompleted);
            }
            base.InvokeAsync(this.onBeginGetCACertificatesDelegate, new object[] {
                        request}, this.onEndGetCACertificatesDelegate, this.onGetCACertificatesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the certificate-with-private-key request unchanged through the channel; the client
        /// neither reads nor alters its contents.
        /// </summary>
        public LoadCertificateWithPrivateKeyResponse LoadCertificateWithPrivateKey(LoadCertificateWithPrivateKeyRequest request) {
            return base.Channel.LoadCertificateWithPrivateKey(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadCertificateWithPrivateKey(LoadCertificateWithPrivateKeyRequest request, System.AsyncCallback callback, object asyncState) {
            // Begin half; the request is passed to the channel as given.
            return base.Channel.BeginLoadCertificateWithPrivateKey(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public LoadCertificateWithPrivateKeyResponse EndLoadCertificateWithPrivateKey(System.IAsyncResult result) {
            // Collects the response for a call started by BeginLoadCertificateWithPrivateKey.
            return base.Channel.EndLoadCertificateWithPrivateKey(result);
        }
        
        /// <summary>
        /// The single array element is the request placed there by
        /// LoadCertificateWithPrivateKeyAsync.
        /// </summary>
        private System.IAsyncResult OnBeginLoadCertificateWithPrivateKey(object[] inValues, System.AsyncCallback callback, object asyncState) {
            LoadCertificateWithPrivateKeyRequest request = ((LoadCertificateWithPrivateKeyRequest)(inValues[0]));
            return this.BeginLoadCertificateWithPrivateKey(request, callback, asyncState);
        }
        
        /// <summary>
        /// Response goes into Results[0] for LoadCertificateWithPrivateKeyCompletedEventArgs.
        /// </summary>
        private object[] OnEndLoadCertificateWithPrivateKey(System.IAsyncResult result) {
            LoadCertificateWithPrivateKeyResponse retVal = this.EndLoadCertificateWithPrivateKey(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion callback; the response reaches code only through
        /// LoadCertificateWithPrivateKeyCompleted handlers.
        /// </summary>
        private void OnLoadCertificateWithPrivateKeyCompleted(object state) {
            if ((this.LoadCertificateWithPrivateKeyCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadCertificateWithPrivateKeyCompleted(this, new LoadCertificateWithPrivateKeyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null userState overload.
        /// </summary>
        public void LoadCertificateWithPrivateKeyAsync(LoadCertificateWithPrivateKeyRequest request) {
            this.LoadCertificateWithPrivateKeyAsync(request, null);
        }
        
        /// <summary>
        /// Lazily builds its delegates and starts the upload without blocking.
        /// </summary>
        public void LoadCertificateWithPrivateKeyAsync(LoadCertificateWithPrivateKeyRequest request, object userState) {
            if ((this.onBeginLoadCertificateWithPrivateKeyDelegate == null)) {
                this.onBeginLoadCertificateWithPrivateKeyDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginLoadCertificateWithPrivateKey);
            }
            if ((this.onEndLoadCertificateWithPrivateKeyDelegate == null)) {
                this.onEndLoadCertificateWithPrivateKeyDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndLoadCertificateWithPrivateKey);
            }
            if ((this.onLoadCertificateWithPrivateKeyCompletedDelegate == null)) {
                this.onLoadCertificateWithPrivateKeyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadCertificateWithPrivateKeyCompleted);
            }
            base.InvokeAsync(this.onBeginLoadCertificateWithPrivateKeyDelegate, new object[] {
                        request}, this.onEndLoadCertificateWithPrivateKeyDelegate, this.onLoadCertificateWithPrivateKeyCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous certificate information query forwarded to the channel.
        /// </summary>
        public GetCertificateInformationResponse GetCertificateInformation(GetCertificateInformationRequest request) {
            return base.Channel.GetCertificateInformation(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCertificateInformation(GetCertificateInformationRequest request, System.AsyncCallback callback, object asyncState) {
            // Begin half of the certificate information query.
            return base.Channel.BeginGetCertificateInformation(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetCertificateInformationResponse EndGetCertificateInformation(System.IAsyncResult result) {
            // Ends the query and returns its response, or throws the call's error.
            return base.Channel.EndGetCertificateInformation(result);
        }
        
        /// <summary>
        /// Reads the request from index 0 of the array built by GetCertificateInformationAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetCertificateInformation(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetCertificateInformationRequest request = ((GetCertificateInformationRequest)(inValues[0]));
            return this.BeginGetCertificateInformation(request, callback, asyncState);
        }
        
        /// <summary>
        /// Places the response in Results[0].
        /// </summary>
        private object[] OnEndGetCertificateInformation(System.IAsyncResult result) {
            GetCertificateInformationResponse retVal = this.EndGetCertificateInformation(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetCertificateInformationCompleted when a handler is attached.
        /// </summary>
        private void OnGetCertificateInformationCompleted(object state) {
            if ((this.GetCertificateInformationCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCertificateInformationCompleted(this, new GetCertificateInformationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCertificateInformationAsync(GetCertificateInformationRequest request) {
            this.GetCertificateInformationAsync(request, null);
        }
        
        /// <summary>
        /// Creates its delegates on first use and reuses them afterwards.
        /// </summary>
        public void GetCertificateInformationAsync(GetCertificateInformationRequest request, object userState) {
            if ((this.onBeginGetCertificateInformationDelegate == null)) {
                this.onBeginGetCertificateInformationDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetCertificateInformation);
            }
            if ((this.onEndGetCertificateInformationDelegate == null)) {
                this.onEndGetCertificateInformationDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetCertificateInformation);
            }
            if ((this.onGetCertificateInformationCompletedDelegate == null)) {
                this.onGetCertificateInformationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCertificateInformationCompleted);
            }
            base.InvokeAsync(this.onBeginGetCertificateInformationDelegate, new object[] {
                        request}, this.onEndGetCertificateInformationDelegate, this.onGetCertificateInformationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous CA certificate upload, forwarded as is.
        /// </summary>
        public LoadCACertificatesResponse LoadCACertificates(LoadCACertificatesRequest request) {
            return base.Channel.LoadCACertificates(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadCACertificates(LoadCACertificatesRequest request, System.AsyncCallback callback, object asyncState) {
            // Begin half of the CA certificate upload.
            return base.Channel.BeginLoadCACertificates(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public LoadCACertificatesResponse EndLoadCACertificates(System.IAsyncResult result) {
            // Ends the upload started by BeginLoadCACertificates.
            return base.Channel.EndLoadCACertificates(result);
        }
        
        /// <summary>
        /// Unpacks the request from the one-element array.
        /// </summary>
        private System.IAsyncResult OnBeginLoadCACertificates(object[] inValues, System.AsyncCallback callback, object asyncState) {
            LoadCACertificatesRequest request = ((LoadCACertificatesRequest)(inValues[0]));
            return this.BeginLoadCACertificates(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the response as the only element of the results array.
        /// </summary>
        private object[] OnEndLoadCACertificates(System.IAsyncResult result) {
            LoadCACertificatesResponse retVal = this.EndLoadCACertificates(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion callback raising LoadCACertificatesCompleted.
        /// </summary>
        private void OnLoadCACertificatesCompleted(object state) {
            if ((this.LoadCACertificatesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadCACertificatesCompleted(this, new LoadCACertificatesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadCACertificatesAsync(LoadCACertificatesRequest request) {
            this.LoadCACertificatesAsync(request, null);
        }
        
        /// <summary>
        /// Non-blocking CA certificate upload reporting through LoadCACertificatesCompleted.
        /// </summary>
        public void LoadCACertificatesAsync(LoadCACertificatesRequest request, object userState) {
            if ((this.onBeginLoadCACertificatesDelegate == null)) {
                this.onBeginLoadCACertificatesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginLoadCACertificates);
            }
            if ((this.onEndLoadCACertificatesDelegate == null)) {
                this.onEndLoadCACertificatesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndLoadCACertificates);
            }
            if ((this.onLoadCACertificatesCompletedDelegate == null)) {
                this.onLoadCACertificatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadCACertificatesCompleted);
            }
            base.InvokeAsync(this.onBeginLoadCACertificatesDelegate, new object[] {
                        request}, this.onEndLoadCACertificatesDelegate, this.onLoadCACertificatesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous Dot1X configuration creation passed to the channel.
        /// </summary>
        public CreateDot1XConfigurationResponse CreateDot1XConfiguration(CreateDot1XConfigurationRequest request) {
            return base.Channel.CreateDot1XConfiguration(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateDot1XConfiguration(CreateDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            // Begin half of the Dot1X creation call.
            return base.Channel.BeginCreateDot1XConfiguration(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public CreateDot1XConfigurationResponse EndCreateDot1XConfiguration(System.IAsyncResult result) {
            // Ends the creation call and returns its response.
            return base.Channel.EndCreateDot1XConfiguration(result);
        }
        
        /// <summary>
        /// Request comes from index 0 of the array built by CreateDot1XConfigurationAsync.
        /// </summary>
        private System.IAsyncResult OnBeginCreateDot1XConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            CreateDot1XConfigurationRequest request = ((CreateDot1XConfigurationRequest)(inValues[0]));
            return this.BeginCreateDot1XConfiguration(request, callback, asyncState);
        }
        
        /// <summary>
        /// Response is placed in Results[0].
        /// </summary>
        private object[] OnEndCreateDot1XConfiguration(System.IAsyncResult result) {
            CreateDot1XConfigurationResponse retVal = this.EndCreateDot1XConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises CreateDot1XConfigurationCompleted for each finished call.
        /// </summary>
        private void OnCreateDot1XConfigurationCompleted(object state) {
            if ((this.CreateDot1XConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateDot1XConfigurationCompleted(this, new CreateDot1XConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateDot1XConfigurationAsync(CreateDot1XConfigurationRequest request) {
            this.CreateDot1XConfigurationAsync(request, null);
        }
        
        /// <summary>
        /// Caches its delegates and starts the creation call without blocking.
        /// </summary>
        public void CreateDot1XConfigurationAsync(CreateDot1XConfigurationRequest request, object userState) {
            if ((this.onBeginCreateDot1XConfigurationDelegate == null)) {
                this.onBeginCreateDot1XConfigurationDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginCreateDot1XConfiguration);
            }
            if ((this.onEndCreateDot1XConfigurationDelegate == null)) {
                this.onEndCreateDot1XConfigurationDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndCreateDot1XConfiguration);
            }
            if ((this.onCreateDot1XConfigurationCompletedDelegate == null)) {
                this.onCreateDot1XConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateDot1XConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginCreateDot1XConfigurationDelegate, new object[] {
                        request}, this.onEndCreateDot1XConfigurationDelegate, this.onCreateDot1XConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous Dot1X configuration update forwarded to the channel.
        /// </summary>
        public SetDot1XConfigurationResponse SetDot1XConfiguration(SetDot1XConfigurationRequest request) {
            return base.Channel.SetDot1XConfiguration(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetDot1XConfiguration(SetDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            // Begin half of the Dot1X update; callback and asyncState pass through unchanged.
            return base.Channel.BeginSetDot1XConfiguration(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetDot1XConfigurationResponse EndSetDot1XConfiguration(System.IAsyncResult result) {
            // Ends the update started by BeginSetDot1XConfiguration; faults from the service
            // surface here.
            return base.Channel.EndSetDot1XConfiguration(result);
        }
        
        /// <summary>
        /// Begin delegate expecting the request alone at index 0 of the argument array.
        /// </summary>
        private System.IAsyncResult OnBeginSetDot1XConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetDot1XConfigurationRequest request = ((SetDot1XConfigurationRequest)(inValues[0]));
            return this.BeginSetDot1XConfiguration(request, callback, asyncState);
        }
        
        /// <summary>
        /// End delegate wrapping the update response as the single element of the results array.
        /// </summary>
        private object[] OnEndSetDot1XConfiguration(System.IAsyncResult result) {
            SetDot1XConfigurationResponse retVal = this.EndSetDot1XConfiguration(result);
            return new object[] {
                    retVal};
        }
    }
}
