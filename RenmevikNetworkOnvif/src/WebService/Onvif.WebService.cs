/*
 * Exposes the service operations named here (system restore, backup, logs, support information,
 * scopes and discovery modes) through a WCF client built on ClientBase<Device>. Each operation
 * comes in up to three forms that all reach the same generated channel: a blocking call, a
 * Begin/End pair using the IAsyncResult pattern, and an event-based Async method. The event-based
 * form passes three private delegates to ClientBase.InvokeAsync. OnBeginX unpacks the request from
 * an object array and calls BeginX. OnEndX calls EndX and wraps the response in a one-element
 * array. OnXCompleted raises the public XCompleted event. These delegates are created on first use
 * and cached in per-operation fields, so repeated calls reuse them.
 */
namespace Renmevik.Network.Onvif.WebService {
    public partial class DeviceClient : System.ServiceModel.ClientBase<Device>, Device {
        /// <summary>
        /// Event-based entry point that returns as soon as the call has been handed to ClientBase.
        /// The outcome arrives later through the completion callback cached below. userState is
        /// carried through to the completion arguments, so a caller with several restores in flight
        /// can tell the results apart.
        /// </summary>
        public void RestoreSystemAsync(RestoreSystemRequest request, object userState) {
            // Each of the three delegates is built only on the first Async call and then kept in
            // its field. Later calls skip the allocation, and because the fields are never reset,
            // the same delegate objects serve every later RestoreSystem call on this client.
            if ((this.onBeginRestoreSystemDelegate == null)) {
                this.onBeginRestoreSystemDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginRestoreSystem);
            }
            // The end delegate runs once the reply has arrived. ClientBase catches any exception
            // it throws and reports it as the completion's Error instead of raising it on the
            // caller's thread.
            if ((this.onEndRestoreSystemDelegate == null)) {
                this.onEndRestoreSystemDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndRestoreSystem);
            }
            // SendOrPostCallback is the shape ClientBase posts the completion with. This is how
            // the completion is marshalled to the synchronization context that was current when
            // InvokeAsync was called, for example a UI thread.
            if ((this.onRestoreSystemCompletedDelegate == null)) {
                this.onRestoreSystemCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRestoreSystemCompleted);
            }
            // The request is packed as element 0 of an object array, and the begin delegate casts
            // it back out of that position. Array position and request type therefore have to stay
            // in step, or the cast fails when the call starts.
            base.InvokeAsync(this.onBeginRestoreSystemDelegate, new object[] {
                        request}, this.onEndRestoreSystemDelegate, this.onRestoreSystemCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking form: the calling thread waits until the service replies or the channel throws,
        /// and faults or communication errors reach the caller directly. Failures while the channel
        /// is first created or opened through Channel also surface here.
        /// </summary>
        public GetSystemBackupResponse GetSystemBackup(GetSystemBackupRequest request) {
            return base.Channel.GetSystemBackup(request);
        }
        
        /// <summary>
        /// Marked Advanced so editors hide it by default; it is the raw IAsyncResult half that the
        /// event-based path builds on. The callback is not marshalled to the caller's
        /// synchronization context. The returned IAsyncResult must later be passed to
        /// EndGetSystemBackup.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemBackup(
                    GetSystemBackupRequest request, 
                    System.AsyncCallback callback, 
                    object asyncState) {
            return base.Channel.BeginGetSystemBackup(request, callback, asyncState);
        }
        
        /// <summary>
        /// Takes the IAsyncResult returned by BeginGetSystemBackup. It waits if the operation is
        /// still running, then returns the response or rethrows the fault raised by the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetSystemBackupResponse EndGetSystemBackup(System.IAsyncResult result) {
            return base.Channel.EndGetSystemBackup(result);
        }
        
        /// <summary>
        /// Adapter for ClientBase.InvokeAsync, which only deals in untyped arrays. inValues is the
        /// array built in GetSystemBackupAsync, so index 0 holds the request. callback and
        /// asyncState pass through untouched so ClientBase can follow the call through the returned
        /// IAsyncResult.
        /// </summary>
        private System.IAsyncResult OnBeginGetSystemBackup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetSystemBackupRequest request = ((GetSystemBackupRequest)(inValues[0]));
            return this.BeginGetSystemBackup(request, callback, asyncState);
        }
        
        /// <summary>
        /// EndOperationDelegate must return object[], so the single response is wrapped in a
        /// one-element array. That array becomes e.Results in OnGetSystemBackupCompleted, with the
        /// response at index 0. If EndGetSystemBackup throws, no array is built and the exception
        /// travels as the completion's Error.
        /// </summary>
        private object[] OnEndGetSystemBackup(System.IAsyncResult result) {
            GetSystemBackupResponse retVal = this.EndGetSystemBackup(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs on the context captured when GetSystemBackupAsync was called. With no handler
        /// attached to GetSystemBackupCompleted, the result is dropped, including any error, and
        /// nothing is thrown.
        /// </summary>
        private void OnGetSystemBackupCompleted(object state) {
            if ((this.GetSystemBackupCompleted != null)) {
                // ClientBase posts an InvokeAsyncCompletedEventArgs as the state, so this cast
                // holds for every call started through GetSystemBackupAsync.
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                // Results, Error, Cancelled and UserState are passed on in that order. When the
                // call failed, Error carries the exception and Results holds no response, so
                // handlers should check Error before reading the result.
                this.GetSystemBackupCompleted(this, new GetSystemBackupCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload with a null user state. If several GetSystemBackup calls run at once, their
        /// completion handlers then have nothing to tell them apart.
        /// </summary>
        public void GetSystemBackupAsync(GetSystemBackupRequest request) {
            this.GetSystemBackupAsync(request, null);
        }
        
        /// <summary>
        /// Same lazy delegate setup as RestoreSystemAsync, wired to the GetSystemBackup adapters
        /// above. Nothing is sent until InvokeAsync runs the begin delegate.
        /// </summary>
        public void GetSystemBackupAsync(GetSystemBackupRequest request, object userState) {
            if ((this.onBeginGetSystemBackupDelegate == null)) {
                this.onBeginGetSystemBackupDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetSystemBackup);
            }
            if ((this.onEndGetSystemBackupDelegate == null)) {
                this.onEndGetSystemBackupDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetSystemBackup);
            }
            if ((this.onGetSystemBackupCompletedDelegate == null)) {
                this.onGetSystemBackupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemBackupCompleted);
            }
            // InvokeAsync returns at once. The request goes from OnBeginGetSystemBackup through
            // BeginGetSystemBackup to the channel, and the reply comes back through
            // OnEndGetSystemBackup, then OnGetSystemBackupCompleted.
            base.InvokeAsync(this.onBeginGetSystemBackupDelegate, new object[] {
                        request}, this.onEndGetSystemBackupDelegate, this.onGetSystemBackupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call forwarded unchanged to the channel; it returns only after the whole
        /// response has been received.
        /// </summary>
        public GetSystemLogResponse GetSystemLog(GetSystemLogRequest request) {
            return base.Channel.GetSystemLog(request);
        }
        
        /// <summary>
        /// Starts the call without waiting. asyncState is forwarded unchanged, so it comes back as
        /// the AsyncState of the returned IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemLog(GetSystemLogRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemLog(request, callback, asyncState);
        }
        
        /// <summary>
        /// Call once for each BeginGetSystemLog, typically from its callback. Service faults are
        /// thrown here, not at Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetSystemLogResponse EndGetSystemLog(System.IAsyncResult result) {
            return base.Channel.EndGetSystemLog(result);
        }
        
        /// <summary>
        /// Its signature matches BeginOperationDelegate, which lets ClientBase start any operation
        /// the same way. The cast throws InvalidCastException if element 0 is not a
        /// GetSystemLogRequest.
        /// </summary>
        private System.IAsyncResult OnBeginGetSystemLog(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetSystemLogRequest request = ((GetSystemLogRequest)(inValues[0]));
            return this.BeginGetSystemLog(request, callback, asyncState);
        }
        
        /// <summary>
        /// The response sits at index 0 of the returned array, which is where the completion
        /// arguments receive it.
        /// </summary>
        private object[] OnEndGetSystemLog(System.IAsyncResult result) {
            GetSystemLogResponse retVal = this.EndGetSystemLog(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Handlers get this client as sender, so one handler can serve several clients and still
        /// know which one finished.
        /// </summary>
        private void OnGetSystemLogCompleted(object state) {
            if ((this.GetSystemLogCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSystemLogCompleted(this, new GetSystemLogCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null user state, so handlers cannot tell overlapping GetSystemLog calls
        /// apart.
        /// </summary>
        public void GetSystemLogAsync(GetSystemLogRequest request) {
            this.GetSystemLogAsync(request, null);
        }
        
        /// <summary>
        /// The three GetSystemLog delegate fields are filled independently. Each check only creates
        /// what is still missing, and all three are set before InvokeAsync uses them.
        /// </summary>
        public void GetSystemLogAsync(GetSystemLogRequest request, object userState) {
            if ((this.onBeginGetSystemLogDelegate == null)) {
                this.onBeginGetSystemLogDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetSystemLog);
            }
            if ((this.onEndGetSystemLogDelegate == null)) {
                this.onEndGetSystemLogDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetSystemLog);
            }
            if ((this.onGetSystemLogCompletedDelegate == null)) {
                this.onGetSystemLogCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemLogCompleted);
            }
            // Only the request goes into the array. userState is passed separately, and ClientBase
            // hands it back as UserState in the completion.
            base.InvokeAsync(this.onBeginGetSystemLogDelegate, new object[] {
                        request}, this.onEndGetSystemLogDelegate, this.onGetSystemLogCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request for support information; any exception from the channel reaches the
        /// caller unchanged.
        /// </summary>
        public GetSystemSupportInformationResponse GetSystemSupportInformation(GetSystemSupportInformationRequest request) {
            return base.Channel.GetSystemSupportInformation(request);
        }
        
        /// <summary>
        /// The caller keeps the returned IAsyncResult and passes it to
        /// EndGetSystemSupportInformation; asyncState is not read here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemSupportInformation(
                    GetSystemSupportInformationRequest request, 
                    System.AsyncCallback callback, 
                    object asyncState) {
            return base.Channel.BeginGetSystemSupportInformation(request, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the typed response, or throws the fault from the call, once the operation tied
        /// to result has finished.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetSystemSupportInformationResponse EndGetSystemSupportInformation(System.IAsyncResult result) {
            return base.Channel.EndGetSystemSupportInformation(result);
        }
        
        /// <summary>
        /// Reached only through InvokeAsync. It restores the typed request from slot 0 of the array
        /// built in GetSystemSupportInformationAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetSystemSupportInformation(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetSystemSupportInformationRequest request = ((GetSystemSupportInformationRequest)(inValues[0]));
            return this.BeginGetSystemSupportInformation(request, callback, asyncState);
        }
        
        /// <summary>
        /// Any exception thrown here is caught by ClientBase and surfaces as Error in the
        /// completion event instead of escaping.
        /// </summary>
        private object[] OnEndGetSystemSupportInformation(System.IAsyncResult result) {
            GetSystemSupportInformationResponse retVal = this.EndGetSystemSupportInformation(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Nothing happens unless a handler is attached to GetSystemSupportInformationCompleted
        /// when the completion is posted. Attaching one after that point does not replay the
        /// result.
        /// </summary>
        private void OnGetSystemSupportInformationCompleted(object state) {
            if ((this.GetSystemSupportInformationCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSystemSupportInformationCompleted(this, new GetSystemSupportInformationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Short form of the overload below; userState becomes null.
        /// </summary>
        public void GetSystemSupportInformationAsync(GetSystemSupportInformationRequest request) {
            this.GetSystemSupportInformationAsync(request, null);
        }
        
        /// <summary>
        /// Builds the support information delegates only when their fields are still null. A second
        /// call reuses the first call's delegates.
        /// </summary>
        public void GetSystemSupportInformationAsync(GetSystemSupportInformationRequest request, object userState) {
            if ((this.onBeginGetSystemSupportInformationDelegate == null)) {
                this.onBeginGetSystemSupportInformationDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetSystemSupportInformation);
            }
            if ((this.onEndGetSystemSupportInformationDelegate == null)) {
                this.onEndGetSystemSupportInformationDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetSystemSupportInformation);
            }
            if ((this.onGetSystemSupportInformationCompletedDelegate == null)) {
                this.onGetSystemSupportInformationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemSupportInformationCompleted);
            }
            // Starts the operation via ClientBase. The order of arguments (begin delegate, input
            // array, end delegate, completion callback, user state) is fixed by InvokeAsync.
            base.InvokeAsync(this.onBeginGetSystemSupportInformationDelegate, new object[] {
                        request}, this.onEndGetSystemSupportInformationDelegate, this.onGetSystemSupportInformationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous scopes query forwarded to the channel.
        /// </summary>
        public GetScopesResponse GetScopes(GetScopesRequest request) {
            return base.Channel.GetScopes(request);
        }
        
        /// <summary>
        /// Asynchronous start of the scopes query; completion is signalled through callback and the
        /// returned IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetScopes(GetScopesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetScopes(request, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginGetScopes and yields the scopes response or rethrows its fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetScopesResponse EndGetScopes(System.IAsyncResult result) {
            return base.Channel.EndGetScopes(result);
        }
        
        /// <summary>
        /// Unpacks the GetScopesRequest that GetScopesAsync placed at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetScopes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetScopesRequest request = ((GetScopesRequest)(inValues[0]));
            return this.BeginGetScopes(request, callback, asyncState);
        }
        
        /// <summary>
        /// Puts the single response into a one-element array for ClientBase.
        /// </summary>
        private object[] OnEndGetScopes(System.IAsyncResult result) {
            GetScopesResponse retVal = this.EndGetScopes(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts the untyped completion state into GetScopesCompletedEventArgs for
        /// GetScopesCompleted handlers.
        /// </summary>
        private void OnGetScopesCompleted(object state) {
            if ((this.GetScopesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetScopesCompleted(this, new GetScopesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null user state.
        /// </summary>
        public void GetScopesAsync(GetScopesRequest request) {
            this.GetScopesAsync(request, null);
        }
        
        /// <summary>
        /// Lazily creates and caches the GetScopes begin, end and completion delegates, then starts
        /// the call.
        /// </summary>
        public void GetScopesAsync(GetScopesRequest request, object userState) {
            if ((this.onBeginGetScopesDelegate == null)) {
                this.onBeginGetScopesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetScopes);
            }
            if ((this.onEndGetScopesDelegate == null)) {
                this.onEndGetScopesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetScopes);
            }
            if ((this.onGetScopesCompletedDelegate == null)) {
                this.onGetScopesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetScopesCompleted);
            }
            base.InvokeAsync(this.onBeginGetScopesDelegate, new object[] {
                        request}, this.onEndGetScopesDelegate, this.onGetScopesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous call that sends the SetScopesRequest and waits for its response.
        /// </summary>
        public SetScopesResponse SetScopes(SetScopesRequest request) {
            return base.Channel.SetScopes(request);
        }
        
        /// <summary>
        /// Starts SetScopes without blocking; it must be paired with EndSetScopes.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetScopes(SetScopesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetScopes(request, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the SetScopes call started by BeginSetScopes, rethrowing any fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetScopesResponse EndSetScopes(System.IAsyncResult result) {
            return base.Channel.EndSetScopes(result);
        }
        
        /// <summary>
        /// Recovers the SetScopesRequest from slot 0 of the InvokeAsync argument array.
        /// </summary>
        private System.IAsyncResult OnBeginSetScopes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetScopesRequest request = ((SetScopesRequest)(inValues[0]));
            return this.BeginSetScopes(request, callback, asyncState);
        }
        
        /// <summary>
        /// Only the response object is returned, as element 0 of the array.
        /// </summary>
        private object[] OnEndSetScopes(System.IAsyncResult result) {
            SetScopesResponse retVal = this.EndSetScopes(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SetScopesCompleted only when at least one handler is attached; otherwise the
        /// outcome is discarded.
        /// </summary>
        private void OnSetScopesCompleted(object state) {
            if ((this.SetScopesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetScopesCompleted(this, new SetScopesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null user state variant.
        /// </summary>
        public void SetScopesAsync(SetScopesRequest request) {
            this.SetScopesAsync(request, null);
        }
        
        /// <summary>
        /// Same caching pattern as the other Async methods; the SetScopes fields belong to this
        /// operation alone and are never shared with another one.
        /// </summary>
        public void SetScopesAsync(SetScopesRequest request, object userState) {
            if ((this.onBeginSetScopesDelegate == null)) {
                this.onBeginSetScopesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetScopes);
            }
            if ((this.onEndSetScopesDelegate == null)) {
                this.onEndSetScopesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetScopes);
            }
            if ((this.onSetScopesCompletedDelegate == null)) {
                this.onSetScopesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetScopesCompleted);
            }
            base.InvokeAsync(this.onBeginSetScopesDelegate, new object[] {
                        request}, this.onEndSetScopesDelegate, this.onSetScopesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous AddScopes call passed straight to the channel.
        /// </summary>
        public AddScopesResponse AddScopes(AddScopesRequest request) {
            return base.Channel.AddScopes(request);
        }
        
        /// <summary>
        /// Begin half of AddScopes; asyncState flows back through the returned IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAddScopes(AddScopesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddScopes(request, callback, asyncState);
        }
        
        /// <summary>
        /// End half of AddScopes; it waits for completion if the call is still running.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AddScopesResponse EndAddScopes(System.IAsyncResult result) {
            return base.Channel.EndAddScopes(result);
        }
        
        /// <summary>
        /// Casts the first array element back to AddScopesRequest for BeginAddScopes.
        /// </summary>
        private System.IAsyncResult OnBeginAddScopes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            AddScopesRequest request = ((AddScopesRequest)(inValues[0]));
            return this.BeginAddScopes(request, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the AddScopes response as the only element of the result array.
        /// </summary>
        private object[] OnEndAddScopes(System.IAsyncResult result) {
            AddScopesResponse retVal = this.EndAddScopes(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Wraps Results, Error, Cancelled and UserState in AddScopesCompletedEventArgs and passes
        /// this client as sender.
        /// </summary>
        private void OnAddScopesCompleted(object state) {
            if ((this.AddScopesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.AddScopesCompleted(this, new AddScopesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Calls the full overload with a null user state.
        /// </summary>
        public void AddScopesAsync(AddScopesRequest request) {
            this.AddScopesAsync(request, null);
        }
        
        /// <summary>
        /// Creates the three AddScopes delegates once per client, then queues the call through
        /// InvokeAsync.
        /// </summary>
        public void AddScopesAsync(AddScopesRequest request, object userState) {
            if ((this.onBeginAddScopesDelegate == null)) {
                this.onBeginAddScopesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginAddScopes);
            }
            if ((this.onEndAddScopesDelegate == null)) {
                this.onEndAddScopesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndAddScopes);
            }
            if ((this.onAddScopesCompletedDelegate == null)) {
                this.onAddScopesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddScopesCompleted);
            }
            base.InvokeAsync(this.onBeginAddScopesDelegate, new object[] {
                        request}, this.onEndAddScopesDelegate, this.onAddScopesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking RemoveScopes call; faults propagate to the caller.
        /// </summary>
        public RemoveScopesResponse RemoveScopes(RemoveScopesRequest request) {
            return base.Channel.RemoveScopes(request);
        }
        
        /// <summary>
        /// Non-blocking start of RemoveScopes.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveScopes(RemoveScopesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveScopes(request, callback, asyncState);
        }
        
        /// <summary>
        /// Completes RemoveScopes using the IAsyncResult from BeginRemoveScopes.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RemoveScopesResponse EndRemoveScopes(System.IAsyncResult result) {
            return base.Channel.EndRemoveScopes(result);
        }
        
        /// <summary>
        /// Reads the RemoveScopesRequest back from index 0.
        /// </summary>
        private System.IAsyncResult OnBeginRemoveScopes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RemoveScopesRequest request = ((RemoveScopesRequest)(inValues[0]));
            return this.BeginRemoveScopes(request, callback, asyncState);
        }
        
        /// <summary>
        /// Array-wraps the response so ClientBase can pass it on as Results.
        /// </summary>
        private object[] OnEndRemoveScopes(System.IAsyncResult result) {
            RemoveScopesResponse retVal = this.EndRemoveScopes(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the captured synchronization context and skipped when nobody is listening.
        /// </summary>
        private void OnRemoveScopesCompleted(object state) {
            if ((this.RemoveScopesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveScopesCompleted(this, new RemoveScopesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null user state variant of RemoveScopesAsync.
        /// </summary>
        public void RemoveScopesAsync(RemoveScopesRequest request) {
            this.RemoveScopesAsync(request, null);
        }
        
        /// <summary>
        /// Delegates are cached per client, so the allocation cost is paid only on the first
        /// RemoveScopesAsync call.
        /// </summary>
        public void RemoveScopesAsync(RemoveScopesRequest request, object userState) {
            if ((this.onBeginRemoveScopesDelegate == null)) {
                this.onBeginRemoveScopesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginRemoveScopes);
            }
            if ((this.onEndRemoveScopesDelegate == null)) {
                this.onEndRemoveScopesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndRemoveScopes);
            }
            if ((this.onRemoveScopesCompletedDelegate == null)) {
                this.onRemoveScopesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveScopesCompleted);
            }
            base.InvokeAsync(this.onBeginRemoveScopesDelegate, new object[] {
                        request}, this.onEndRemoveScopesDelegate, this.onRemoveScopesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking query of the discovery mode.
        /// </summary>
        public GetDiscoveryModeResponse GetDiscoveryMode(GetDiscoveryModeRequest request) {
            return base.Channel.GetDiscoveryMode(request);
        }
        
        /// <summary>
        /// Starts the discovery mode query asynchronously.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDiscoveryMode(GetDiscoveryModeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDiscoveryMode(request, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the discovery mode response for a completed Begin call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetDiscoveryModeResponse EndGetDiscoveryMode(System.IAsyncResult result) {
            return base.Channel.EndGetDiscoveryMode(result);
        }
        
        /// <summary>
        /// Unpacks the request placed in the array by GetDiscoveryModeAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetDiscoveryMode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetDiscoveryModeRequest request = ((GetDiscoveryModeRequest)(inValues[0]));
            return this.BeginGetDiscoveryMode(request, callback, asyncState);
        }
        
        /// <summary>
        /// Response becomes element 0 of the result array.
        /// </summary>
        private object[] OnEndGetDiscoveryMode(System.IAsyncResult result) {
            GetDiscoveryModeResponse retVal = this.EndGetDiscoveryMode(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards the completion to GetDiscoveryModeCompleted handlers with typed arguments.
        /// </summary>
        private void OnGetDiscoveryModeCompleted(object state) {
            if ((this.GetDiscoveryModeCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDiscoveryModeCompleted(this, new GetDiscoveryModeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null user state variant.
        /// </summary>
        public void GetDiscoveryModeAsync(GetDiscoveryModeRequest request) {
            this.GetDiscoveryModeAsync(request, null);
        }
        
        /// <summary>
        /// Lazily wires the GetDiscoveryMode adapters and starts the call through ClientBase.
        /// </summary>
        public void GetDiscoveryModeAsync(GetDiscoveryModeRequest request, object userState) {
            if ((this.onBeginGetDiscoveryModeDelegate == null)) {
                this.onBeginGetDiscoveryModeDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetDiscoveryMode);
            }
            if ((this.onEndGetDiscoveryModeDelegate == null)) {
                this.onEndGetDiscoveryModeDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetDiscoveryMode);
            }
            if ((this.onGetDiscoveryModeCompletedDelegate == null)) {
                this.onGetDiscoveryModeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDiscoveryModeCompleted);
            }
            base.InvokeAsync(this.onBeginGetDiscoveryModeDelegate, new object[] {
                        request}, this.onEndGetDiscoveryModeDelegate, this.onGetDiscoveryModeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request that sets the discovery mode.
        /// </summary>
        public SetDiscoveryModeResponse SetDiscoveryMode(SetDiscoveryModeRequest request) {
            return base.Channel.SetDiscoveryMode(request);
        }
        
        /// <summary>
        /// Asynchronous start of SetDiscoveryMode.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetDiscoveryMode(SetDiscoveryModeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetDiscoveryMode(request, callback, asyncState);
        }
        
        /// <summary>
        /// Ends SetDiscoveryMode and rethrows any fault from the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetDiscoveryModeResponse EndSetDiscoveryMode(System.IAsyncResult result) {
            return base.Channel.EndSetDiscoveryMode(result);
        }
        
        /// <summary>
        /// Recovers the SetDiscoveryModeRequest from slot 0.
        /// </summary>
        private System.IAsyncResult OnBeginSetDiscoveryMode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetDiscoveryModeRequest request = ((SetDiscoveryModeRequest)(inValues[0]));
            return this.BeginSetDiscoveryMode(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the response for ClientBase.
        /// </summary>
        private object[] OnEndSetDiscoveryMode(System.IAsyncResult result) {
            SetDiscoveryModeResponse retVal = this.EndSetDiscoveryMode(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SetDiscoveryModeCompleted only when a handler is attached.
        /// </summary>
        private void OnSetDiscoveryModeCompleted(object state) {
            if ((this.SetDiscoveryModeCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetDiscoveryModeCompleted(this, new SetDiscoveryModeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null user state variant.
        /// </summary>
        public void SetDiscoveryModeAsync(SetDiscoveryModeRequest request) {
            this.SetDiscoveryModeAsync(request, null);
        }
        
        /// <summary>
        /// Caches the SetDiscoveryMode delegates on first use and reuses them afterwards.
        /// </summary>
        public void SetDiscoveryModeAsync(SetDiscoveryModeRequest request, object userState) {
            if ((this.onBeginSetDiscoveryModeDelegate == null)) {
                this.onBeginSetDiscoveryModeDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetDiscoveryMode);
            }
            if ((this.onEndSetDiscoveryModeDelegate == null)) {
                this.onEndSetDiscoveryModeDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetDiscoveryMode);
            }
            if ((this.onSetDiscoveryModeCompletedDelegate == null)) {
                this.onSetDiscoveryModeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDiscoveryModeCompleted);
            }
            base.InvokeAsync(this.onBeginSetDiscoveryModeDelegate, new object[] {
                        request}, this.onEndSetDiscoveryModeDelegate, this.onSetDiscoveryModeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking query of the remote discovery mode, forwarded to the channel.
        /// </summary>
        public GetRemoteDiscoveryModeResponse GetRemoteDiscoveryMode(GetRemoteDiscoveryModeRequest request) {
            return base.Channel.GetRemoteDiscoveryMode(request);
        }
        
        /// <summary>
        /// Non-blocking start of GetRemoteDiscoveryMode; it must be paired with
        /// EndGetRemoteDiscoveryMode.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetRemoteDiscoveryMode(
                    GetRemoteDiscoveryModeRequest request, 
                    System.AsyncCallback callback, 
                    object asyncState) {
            return base.Channel.BeginGetRemoteDiscoveryMode(request, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the remote discovery mode query.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetRemoteDiscoveryModeResponse EndGetRemoteDiscoveryMode(System.IAsyncResult result) {
            return base.Channel.EndGetRemoteDiscoveryMode(result);
        }
        
        /// <summary>
        /// Casts slot 0 of the InvokeAsync array back to GetRemoteDiscoveryModeRequest.
        /// </summary>
        private System.IAsyncResult OnBeginGetRemoteDiscoveryMode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetRemoteDiscoveryModeRequest request = ((GetRemoteDiscoveryModeRequest)(inValues[0]));
            return this.BeginGetRemoteDiscoveryMode(request, callback, asyncState);
        }
        
        /// <summary>
        /// The response becomes the only element of the result array.
        /// </summary>
        private object[] OnEndGetRemoteDiscoveryMode(System.IAsyncResult result) {
            GetRemoteDiscoveryModeResponse retVal = this.EndGetRemoteDiscoveryMode(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Passes the completion to GetRemoteDiscoveryModeCompleted handlers, with this client as
        /// sender.
        /// </summary>
        private void OnGetRemoteDiscoveryModeCompleted(object state) {
            if ((this.GetRemoteDiscoveryModeCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetRemoteDiscoveryModeCompleted(this, new GetRemoteDiscoveryModeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null user state variant.
        /// </summary>
        public void GetRemoteDiscoveryModeAsync(GetRemoteDiscoveryModeRequest request) {
            this.GetRemoteDiscoveryModeAsync(request, null);
        }
        
        /// <summary>
        /// Same lazy creation of the three delegates, followed by InvokeAsync.
        /// </summary>
        public void GetRemoteDiscoveryModeAsync(GetRemoteDiscoveryModeRequest request, object userState) {
            if ((this.onBeginGetRemoteDiscoveryModeDelegate == null)) {
                this.onBeginGetRemoteDiscoveryModeDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetRemoteDiscoveryMode);
            }
            if ((this.onEndGetRemoteDiscoveryModeDelegate == null)) {
                this.onEndGetRemoteDiscoveryModeDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetRemoteDiscoveryMode);
            }
            if ((this.onGetRemoteDiscoveryModeCompletedDelegate == null)) {
                this.onGetRemoteDiscoveryModeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRemoteDiscoveryModeCompleted);
            }
            base.InvokeAsync(this.onBeginGetRemoteDiscoveryModeDelegate, new object[] {
                        request}, this.onEndGetRemoteDiscoveryModeDelegate, this.onGetRemoteDiscoveryModeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request that sets the remote discovery mode; channel exceptions reach the
        /// caller unchanged.
        /// </summary>
        public SetRemoteDiscoveryModeResponse SetRemoteDiscoveryMode(SetRemoteDiscoveryModeRequest request) {
            return base.Channel.SetRemoteDiscoveryMode(request);
        }
        
        /// <summary>
        /// Starts SetRemoteDiscoveryMode without waiting; callback and asyncState are forwarded as
        /// given.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetRemoteDiscoveryMode(
                    SetRemoteDiscoveryModeRequest request, 
                    System.AsyncCallback callback, 
                    object asyncState) {
            return base.Channel.BeginSetRemoteDiscoveryMode(request, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes SetRemoteDiscoveryMode for the given IAsyncResult and returns its response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetRemoteDiscoveryModeResponse EndSetRemoteDiscoveryMode(System.IAsyncResult result) {
            return base.Channel.EndSetRemoteDiscoveryMode(result);
        }
        
        /// <summary>
        /// Matches BeginOperationDelegate; element 0 of inValues must be a
        /// SetRemoteDiscoveryModeRequest, or the cast throws.
        /// </summary>
        private System.IAsyncResult OnBeginSetRemoteDiscoveryMode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetRemoteDiscoveryModeRequest request = ((SetRemoteDiscoveryModeRequest)(inValues[0]));
            return this.BeginSetRemoteDiscoveryMode(request, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the response in a one-element array, the shape EndOperationDelegate requires.
        /// </summary>
        private object[] OnEndSetRemoteDiscoveryMode(System.IAsyncResult result) {
            SetRemoteDiscoveryModeResponse retVal = this.EndSetRemoteDiscoveryMode(result);
            return new object[] {
                    retVal};
        }
    }
}
