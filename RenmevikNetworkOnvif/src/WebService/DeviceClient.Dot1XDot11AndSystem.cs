/*
 * Client proxy operations for a group of SOAP device calls, each offered in three ways: a blocking
 * call that goes straight to the base class channel, a Begin/End pair in the IAsyncResult pattern,
 * and an event-based Async method. The event-based path runs through ClientBase.InvokeAsync: it
 * calls an OnBegin helper that unpacks the request from an object array, then an OnEnd helper that
 * packs the response back into one, and finally posts an On...Completed helper that raises the
 * matching public event. The three helper delegates for each operation live in instance fields
 * that are created on first use and reused afterwards. A nested partial channel class derives from
 * ChannelBase for the same Device contract and only hands the owning client to its base
 * constructor.
 */
namespace Renmevik.Network.Onvif.WebService {
    public partial class DeviceClient : System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>, Renmevik.Network.Onvif.WebService.Device {
        
        /// <summary>
        /// Runs as the SendOrPostCallback that InvokeAsync posts when SetDot1XConfiguration
        /// finishes. It is posted through the operation context captured at the time of the Async
        /// call, so handlers run on that caller's synchronization context (for example a UI thread)
        /// when one existed.
        /// </summary>
        private void OnSetDot1XConfigurationCompleted(object state) {
            // With no subscriber the outcome, including any error, is dropped without notice.
            if ((this.SetDot1XConfigurationCompleted != null)) {
                // InvokeAsync always hands this callback its own InvokeAsyncCompletedEventArgs, so
                // the cast holds. It carries the array returned by the OnEnd helper, the exception
                // if Begin or End threw, the cancellation flag and the caller's userState.
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs)(state));
                // The fields are forwarded unchanged. When the call failed, Error is set and
                // Results holds no response array, so handlers must check Error before they read a
                // result.
                this.SetDot1XConfigurationCompleted(this, new SetDot1XConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState, so completions from two overlapping calls made through this
        /// overload cannot be told apart by UserState.
        /// </summary>
        public void SetDot1XConfigurationAsync(SetDot1XConfigurationRequest request) {
            this.SetDot1XConfigurationAsync(request, null);
        }
        
        /// <summary>
        /// Starts SetDot1XConfiguration without blocking and returns at once. The outcome is
        /// reported only through the SetDot1XConfigurationCompleted event.
        /// </summary>
        public void SetDot1XConfigurationAsync(SetDot1XConfigurationRequest request, object userState) {
            // The three delegates are built on the first call and cached in fields, so repeated
            // calls reuse the same instances instead of allocating new ones.
            if ((this.onBeginSetDot1XConfigurationDelegate == null)) {
                // InvokeAsync calls this begin adapter first, with the object array built below.
                this.onBeginSetDot1XConfigurationDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.BeginOperationDelegate(this.OnBeginSetDot1XConfiguration);
            }
            if ((this.onEndSetDot1XConfigurationDelegate == null)) {
                // InvokeAsync calls this end adapter when the channel signals completion; what it
                // returns becomes Results.
                this.onEndSetDot1XConfigurationDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.EndOperationDelegate(this.OnEndSetDot1XConfiguration);
            }
            if ((this.onSetDot1XConfigurationCompletedDelegate == null)) {
                // This callback is posted last, after the end adapter has run or thrown.
                this.onSetDot1XConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetDot1XConfigurationCompleted);
            }
            // The request is boxed into a one-element array because InvokeAsync is untyped. The
            // begin adapter reads it back from index 0, so the length and order here must match
            // that adapter. For example, a call with (req, 7) gives inValues = { req }, and the
            // completed event later reports UserState = 7.
            base.InvokeAsync(this.onBeginSetDot1XConfigurationDelegate, new object[] {
                        request}, this.onEndSetDot1XConfigurationDelegate, this.onSetDot1XConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call: sends the request over the base class channel and returns the device's
        /// reply, or lets the channel's exception propagate to the caller.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.GetDot1XConfigurationResponse GetDot1XConfiguration(Renmevik.Network.Onvif.WebService.GetDot1XConfigurationRequest request) {
            return base.Channel.GetDot1XConfiguration(request);
        }
        
        /// <summary>
        /// The Advanced browsable state hides this from ordinary member listings. It starts the
        /// call on the channel and returns an IAsyncResult that must later be passed to
        /// EndGetDot1XConfiguration.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDot1XConfiguration(Renmevik.Network.Onvif.WebService.GetDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            // callback and asyncState go straight to the channel. This method does not marshal the
            // callback back to the caller's context.
            return base.Channel.BeginGetDot1XConfiguration(request, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes a call started by BeginGetDot1XConfiguration and must receive that method's
        /// IAsyncResult. A fault returned by the service surfaces here as an exception.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.GetDot1XConfigurationResponse EndGetDot1XConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetDot1XConfiguration(result);
        }
        
        /// <summary>
        /// Matches BeginOperationDelegate. InvokeAsync supplies the array from
        /// GetDot1XConfigurationAsync along with its own callback and state, which must be passed
        /// on unchanged so that InvokeAsync can later run the end adapter.
        /// </summary>
        private System.IAsyncResult OnBeginGetDot1XConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Index 0 is the only slot the Async method fills, and the cast fails if another type
            // was placed there.
            Renmevik.Network.Onvif.WebService.GetDot1XConfigurationRequest request058 = ((Renmevik.Network.Onvif.WebService.GetDot1XConfigurationRequest)(inValues[0]));
            return this.BeginGetDot1XConfiguration(request058, callback, asyncState);
        }
        
        /// <summary>
        /// Matches EndOperationDelegate. Exceptions thrown by the End call are caught by
        /// InvokeAsync and reported as Error instead of reaching the caller.
        /// </summary>
        private object[] OnEndGetDot1XConfiguration(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.GetDot1XConfigurationResponse retVal = this.EndGetDot1XConfiguration(result);
            // The completed event args read the response from this single slot, so it must stay at
            // index 0.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Posted completion for GetDot1XConfiguration. It runs on the context captured when
        /// GetDot1XConfigurationAsync was called.
        /// </summary>
        private void OnGetDot1XConfigurationCompleted(object state) {
            // Without a handler the response is discarded.
            if ((this.GetDot1XConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs)(state));
                // Wraps the base class args in the typed args for this operation, carrying over
                // the result array, error, cancellation flag and userState as they are.
                this.GetDot1XConfigurationCompleted(this, new GetDot1XConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null-userState overload of the method below.
        /// </summary>
        public void GetDot1XConfigurationAsync(GetDot1XConfigurationRequest request) {
            this.GetDot1XConfigurationAsync(request, null);
        }
        
        /// <summary>
        /// Returns right after queuing the call. The response, or the error, arrives through
        /// GetDot1XConfigurationCompleted.
        /// </summary>
        public void GetDot1XConfigurationAsync(GetDot1XConfigurationRequest request, object userState) {
            // These three fields are filled once on first use and then kept for the life of the
            // client.
            if ((this.onBeginGetDot1XConfigurationDelegate == null)) {
                this.onBeginGetDot1XConfigurationDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.BeginOperationDelegate(this.OnBeginGetDot1XConfiguration);
            }
            if ((this.onEndGetDot1XConfigurationDelegate == null)) {
                this.onEndGetDot1XConfigurationDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.EndOperationDelegate(this.OnEndGetDot1XConfiguration);
            }
            if ((this.onGetDot1XConfigurationCompletedDelegate == null)) {
                this.onGetDot1XConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDot1XConfigurationCompleted);
            }
            // Packs the request at index 0, where OnBeginGetDot1XConfiguration expects it.
            base.InvokeAsync(this.onBeginGetDot1XConfigurationDelegate, new object[] {
                        request}, this.onEndGetDot1XConfigurationDelegate, this.onGetDot1XConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking request over the channel. The call waits until the device replies or the
        /// channel throws.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.GetDot1XConfigurationsResponse GetDot1XConfigurations(Renmevik.Network.Onvif.WebService.GetDot1XConfigurationsRequest request) {
            return base.Channel.GetDot1XConfigurations(request);
        }
        
        /// <summary>
        /// Begin half of the IAsyncResult pattern for GetDot1XConfigurations. Each Begin must be
        /// paired with exactly one EndGetDot1XConfigurations on the returned result.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDot1XConfigurations(Renmevik.Network.Onvif.WebService.GetDot1XConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDot1XConfigurations(request, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the typed response for the IAsyncResult produced by BeginGetDot1XConfigurations,
        /// rethrowing any failure from the exchange.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.GetDot1XConfigurationsResponse EndGetDot1XConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetDot1XConfigurations(result);
        }
        
        /// <summary>
        /// Begin adapter used only by GetDot1XConfigurationsAsync through InvokeAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetDot1XConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Reads back the single request that GetDot1XConfigurationsAsync placed at index 0.
            Renmevik.Network.Onvif.WebService.GetDot1XConfigurationsRequest request060 = ((Renmevik.Network.Onvif.WebService.GetDot1XConfigurationsRequest)(inValues[0]));
            return this.BeginGetDot1XConfigurations(request060, callback, asyncState);
        }
        
        /// <summary>
        /// End adapter. Its one-element array is what GetDot1XConfigurationsCompleted handlers
        /// receive as the result.
        /// </summary>
        private object[] OnEndGetDot1XConfigurations(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.GetDot1XConfigurationsResponse retVal = this.EndGetDot1XConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetDot1XConfigurationsCompleted once the operation ends, whether it succeeded,
        /// failed or was cancelled.
        /// </summary>
        private void OnGetDot1XConfigurationsCompleted(object state) {
            // If nobody subscribed, the result is simply not delivered.
            if ((this.GetDot1XConfigurationsCompleted != null)) {
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs)(state));
                // Traced example: GetDot1XConfigurationsAsync(req, "a") leads to OnEnd returning {
                // resp }, so e.Results = { resp }, e.Error = null and e.UserState = "a" are passed
                // into the typed args.
                this.GetDot1XConfigurationsCompleted(this, new GetDot1XConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState to the full overload.
        /// </summary>
        public void GetDot1XConfigurationsAsync(GetDot1XConfigurationsRequest request) {
            this.GetDot1XConfigurationsAsync(request, null);
        }
        
        /// <summary>
        /// Queues GetDot1XConfigurations through InvokeAsync. Each call is independent, and
        /// userState is the only value that ties a completion back to its call.
        /// </summary>
        public void GetDot1XConfigurationsAsync(GetDot1XConfigurationsRequest request, object userState) {
            // Lazy creation keeps the delegates stable across calls.
            if ((this.onBeginGetDot1XConfigurationsDelegate == null)) {
                this.onBeginGetDot1XConfigurationsDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.BeginOperationDelegate(this.OnBeginGetDot1XConfigurations);
            }
            if ((this.onEndGetDot1XConfigurationsDelegate == null)) {
                this.onEndGetDot1XConfigurationsDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.EndOperationDelegate(this.OnEndGetDot1XConfigurations);
            }
            if ((this.onGetDot1XConfigurationsCompletedDelegate == null)) {
                this.onGetDot1XConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDot1XConfigurationsCompleted);
            }
            // The single-element array must match the index-0 read in
            // OnBeginGetDot1XConfigurations.
            base.InvokeAsync(this.onBeginGetDot1XConfigurationsDelegate, new object[] {
                        request}, this.onEndGetDot1XConfigurationsDelegate, this.onGetDot1XConfigurationsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous deletion request forwarded to the channel. The call blocks until the reply
        /// arrives or an exception is thrown.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.DeleteDot1XConfigurationResponse DeleteDot1XConfiguration(Renmevik.Network.Onvif.WebService.DeleteDot1XConfigurationRequest request) {
            return base.Channel.DeleteDot1XConfiguration(request);
        }
        
        /// <summary>
        /// Starts DeleteDot1XConfiguration asynchronously. The returned IAsyncResult is what
        /// EndDeleteDot1XConfiguration needs.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteDot1XConfiguration(Renmevik.Network.Onvif.WebService.DeleteDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteDot1XConfiguration(request, callback, asyncState);
        }
        
        /// <summary>
        /// Collects the reply of a DeleteDot1XConfiguration begun with
        /// BeginDeleteDot1XConfiguration and surfaces any failure.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.DeleteDot1XConfigurationResponse EndDeleteDot1XConfiguration(System.IAsyncResult result) {
            return base.Channel.EndDeleteDot1XConfiguration(result);
        }
        
        /// <summary>
        /// Unpacks the request for InvokeAsync and starts the call. The callback passed in belongs
        /// to InvokeAsync and is what triggers the end adapter.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteDot1XConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Renmevik.Network.Onvif.WebService.DeleteDot1XConfigurationRequest request062 = ((Renmevik.Network.Onvif.WebService.DeleteDot1XConfigurationRequest)(inValues[0]));
            return this.BeginDeleteDot1XConfiguration(request062, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the call and wraps the response for the completed event.
        /// </summary>
        private object[] OnEndDeleteDot1XConfiguration(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.DeleteDot1XConfigurationResponse retVal = this.EndDeleteDot1XConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises DeleteDot1XConfigurationCompleted on the captured context. With no handler
        /// attached nothing is reported.
        /// </summary>
        private void OnDeleteDot1XConfigurationCompleted(object state) {
            if ((this.DeleteDot1XConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs)(state));
                // Typed args for the deletion, built from the base class completion data without
                // changes.
                this.DeleteDot1XConfigurationCompleted(this, new DeleteDot1XConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null-userState form of DeleteDot1XConfigurationAsync.
        /// </summary>
        public void DeleteDot1XConfigurationAsync(DeleteDot1XConfigurationRequest request) {
            this.DeleteDot1XConfigurationAsync(request, null);
        }
        
        /// <summary>
        /// Event-based deletion: returns at once and reports the outcome only through
        /// DeleteDot1XConfigurationCompleted.
        /// </summary>
        public void DeleteDot1XConfigurationAsync(DeleteDot1XConfigurationRequest request, object userState) {
            // Each delegate is created only when its field is still null, so later calls skip the
            // allocation.
            if ((this.onBeginDeleteDot1XConfigurationDelegate == null)) {
                this.onBeginDeleteDot1XConfigurationDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.BeginOperationDelegate(this.OnBeginDeleteDot1XConfiguration);
            }
            if ((this.onEndDeleteDot1XConfigurationDelegate == null)) {
                this.onEndDeleteDot1XConfigurationDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.EndOperationDelegate(this.OnEndDeleteDot1XConfiguration);
            }
            if ((this.onDeleteDot1XConfigurationCompletedDelegate == null)) {
                this.onDeleteDot1XConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteDot1XConfigurationCompleted);
            }
            // The request travels in slot 0, which OnBeginDeleteDot1XConfiguration reads.
            base.InvokeAsync(this.onBeginDeleteDot1XConfigurationDelegate, new object[] {
                        request}, this.onEndDeleteDot1XConfigurationDelegate, this.onDeleteDot1XConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking GetDot11Capabilities call over the channel, returning the typed response.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.GetDot11CapabilitiesResponse GetDot11Capabilities(Renmevik.Network.Onvif.WebService.GetDot11CapabilitiesRequest request) {
            return base.Channel.GetDot11Capabilities(request);
        }
        
        /// <summary>
        /// Begin half for GetDot11Capabilities. Pass the result to EndGetDot11Capabilities to
        /// obtain the reply.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDot11Capabilities(Renmevik.Network.Onvif.WebService.GetDot11CapabilitiesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDot11Capabilities(request, callback, asyncState);
        }
        
        /// <summary>
        /// End half for GetDot11Capabilities. Exceptions from the exchange are thrown here, not
        /// from Begin, once the call is under way.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.GetDot11CapabilitiesResponse EndGetDot11Capabilities(System.IAsyncResult result) {
            return base.Channel.EndGetDot11Capabilities(result);
        }
        
        /// <summary>
        /// Begin adapter for the event-based GetDot11Capabilities path.
        /// </summary>
        private System.IAsyncResult OnBeginGetDot11Capabilities(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Renmevik.Network.Onvif.WebService.GetDot11CapabilitiesRequest request064 = ((Renmevik.Network.Onvif.WebService.GetDot11CapabilitiesRequest)(inValues[0]));
            return this.BeginGetDot11Capabilities(request064, callback, asyncState);
        }
        
        /// <summary>
        /// End adapter. A throw here is captured by InvokeAsync and reported as Error in the
        /// completed event.
        /// </summary>
        private object[] OnEndGetDot11Capabilities(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.GetDot11CapabilitiesResponse retVal = this.EndGetDot11Capabilities(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Delivers the GetDot11Capabilities outcome to subscribers on the captured context.
        /// </summary>
        private void OnGetDot11CapabilitiesCompleted(object state) {
            if ((this.GetDot11CapabilitiesCompleted != null)) {
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs)(state));
                // Copies results, error, cancellation and userState into the typed args.
                this.GetDot11CapabilitiesCompleted(this, new GetDot11CapabilitiesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null-userState overload.
        /// </summary>
        public void GetDot11CapabilitiesAsync(GetDot11CapabilitiesRequest request) {
            this.GetDot11CapabilitiesAsync(request, null);
        }
        
        /// <summary>
        /// Non-blocking GetDot11Capabilities. The reply arrives through
        /// GetDot11CapabilitiesCompleted.
        /// </summary>
        public void GetDot11CapabilitiesAsync(GetDot11CapabilitiesRequest request, object userState) {
            if ((this.onBeginGetDot11CapabilitiesDelegate == null)) {
                this.onBeginGetDot11CapabilitiesDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.BeginOperationDelegate(this.OnBeginGetDot11Capabilities);
            }
            if ((this.onEndGetDot11CapabilitiesDelegate == null)) {
                this.onEndGetDot11CapabilitiesDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.EndOperationDelegate(this.OnEndGetDot11Capabilities);
            }
            if ((this.onGetDot11CapabilitiesCompletedDelegate == null)) {
                this.onGetDot11CapabilitiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDot11CapabilitiesCompleted);
            }
            // Request boxed at index 0 for OnBeginGetDot11Capabilities.
            base.InvokeAsync(this.onBeginGetDot11CapabilitiesDelegate, new object[] {
                        request}, this.onEndGetDot11CapabilitiesDelegate, this.onGetDot11CapabilitiesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous GetDot11Status request. The thread waits for the device's reply.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.GetDot11StatusResponse GetDot11Status(Renmevik.Network.Onvif.WebService.GetDot11StatusRequest request) {
            return base.Channel.GetDot11Status(request);
        }
        
        /// <summary>
        /// Begins GetDot11Status and returns the IAsyncResult for EndGetDot11Status.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDot11Status(Renmevik.Network.Onvif.WebService.GetDot11StatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDot11Status(request, callback, asyncState);
        }
        
        /// <summary>
        /// Ends GetDot11Status and returns its response or throws the call's failure.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.GetDot11StatusResponse EndGetDot11Status(System.IAsyncResult result) {
            return base.Channel.EndGetDot11Status(result);
        }
        
        /// <summary>
        /// Recovers the request from the first array slot and starts the call with InvokeAsync's
        /// callback and state.
        /// </summary>
        private System.IAsyncResult OnBeginGetDot11Status(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Renmevik.Network.Onvif.WebService.GetDot11StatusRequest request066 = ((Renmevik.Network.Onvif.WebService.GetDot11StatusRequest)(inValues[0]));
            return this.BeginGetDot11Status(request066, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the GetDot11Status response into the array that becomes Results.
        /// </summary>
        private object[] OnEndGetDot11Status(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.GetDot11StatusResponse retVal = this.EndGetDot11Status(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetDot11StatusCompleted once the call ends. It is skipped when there are no
        /// subscribers.
        /// </summary>
        private void OnGetDot11StatusCompleted(object state) {
            if ((this.GetDot11StatusCompleted != null)) {
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs)(state));
                // Builds the typed args from the base class completion data.
                this.GetDot11StatusCompleted(this, new GetDot11StatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void GetDot11StatusAsync(GetDot11StatusRequest request) {
            this.GetDot11StatusAsync(request, null);
        }
        
        /// <summary>
        /// Queues GetDot11Status through InvokeAsync and returns without waiting.
        /// </summary>
        public void GetDot11StatusAsync(GetDot11StatusRequest request, object userState) {
            if ((this.onBeginGetDot11StatusDelegate == null)) {
                this.onBeginGetDot11StatusDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.BeginOperationDelegate(this.OnBeginGetDot11Status);
            }
            if ((this.onEndGetDot11StatusDelegate == null)) {
                this.onEndGetDot11StatusDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.EndOperationDelegate(this.OnEndGetDot11Status);
            }
            if ((this.onGetDot11StatusCompletedDelegate == null)) {
                this.onGetDot11StatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDot11StatusCompleted);
            }
            // The index-0 request slot matches the read in OnBeginGetDot11Status.
            base.InvokeAsync(this.onBeginGetDot11StatusDelegate, new object[] {
                        request}, this.onEndGetDot11StatusDelegate, this.onGetDot11StatusCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking ScanAvailableDot11Networks call. It holds the calling thread for as long as the
        /// device takes to answer.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.ScanAvailableDot11NetworksResponse ScanAvailableDot11Networks(Renmevik.Network.Onvif.WebService.ScanAvailableDot11NetworksRequest request) {
            return base.Channel.ScanAvailableDot11Networks(request);
        }
        
        /// <summary>
        /// Begin half for ScanAvailableDot11Networks, letting the caller avoid blocking while the
        /// device answers.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginScanAvailableDot11Networks(Renmevik.Network.Onvif.WebService.ScanAvailableDot11NetworksRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginScanAvailableDot11Networks(request, callback, asyncState);
        }
        
        /// <summary>
        /// Collects the ScanAvailableDot11Networks reply for an IAsyncResult from the matching
        /// Begin call.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.ScanAvailableDot11NetworksResponse EndScanAvailableDot11Networks(System.IAsyncResult result) {
            return base.Channel.EndScanAvailableDot11Networks(result);
        }
        
        /// <summary>
        /// Begin adapter: casts slot 0 back to the scan request and starts it.
        /// </summary>
        private System.IAsyncResult OnBeginScanAvailableDot11Networks(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Renmevik.Network.Onvif.WebService.ScanAvailableDot11NetworksRequest request068 = ((Renmevik.Network.Onvif.WebService.ScanAvailableDot11NetworksRequest)(inValues[0]));
            return this.BeginScanAvailableDot11Networks(request068, callback, asyncState);
        }
        
        /// <summary>
        /// End adapter: the scan response is the only element of the returned array.
        /// </summary>
        private object[] OnEndScanAvailableDot11Networks(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.ScanAvailableDot11NetworksResponse retVal = this.EndScanAvailableDot11Networks(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Posted completion for the scan. It raises ScanAvailableDot11NetworksCompleted on the
        /// captured context.
        /// </summary>
        private void OnScanAvailableDot11NetworksCompleted(object state) {
            if ((this.ScanAvailableDot11NetworksCompleted != null)) {
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs)(state));
                // Forwards the base class completion data into the typed scan args.
                this.ScanAvailableDot11NetworksCompleted(this, new ScanAvailableDot11NetworksCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload with no userState.
        /// </summary>
        public void ScanAvailableDot11NetworksAsync(ScanAvailableDot11NetworksRequest request) {
            this.ScanAvailableDot11NetworksAsync(request, null);
        }
        
        /// <summary>
        /// Event-based scan that returns immediately. Results arrive in
        /// ScanAvailableDot11NetworksCompleted.
        /// </summary>
        public void ScanAvailableDot11NetworksAsync(ScanAvailableDot11NetworksRequest request, object userState) {
            if ((this.onBeginScanAvailableDot11NetworksDelegate == null)) {
                this.onBeginScanAvailableDot11NetworksDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.BeginOperationDelegate(this.OnBeginScanAvailableDot11Networks);
            }
            if ((this.onEndScanAvailableDot11NetworksDelegate == null)) {
                this.onEndScanAvailableDot11NetworksDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.EndOperationDelegate(this.OnEndScanAvailableDot11Networks);
            }
            if ((this.onScanAvailableDot11NetworksCompletedDelegate == null)) {
                this.onScanAvailableDot11NetworksCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnScanAvailableDot11NetworksCompleted);
            }
            // Slot 0 carries the request, as OnBeginScanAvailableDot11Networks expects.
            base.InvokeAsync(this.onBeginScanAvailableDot11NetworksDelegate, new object[] {
                        request}, this.onEndScanAvailableDot11NetworksDelegate, this.onScanAvailableDot11NetworksCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous GetSystemUris call forwarded to the channel.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.GetSystemUrisResponse GetSystemUris(Renmevik.Network.Onvif.WebService.GetSystemUrisRequest request) {
            return base.Channel.GetSystemUris(request);
        }
        
        /// <summary>
        /// Begin half for GetSystemUris. The returned IAsyncResult must go to EndGetSystemUris.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemUris(Renmevik.Network.Onvif.WebService.GetSystemUrisRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSystemUris(request, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the GetSystemUris response, or rethrows the exchange's exception.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.GetSystemUrisResponse EndGetSystemUris(System.IAsyncResult result) {
            return base.Channel.EndGetSystemUris(result);
        }
        
        /// <summary>
        /// Begin adapter used by GetSystemUrisAsync through InvokeAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetSystemUris(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Renmevik.Network.Onvif.WebService.GetSystemUrisRequest request070 = ((Renmevik.Network.Onvif.WebService.GetSystemUrisRequest)(inValues[0]));
            return this.BeginGetSystemUris(request070, callback, asyncState);
        }
        
        /// <summary>
        /// End adapter whose one-element array becomes the completed event's Results.
        /// </summary>
        private object[] OnEndGetSystemUris(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.GetSystemUrisResponse retVal = this.EndGetSystemUris(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetSystemUrisCompleted with the outcome. Nothing is raised if no handler is
        /// attached.
        /// </summary>
        private void OnGetSystemUrisCompleted(object state) {
            if ((this.GetSystemUrisCompleted != null)) {
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs)(state));
                // Typed args built from the untouched base class fields.
                this.GetSystemUrisCompleted(this, new GetSystemUrisCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null-userState overload.
        /// </summary>
        public void GetSystemUrisAsync(GetSystemUrisRequest request) {
            this.GetSystemUrisAsync(request, null);
        }
        
        /// <summary>
        /// Starts GetSystemUris without blocking. The caller learns the result only through the
        /// event.
        /// </summary>
        public void GetSystemUrisAsync(GetSystemUrisRequest request, object userState) {
            if ((this.onBeginGetSystemUrisDelegate == null)) {
                this.onBeginGetSystemUrisDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.BeginOperationDelegate(this.OnBeginGetSystemUris);
            }
            if ((this.onEndGetSystemUrisDelegate == null)) {
                this.onEndGetSystemUrisDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.EndOperationDelegate(this.OnEndGetSystemUris);
            }
            if ((this.onGetSystemUrisCompletedDelegate == null)) {
                this.onGetSystemUrisCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemUrisCompleted);
            }
            // Request in slot 0 for OnBeginGetSystemUris.
            base.InvokeAsync(this.onBeginGetSystemUrisDelegate, new object[] {
                        request}, this.onEndGetSystemUrisDelegate, this.onGetSystemUrisCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking StartFirmwareUpgrade request. It returns the device's typed reply or throws.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.StartFirmwareUpgradeResponse StartFirmwareUpgrade(Renmevik.Network.Onvif.WebService.StartFirmwareUpgradeRequest request) {
            return base.Channel.StartFirmwareUpgrade(request);
        }
        
        /// <summary>
        /// Begin half for StartFirmwareUpgrade. It must be paired with EndStartFirmwareUpgrade.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginStartFirmwareUpgrade(Renmevik.Network.Onvif.WebService.StartFirmwareUpgradeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStartFirmwareUpgrade(request, callback, asyncState);
        }
        
        /// <summary>
        /// End half for StartFirmwareUpgrade. Failures reported by the channel surface here.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.StartFirmwareUpgradeResponse EndStartFirmwareUpgrade(System.IAsyncResult result) {
            return base.Channel.EndStartFirmwareUpgrade(result);
        }
        
        /// <summary>
        /// Begin adapter: takes the upgrade request from slot 0 and starts the call.
        /// </summary>
        private System.IAsyncResult OnBeginStartFirmwareUpgrade(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Renmevik.Network.Onvif.WebService.StartFirmwareUpgradeRequest request072 = ((Renmevik.Network.Onvif.WebService.StartFirmwareUpgradeRequest)(inValues[0]));
            return this.BeginStartFirmwareUpgrade(request072, callback, asyncState);
        }
        
        /// <summary>
        /// End adapter: wraps the upgrade response for the completed event.
        /// </summary>
        private object[] OnEndStartFirmwareUpgrade(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.StartFirmwareUpgradeResponse retVal = this.EndStartFirmwareUpgrade(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Delivers StartFirmwareUpgradeCompleted on the captured context. If there is no handler,
        /// an error would go unseen.
        /// </summary>
        private void OnStartFirmwareUpgradeCompleted(object state) {
            if ((this.StartFirmwareUpgradeCompleted != null)) {
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs)(state));
                // Base class completion data copied into the typed upgrade args.
                this.StartFirmwareUpgradeCompleted(this, new StartFirmwareUpgradeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState.
        /// </summary>
        public void StartFirmwareUpgradeAsync(StartFirmwareUpgradeRequest request) {
            this.StartFirmwareUpgradeAsync(request, null);
        }
        
        /// <summary>
        /// Event-based StartFirmwareUpgrade: returns at once and reports through
        /// StartFirmwareUpgradeCompleted.
        /// </summary>
        public void StartFirmwareUpgradeAsync(StartFirmwareUpgradeRequest request, object userState) {
            if ((this.onBeginStartFirmwareUpgradeDelegate == null)) {
                this.onBeginStartFirmwareUpgradeDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.BeginOperationDelegate(this.OnBeginStartFirmwareUpgrade);
            }
            if ((this.onEndStartFirmwareUpgradeDelegate == null)) {
                this.onEndStartFirmwareUpgradeDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.EndOperationDelegate(this.OnEndStartFirmwareUpgrade);
            }
            if ((this.onStartFirmwareUpgradeCompletedDelegate == null)) {
                this.onStartFirmwareUpgradeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnStartFirmwareUpgradeCompleted);
            }
            // The upgrade request is placed at index 0 for OnBeginStartFirmwareUpgrade.
            base.InvokeAsync(this.onBeginStartFirmwareUpgradeDelegate, new object[] {
                        request}, this.onEndStartFirmwareUpgradeDelegate, this.onStartFirmwareUpgradeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous StartSystemRestore call over the channel.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.StartSystemRestoreResponse StartSystemRestore(Renmevik.Network.Onvif.WebService.StartSystemRestoreRequest request) {
            return base.Channel.StartSystemRestore(request);
        }
        
        /// <summary>
        /// Begin half for StartSystemRestore. It returns the IAsyncResult for
        /// EndStartSystemRestore.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginStartSystemRestore(Renmevik.Network.Onvif.WebService.StartSystemRestoreRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStartSystemRestore(request, callback, asyncState);
        }
        
        /// <summary>
        /// End half for StartSystemRestore. It returns the reply or throws the call's failure.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.StartSystemRestoreResponse EndStartSystemRestore(System.IAsyncResult result) {
            return base.Channel.EndStartSystemRestore(result);
        }
        
        /// <summary>
        /// Begin adapter: casts slot 0 to the restore request and starts the call with
        /// InvokeAsync's callback.
        /// </summary>
        private System.IAsyncResult OnBeginStartSystemRestore(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Renmevik.Network.Onvif.WebService.StartSystemRestoreRequest request074 = ((Renmevik.Network.Onvif.WebService.StartSystemRestoreRequest)(inValues[0]));
            return this.BeginStartSystemRestore(request074, callback, asyncState);
        }
        
        /// <summary>
        /// End adapter: the restore response is the array's only element.
        /// </summary>
        private object[] OnEndStartSystemRestore(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.StartSystemRestoreResponse retVal = this.EndStartSystemRestore(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises StartSystemRestoreCompleted once the call ends. It is skipped without
        /// subscribers.
        /// </summary>
        private void OnStartSystemRestoreCompleted(object state) {
            if ((this.StartSystemRestoreCompleted != null)) {
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.InvokeAsyncCompletedEventArgs)(state));
                // Typed restore args built from the base class completion fields.
                this.StartSystemRestoreCompleted(this, new StartSystemRestoreCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null-userState overload.
        /// </summary>
        public void StartSystemRestoreAsync(StartSystemRestoreRequest request) {
            this.StartSystemRestoreAsync(request, null);
        }
        
        /// <summary>
        /// Queues StartSystemRestore without blocking. The outcome arrives through
        /// StartSystemRestoreCompleted.
        /// </summary>
        public void StartSystemRestoreAsync(StartSystemRestoreRequest request, object userState) {
            if ((this.onBeginStartSystemRestoreDelegate == null)) {
                this.onBeginStartSystemRestoreDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.BeginOperationDelegate(this.OnBeginStartSystemRestore);
            }
            if ((this.onEndStartSystemRestoreDelegate == null)) {
                this.onEndStartSystemRestoreDelegate = new System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.EndOperationDelegate(this.OnEndStartSystemRestore);
            }
            if ((this.onStartSystemRestoreCompletedDelegate == null)) {
                this.onStartSystemRestoreCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnStartSystemRestoreCompleted);
            }
            // Request boxed at index 0, matching the read in OnBeginStartSystemRestore.
            base.InvokeAsync(this.onBeginStartSystemRestoreDelegate, new object[] {
                        request}, this.onEndStartSystemRestoreDelegate, this.onStartSystemRestoreCompletedDelegate, userState);
        }
        
        private partial class DeviceClientChannel : System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device>.ChannelBase<Renmevik.Network.Onvif.WebService.Device>, Renmevik.Network.Onvif.WebService.Device {
            
            /// <summary>
            /// Passes the owning client to ChannelBase, which binds this channel object to that
            /// client. The constructor adds no state of its own.
            /// </summary>
            public DeviceClientChannel(System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Device> client) : 
                    base(client) {
            }
        }
    }
}
