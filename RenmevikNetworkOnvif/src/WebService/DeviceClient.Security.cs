/*
 * Gives callers three ways to run each remote access-policy, certificate and
 * client-certificate-mode operation of the Device contract: a blocking call, a Begin/End pair, and
 * an event-based Async method. The blocking and Begin/End members forward straight to the channel
 * proxy that ClientBase holds. The event-based path sits on top of them. An Async method caches
 * three delegates per operation and hands them to ClientBase.InvokeAsync, which runs the private
 * OnBegin helper, then the OnEnd helper to pack the response into an object array, and finally
 * posts the OnCompleted helper that raises the operation's Completed event. The cached delegate
 * fields are instance state that every later Async call on the same client reuses.
 */
namespace Renmevik.Network.Onvif.WebService {
    public partial class DeviceClient : System.ServiceModel.ClientBase<Device>, Device {
        /// <summary>
        /// Starts the event-based remove-filter call and returns at once. The outcome arrives later
        /// through the completed callback, and userState is handed back unchanged so a caller can
        /// tell overlapping calls apart.
        /// </summary>
        public void RemoveIPAddressFilterAsync(RemoveIPAddressFilterRequest request, object userState) {
            // Each of the three delegates is built only on the first call and kept in a field, so
            // repeated calls reuse the same instances instead of allocating new ones.
            if ((this.onBeginRemoveIPAddressFilterDelegate == null)) {
                this.onBeginRemoveIPAddressFilterDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginRemoveIPAddressFilter);
            }
            if ((this.onEndRemoveIPAddressFilterDelegate == null)) {
                this.onEndRemoveIPAddressFilterDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndRemoveIPAddressFilter);
            }
            // SendOrPostCallback is the shape ClientBase needs for the final step. ClientBase
            // posts it through the synchronization context captured when the call started, so a
            // caller on a UI thread sees the result on that thread.
            if ((this.onRemoveIPAddressFilterCompletedDelegate == null)) {
                this.onRemoveIPAddressFilterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveIPAddressFilterCompleted);
            }
            // The request travels inside a one-element array, and the OnBegin helper reads it back
            // from index 0, so the count and order here must match that helper.
            base.InvokeAsync(this.onBeginRemoveIPAddressFilterDelegate, new object[] {
                        request}, this.onEndRemoveIPAddressFilterDelegate, this.onRemoveIPAddressFilterCompletedDelegate, userState);
        }
        /// <summary>
        /// Blocks the calling thread until the device answers. Faults and communication failures
        /// surface as exceptions from the channel call, not as a special return value.
        /// </summary>
        public  GetAccessPolicyResponse GetAccessPolicy(GetAccessPolicyRequest request) {
            return base.Channel.GetAccessPolicy(request);
        }

        /// <summary>
        /// The attribute marks this member as advanced for code editors. A caller who starts a call
        /// here must later pass the returned IAsyncResult to EndGetAccessPolicy to get the response
        /// and release the call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAccessPolicy(GetAccessPolicyRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAccessPolicy(request, callback, asyncState);
        }

        /// <summary>
        /// If the call has not finished yet, this waits for it. It then returns the response or
        /// rethrows the failure. The IAsyncResult must come from BeginGetAccessPolicy on this same
        /// channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAccessPolicyResponse EndGetAccessPolicy(System.IAsyncResult result) {
            return base.Channel.EndGetAccessPolicy(result);
        }
        
        /// <summary>
        /// Adapter with the BeginOperationDelegate shape. InvokeAsync supplies the argument array
        /// built in GetAccessPolicyAsync, and the callback it passes is what later leads to
        /// OnEndGetAccessPolicy.
        /// </summary>
        private System.IAsyncResult OnBeginGetAccessPolicy(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetAccessPolicyRequest inValue = ((GetAccessPolicyRequest)(inValues[0]));
            // Calling through the Device interface reaches the public BeginGetAccessPolicy above,
            // so the event path and the Begin/End path end in one and the same channel call.
            return ((Device)(this)).BeginGetAccessPolicy(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Runs once the channel call finishes. If EndGetAccessPolicy throws, ClientBase catches
        /// the exception and reports it as the Error of the completed event, so it is not thrown to
        /// the caller of GetAccessPolicyAsync.
        /// </summary>
        private object[] OnEndGetAccessPolicy(System.IAsyncResult result) {
            GetAccessPolicyResponse retVal = ((Device)(this)).EndGetAccessPolicy(result);
            // Wrapping the response as the only element produces the Results array that ClientBase
            // passes on to OnGetAccessPolicyCompleted.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Receives the InvokeAsyncCompletedEventArgs that ClientBase posted. If nothing is
        /// subscribed to GetAccessPolicyCompleted, the outcome is dropped without notice, including
        /// any error.
        /// </summary>
        private void OnGetAccessPolicyCompleted(object state) {
            if ((this.GetAccessPolicyCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                // Copies results, error, the cancellation flag and user state into the
                // operation-specific args type, so handlers get a typed response instead of an
                // object array.
                this.GetAccessPolicyCompleted(this, new GetAccessPolicyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as user state. Callers that run several GetAccessPolicy calls at once then
        /// cannot tell their completions apart by state.
        /// </summary>
        public void GetAccessPolicyAsync(GetAccessPolicyRequest request) {
            this.GetAccessPolicyAsync(request, null);
        }
        
        /// <summary>
        /// Caches the begin, end and completed delegates for this operation, then queues the call
        /// through InvokeAsync and returns without waiting.
        /// </summary>
        public void GetAccessPolicyAsync(GetAccessPolicyRequest request, object userState) {
            if ((this.onBeginGetAccessPolicyDelegate == null)) {
                this.onBeginGetAccessPolicyDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetAccessPolicy);
            }
            if ((this.onEndGetAccessPolicyDelegate == null)) {
                this.onEndGetAccessPolicyDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetAccessPolicy);
            }
            if ((this.onGetAccessPolicyCompletedDelegate == null)) {
                this.onGetAccessPolicyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAccessPolicyCompleted);
            }
            base.InvokeAsync(this.onBeginGetAccessPolicyDelegate, new object[] {
                        request}, this.onEndGetAccessPolicyDelegate, this.onGetAccessPolicyCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the policy change synchronously and returns the response the channel deserialised.
        /// A fault from the device becomes an exception here.
        /// </summary>
        public  SetAccessPolicyResponse SetAccessPolicy(SetAccessPolicyRequest request) {
            return base.Channel.SetAccessPolicy(request);
        }
        
        /// <summary>
        /// The raw Begin/End path does not marshal the callback to the caller's synchronization
        /// context. Use SetAccessPolicyAsync if the result must arrive on a UI thread.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetAccessPolicy(SetAccessPolicyRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetAccessPolicy(request, callback, asyncState);
        }
        
        /// <summary>
        /// Usually called from the callback given to BeginSetAccessPolicy. Calling it before the
        /// call completes blocks the thread until the call ends.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetAccessPolicyResponse EndSetAccessPolicy(System.IAsyncResult result) {
            return base.Channel.EndSetAccessPolicy(result);
        }
        
        /// <summary>
        /// The cast holds because SetAccessPolicyAsync builds this array with its request at index
        /// 0. A null request passes the cast unchanged.
        /// </summary>
        private System.IAsyncResult OnBeginSetAccessPolicy(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetAccessPolicyRequest inValue = ((SetAccessPolicyRequest)(inValues[0]));
            return ((Device)(this)).BeginSetAccessPolicy(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// The one-element array is the only place the response is held between the end step and
        /// the posted completion step.
        /// </summary>
        private object[] OnEndSetAccessPolicy(System.IAsyncResult result) {
            SetAccessPolicyResponse retVal = ((Device)(this)).EndSetAccessPolicy(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs on the context captured when SetAccessPolicyAsync was called. If that call came
        /// from a UI thread, handlers of SetAccessPolicyCompleted can touch UI state directly.
        /// </summary>
        private void OnSetAccessPolicyCompleted(object state) {
            if ((this.SetAccessPolicyCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetAccessPolicyCompleted(this, new SetAccessPolicyCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetAccessPolicyAsync(SetAccessPolicyRequest request) {
            this.SetAccessPolicyAsync(request, null);
        }
        
        /// <summary>
        /// Because of the null checks, setup runs once per client instance. After that, each call
        /// only allocates the argument array before handing off to InvokeAsync.
        /// </summary>
        public void SetAccessPolicyAsync(SetAccessPolicyRequest request, object userState) {
            if ((this.onBeginSetAccessPolicyDelegate == null)) {
                this.onBeginSetAccessPolicyDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetAccessPolicy);
            }
            if ((this.onEndSetAccessPolicyDelegate == null)) {
                this.onEndSetAccessPolicyDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetAccessPolicy);
            }
            if ((this.onSetAccessPolicyCompletedDelegate == null)) {
                this.onSetAccessPolicyCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAccessPolicyCompleted);
            }
            base.InvokeAsync(this.onBeginSetAccessPolicyDelegate, new object[] {
                        request}, this.onEndSetAccessPolicyDelegate, this.onSetAccessPolicyCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking form of certificate creation. It goes straight to the channel without the
        /// delegate caching used by the event-based path.
        /// </summary>
        public  CreateCertificateResponse CreateCertificate(CreateCertificateRequest request) {
            return base.Channel.CreateCertificate(request);
        }
        
        /// <summary>
        /// Returns the IAsyncResult from the channel unchanged. The caller owns it and must end it
        /// with EndCreateCertificate exactly once.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateCertificate(CreateCertificateRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateCertificate(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public CreateCertificateResponse EndCreateCertificate(System.IAsyncResult result) {
            return base.Channel.EndCreateCertificate(result);
        }
        
        /// <summary>
        /// Invoked only by InvokeAsync with the array built in CreateCertificateAsync, so inValues
        /// always has one element of the expected type.
        /// </summary>
        private System.IAsyncResult OnBeginCreateCertificate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            CreateCertificateRequest inValue = ((CreateCertificateRequest)(inValues[0]));
            return ((Device)(this)).BeginCreateCertificate(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// ClientBase calls this from its completion callback. If the channel finished
        /// synchronously, ClientBase calls it on the calling thread inside InvokeAsync.
        /// </summary>
        private object[] OnEndCreateCertificate(System.IAsyncResult result) {
            CreateCertificateResponse retVal = ((Device)(this)).EndCreateCertificate(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Handlers should check Error before reading the response. When the end step failed,
        /// ClientBase supplies null Results.
        /// </summary>
        private void OnCreateCertificateCompleted(object state) {
            if ((this.CreateCertificateCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateCertificateCompleted(this, new CreateCertificateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateCertificateAsync(CreateCertificateRequest request) {
            this.CreateCertificateAsync(request, null);
        }
        
        /// <summary>
        /// If starting the call throws, InvokeAsync reports the exception through
        /// OnCreateCertificateCompleted, so this method does not throw it to its caller.
        /// </summary>
        public void CreateCertificateAsync(CreateCertificateRequest request, object userState) {
            if ((this.onBeginCreateCertificateDelegate == null)) {
                this.onBeginCreateCertificateDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginCreateCertificate);
            }
            if ((this.onEndCreateCertificateDelegate == null)) {
                this.onEndCreateCertificateDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndCreateCertificate);
            }
            if ((this.onCreateCertificateCompletedDelegate == null)) {
                this.onCreateCertificateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateCertificateCompleted);
            }
            base.InvokeAsync(this.onBeginCreateCertificateDelegate, new object[] {
                        request}, this.onEndCreateCertificateDelegate, this.onCreateCertificateCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Returns the certificate list as one response object, holding the calling thread until
        /// the whole reply has been received.
        /// </summary>
        public  GetCertificatesResponse GetCertificates(GetCertificatesRequest request) {
            return base.Channel.GetCertificates(request);
        }
        
        /// <summary>
        /// Begin and End must be paired on the same client. Mixing this IAsyncResult with the
        /// event-based path is not supported by this code.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCertificates(GetCertificatesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCertificates(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetCertificatesResponse EndGetCertificates(System.IAsyncResult result) {
            return base.Channel.EndGetCertificates(result);
        }
        
        /// <summary>
        /// Rebuilds the typed request from the untyped array that ClientBase carries through its
        /// generic async plumbing.
        /// </summary>
        private System.IAsyncResult OnBeginGetCertificates(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetCertificatesRequest inValue = ((GetCertificatesRequest)(inValues[0]));
            return ((Device)(this)).BeginGetCertificates(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// The response object is forwarded without inspection. Any interpretation of its contents
        /// is left to the completed-event handlers.
        /// </summary>
        private object[] OnEndGetCertificates(System.IAsyncResult result) {
            GetCertificatesResponse retVal = ((Device)(this)).EndGetCertificates(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Does nothing when no handler is attached. The request still went to the device, but the
        /// caller never learns the result.
        /// </summary>
        private void OnGetCertificatesCompleted(object state) {
            if ((this.GetCertificatesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCertificatesCompleted(this, new GetCertificatesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCertificatesAsync(GetCertificatesRequest request) {
            this.GetCertificatesAsync(request, null);
        }
        
        /// <summary>
        /// Overlapping GetCertificatesAsync calls share the cached delegates. ClientBase keeps each
        /// call's own context, including the userState passed here.
        /// </summary>
        public void GetCertificatesAsync(GetCertificatesRequest request, object userState) {
            if ((this.onBeginGetCertificatesDelegate == null)) {
                this.onBeginGetCertificatesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetCertificates);
            }
            if ((this.onEndGetCertificatesDelegate == null)) {
                this.onEndGetCertificatesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetCertificates);
            }
            if ((this.onGetCertificatesCompletedDelegate == null)) {
                this.onGetCertificatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCertificatesCompleted);
            }
            base.InvokeAsync(this.onBeginGetCertificatesDelegate, new object[] {
                        request}, this.onEndGetCertificatesDelegate, this.onGetCertificatesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous status query. It blocks for the round trip and surfaces any failure as an
        /// exception.
        /// </summary>
        public  GetCertificatesStatusResponse GetCertificatesStatus(GetCertificatesStatusRequest request) {
            return base.Channel.GetCertificatesStatus(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCertificatesStatus(GetCertificatesStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCertificatesStatus(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetCertificatesStatusResponse EndGetCertificatesStatus(System.IAsyncResult result) {
            return base.Channel.EndGetCertificatesStatus(result);
        }
        
        /// <summary>
        /// Because InvokeAsync calls this, an exception thrown while starting the channel call
        /// reaches the completed event as Error instead of the caller of
        /// GetCertificatesStatusAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetCertificatesStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetCertificatesStatusRequest inValue = ((GetCertificatesStatusRequest)(inValues[0]));
            return ((Device)(this)).BeginGetCertificatesStatus(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the status response in slot 0, the only slot the completed handler receives.
        /// </summary>
        private object[] OnEndGetCertificatesStatus(System.IAsyncResult result) {
            GetCertificatesStatusResponse retVal = ((Device)(this)).EndGetCertificatesStatus(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// The cast matches because ClientBase passes the InvokeAsyncCompletedEventArgs it built as
        /// the SendOrPostCallback state.
        /// </summary>
        private void OnGetCertificatesStatusCompleted(object state) {
            if ((this.GetCertificatesStatusCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCertificatesStatusCompleted(this, new GetCertificatesStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCertificatesStatusAsync(GetCertificatesStatusRequest request) {
            this.GetCertificatesStatusAsync(request, null);
        }
        
        /// <summary>
        /// The same lazily cached trio as for the other operations. Only the request type and the
        /// target helpers differ.
        /// </summary>
        public void GetCertificatesStatusAsync(GetCertificatesStatusRequest request, object userState) {
            if ((this.onBeginGetCertificatesStatusDelegate == null)) {
                this.onBeginGetCertificatesStatusDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetCertificatesStatus);
            }
            if ((this.onEndGetCertificatesStatusDelegate == null)) {
                this.onEndGetCertificatesStatusDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetCertificatesStatus);
            }
            if ((this.onGetCertificatesStatusCompletedDelegate == null)) {
                this.onGetCertificatesStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCertificatesStatusCompleted);
            }
            base.InvokeAsync(this.onBeginGetCertificatesStatusDelegate, new object[] {
                        request}, this.onEndGetCertificatesStatusDelegate, this.onGetCertificatesStatusCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Pushes status changes synchronously. Whatever the device does with the request is known
        /// only from the response or a thrown fault.
        /// </summary>
        public  SetCertificatesStatusResponse SetCertificatesStatus(SetCertificatesStatusRequest request) {
            return base.Channel.SetCertificatesStatus(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetCertificatesStatus(SetCertificatesStatusRequest request, System.AsyncCallback callback, object asyncState) {
            // Returns at once with a pending IAsyncResult. Success or failure is known only after
            // EndSetCertificatesStatus is called.
            return base.Channel.BeginSetCertificatesStatus(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetCertificatesStatusResponse EndSetCertificatesStatus(System.IAsyncResult result) {
            return base.Channel.EndSetCertificatesStatus(result);
        }
        
        /// <summary>
        /// InvalidCastException would follow if the array held anything but a
        /// SetCertificatesStatusRequest. The only builder, SetCertificatesStatusAsync, rules that
        /// out.
        /// </summary>
        private System.IAsyncResult OnBeginSetCertificatesStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetCertificatesStatusRequest inValue = ((SetCertificatesStatusRequest)(inValues[0]));
            return ((Device)(this)).BeginSetCertificatesStatus(inValue, callback, asyncState);
        }
        
        private object[] OnEndSetCertificatesStatus(System.IAsyncResult result) {
            SetCertificatesStatusResponse retVal = ((Device)(this)).EndSetCertificatesStatus(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SetCertificatesStatusCompleted once per finished call, with the cancellation flag
        /// and user state passed through unchanged.
        /// </summary>
        private void OnSetCertificatesStatusCompleted(object state) {
            if ((this.SetCertificatesStatusCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.SetCertificatesStatusCompleted(this, new SetCertificatesStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetCertificatesStatusAsync(SetCertificatesStatusRequest request) {
            this.SetCertificatesStatusAsync(request, null);
        }
        
        /// <summary>
        /// Returns before the device replies. The request object must not be changed until the
        /// completed event fires, because it is still referenced by the queued call.
        /// </summary>
        public void SetCertificatesStatusAsync(SetCertificatesStatusRequest request, object userState) {
            if ((this.onBeginSetCertificatesStatusDelegate == null)) {
                this.onBeginSetCertificatesStatusDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginSetCertificatesStatus);
            }
            if ((this.onEndSetCertificatesStatusDelegate == null)) {
                this.onEndSetCertificatesStatusDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndSetCertificatesStatus);
            }
            if ((this.onSetCertificatesStatusCompletedDelegate == null)) {
                this.onSetCertificatesStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetCertificatesStatusCompleted);
            }
            base.InvokeAsync(this.onBeginSetCertificatesStatusDelegate, new object[] {
                        request}, this.onEndSetCertificatesStatusDelegate, this.onSetCertificatesStatusCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking delete. It returns only after the device has answered or the channel has
        /// thrown.
        /// </summary>
        public  DeleteCertificatesResponse DeleteCertificates(DeleteCertificatesRequest request) {
            return base.Channel.DeleteCertificates(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteCertificates(DeleteCertificatesRequest request, System.AsyncCallback callback, object asyncState) {
            // Starts the delete on the channel and returns the IAsyncResult, which stays the
            // caller's handle to this particular call.
            return base.Channel.BeginDeleteCertificates(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DeleteCertificatesResponse EndDeleteCertificates(System.IAsyncResult result) {
            return base.Channel.EndDeleteCertificates(result);
        }
        
        /// <summary>
        /// Unpacks the request and starts the call through the interface, so the same public
        /// BeginDeleteCertificates is used on every path.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteCertificates(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DeleteCertificatesRequest inValue = ((DeleteCertificatesRequest)(inValues[0]));
            return ((Device)(this)).BeginDeleteCertificates(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// If EndDeleteCertificates rethrows a device fault, this method never returns an array and
        /// ClientBase records the exception instead.
        /// </summary>
        private object[] OnEndDeleteCertificates(System.IAsyncResult result) {
            DeleteCertificatesResponse retVal = ((Device)(this)).EndDeleteCertificates(result);
            return new object[] {
                    retVal};
        }
        
        private void OnDeleteCertificatesCompleted(object state) {
            if ((this.DeleteCertificatesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteCertificatesCompleted(this, new DeleteCertificatesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload for callers that need no state. It forwards with null to the full overload
        /// below.
        /// </summary>
        public void DeleteCertificatesAsync(DeleteCertificatesRequest request) {
            this.DeleteCertificatesAsync(request, null);
        }
        
        /// <summary>
        /// The delegates are created once per client on first use. A later call only builds the
        /// argument array before queueing.
        /// </summary>
        public void DeleteCertificatesAsync(DeleteCertificatesRequest request, object userState) {
            if ((this.onBeginDeleteCertificatesDelegate == null)) {
                this.onBeginDeleteCertificatesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginDeleteCertificates);
            }
            if ((this.onEndDeleteCertificatesDelegate == null)) {
                this.onEndDeleteCertificatesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndDeleteCertificates);
            }
            if ((this.onDeleteCertificatesCompletedDelegate == null)) {
                this.onDeleteCertificatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteCertificatesCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteCertificatesDelegate, new object[] {
                        request}, this.onEndDeleteCertificatesDelegate, this.onDeleteCertificatesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous request for certificate-signing data. The response arrives in one object, or
        /// a fault is thrown.
        /// </summary>
        public  GetPkcs10RequestResponse GetPkcs10Request(GetPkcs10RequestRequest request) {
            return base.Channel.GetPkcs10Request(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPkcs10Request(GetPkcs10RequestRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPkcs10Request(request, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the call started by BeginGetPkcs10Request and hands back its typed response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetPkcs10RequestResponse EndGetPkcs10Request(System.IAsyncResult result) {
            return base.Channel.EndGetPkcs10Request(result);
        }
        
        /// <summary>
        /// Keeps the BeginOperationDelegate signature required by InvokeAsync, which knows nothing
        /// about the concrete request type.
        /// </summary>
        private System.IAsyncResult OnBeginGetPkcs10Request(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetPkcs10RequestRequest inValue = ((GetPkcs10RequestRequest)(inValues[0]));
            return ((Device)(this)).BeginGetPkcs10Request(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetPkcs10Request(System.IAsyncResult result) {
            GetPkcs10RequestResponse retVal = ((Device)(this)).EndGetPkcs10Request(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Fires GetPkcs10RequestCompleted on the captured context. Error and Results are mutually
        /// informative: when Error is set, no response is available.
        /// </summary>
        private void OnGetPkcs10RequestCompleted(object state) {
            if ((this.GetPkcs10RequestCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPkcs10RequestCompleted(this, new GetPkcs10RequestCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPkcs10RequestAsync(GetPkcs10RequestRequest request) {
            this.GetPkcs10RequestAsync(request, null);
        }
        
        /// <summary>
        /// The userState given here is returned in the completed event args, so concurrent requests
        /// can be matched to their results.
        /// </summary>
        public void GetPkcs10RequestAsync(GetPkcs10RequestRequest request, object userState) {
            if ((this.onBeginGetPkcs10RequestDelegate == null)) {
                this.onBeginGetPkcs10RequestDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetPkcs10Request);
            }
            if ((this.onEndGetPkcs10RequestDelegate == null)) {
                this.onEndGetPkcs10RequestDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetPkcs10Request);
            }
            if ((this.onGetPkcs10RequestCompletedDelegate == null)) {
                this.onGetPkcs10RequestCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPkcs10RequestCompleted);
            }
            base.InvokeAsync(this.onBeginGetPkcs10RequestDelegate, new object[] {
                        request}, this.onEndGetPkcs10RequestDelegate, this.onGetPkcs10RequestCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous upload. The request object is serialised and sent on this thread before the
        /// call returns.
        /// </summary>
        public  LoadCertificatesResponse LoadCertificates(LoadCertificatesRequest request) {
            return base.Channel.LoadCertificates(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadCertificates(LoadCertificatesRequest request, System.AsyncCallback callback, object asyncState) {
            // Begin side of the load operation. It returns as soon as the channel has accepted the
            // call.
            return base.Channel.BeginLoadCertificates(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public LoadCertificatesResponse EndLoadCertificates(System.IAsyncResult result) {
            return base.Channel.EndLoadCertificates(result);
        }
        
        /// <summary>
        /// The request was boxed into object[] by LoadCertificatesAsync and is unboxed here before
        /// being sent through the Device interface.
        /// </summary>
        private System.IAsyncResult OnBeginLoadCertificates(object[] inValues, System.AsyncCallback callback, object asyncState) {
            LoadCertificatesRequest inValue = ((LoadCertificatesRequest)(inValues[0]));
            return ((Device)(this)).BeginLoadCertificates(inValue, callback, asyncState);
        }
        
        private object[] OnEndLoadCertificates(System.IAsyncResult result) {
            LoadCertificatesResponse retVal = ((Device)(this)).EndLoadCertificates(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Marshals the raw ClientBase result into LoadCertificatesCompletedEventArgs, so
        /// subscribers never handle the untyped array themselves.
        /// </summary>
        private void OnLoadCertificatesCompleted(object state) {
            if ((this.LoadCertificatesCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadCertificatesCompleted(this, new LoadCertificatesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadCertificatesAsync(LoadCertificatesRequest request) {
            this.LoadCertificatesAsync(request, null);
        }
        
        /// <summary>
        /// Queues the upload and returns at once. The result, including any fault from the device,
        /// arrives only through LoadCertificatesCompleted.
        /// </summary>
        public void LoadCertificatesAsync(LoadCertificatesRequest request, object userState) {
            if ((this.onBeginLoadCertificatesDelegate == null)) {
                this.onBeginLoadCertificatesDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginLoadCertificates);
            }
            if ((this.onEndLoadCertificatesDelegate == null)) {
                this.onEndLoadCertificatesDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndLoadCertificates);
            }
            if ((this.onLoadCertificatesCompletedDelegate == null)) {
                this.onLoadCertificatesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadCertificatesCompleted);
            }
            base.InvokeAsync(this.onBeginLoadCertificatesDelegate, new object[] {
                        request}, this.onEndLoadCertificatesDelegate, this.onLoadCertificatesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Reads the client certificate mode synchronously over the shared channel.
        /// </summary>
        public  GetClientCertificateModeResponse GetClientCertificateMode(GetClientCertificateModeRequest request) {
            return base.Channel.GetClientCertificateMode(request);
        }
        
        /// <summary>
        /// Starts the mode query. The callback and asyncState are passed straight through to the
        /// channel's own async call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetClientCertificateMode(GetClientCertificateModeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetClientCertificateMode(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetClientCertificateModeResponse EndGetClientCertificateMode(System.IAsyncResult result) {
            return base.Channel.EndGetClientCertificateMode(result);
        }
        
        /// <summary>
        /// Entry point that InvokeAsync uses for the mode query. It expects exactly the one-element
        /// array built by GetClientCertificateModeAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetClientCertificateMode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetClientCertificateModeRequest inValue = ((GetClientCertificateModeRequest)(inValues[0]));
            return ((Device)(this)).BeginGetClientCertificateMode(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the mode response into the single-element array that ClientBase later exposes as
        /// Results.
        /// </summary>
        private object[] OnEndGetClientCertificateMode(System.IAsyncResult result) {
            GetClientCertificateModeResponse retVal = ((Device)(this)).EndGetClientCertificateMode(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts the posted state to InvokeAsyncCompletedEventArgs and forwards it as
        /// GetClientCertificateModeCompletedEventArgs, but only when a handler is attached.
        /// </summary>
        private void OnGetClientCertificateModeCompleted(object state) {
            if ((this.GetClientCertificateModeCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                this.GetClientCertificateModeCompleted(this, new GetClientCertificateModeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetClientCertificateModeAsync(GetClientCertificateModeRequest request) {
            this.GetClientCertificateModeAsync(request, null);
        }
        
        /// <summary>
        /// The same lazy-cache-then-queue sequence as the other Async methods. The fields it fills
        /// are reused by every later mode query on this client.
        /// </summary>
        public void GetClientCertificateModeAsync(GetClientCertificateModeRequest request, object userState) {
            if ((this.onBeginGetClientCertificateModeDelegate == null)) {
                this.onBeginGetClientCertificateModeDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetClientCertificateMode);
            }
            if ((this.onEndGetClientCertificateModeDelegate == null)) {
                this.onEndGetClientCertificateModeDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetClientCertificateMode);
            }
            if ((this.onGetClientCertificateModeCompletedDelegate == null)) {
                this.onGetClientCertificateModeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetClientCertificateModeCompleted);
            }
            base.InvokeAsync(this.onBeginGetClientCertificateModeDelegate, new object[] {
                        request}, this.onEndGetClientCertificateModeDelegate, this.onGetClientCertificateModeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Changes the client certificate mode synchronously. The call blocks until the device
        /// confirms or a fault is thrown.
        /// </summary>
        public  SetClientCertificateModeResponse SetClientCertificateMode(SetClientCertificateModeRequest request) {
            return base.Channel.SetClientCertificateMode(request);
        }
        
        /// <summary>
        /// Asynchronous start of the mode change. It must be paired with
        /// EndSetClientCertificateMode to obtain the outcome.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetClientCertificateMode(SetClientCertificateModeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetClientCertificateMode(request, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the response of the pending mode change, or rethrows its failure, once the
        /// channel call has finished.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetClientCertificateModeResponse EndSetClientCertificateMode(System.IAsyncResult result) {
            return base.Channel.EndSetClientCertificateMode(result);
        }
        
        /// <summary>
        /// Adapter in BeginOperationDelegate form. Index 0 of inValues is where the request for the
        /// mode change is expected.
        /// </summary>
        private System.IAsyncResult OnBeginSetClientCertificateMode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetClientCertificateModeRequest inValue = ((SetClientCertificateModeRequest)(inValues[0]));
            return ((Device)(this)).BeginSetClientCertificateMode(inValue, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the mode-change response as the only element of the array, matching the Results
        /// layout that ClientBase hands on to a completion step.
        /// </summary>
        private object[] OnEndSetClientCertificateMode(System.IAsyncResult result) {
            SetClientCertificateModeResponse retVal = ((Device)(this)).EndSetClientCertificateMode(result);
            return new object[] {
                    retVal};
        }
    }
}
