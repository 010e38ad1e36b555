/*
 * Client-side proxy calls for a set of Media service operations, each offered three ways: a
 * blocking call, a Begin/End pair, and an event-based Async method that raises a Completed event.
 * The blocking and Begin/End methods forward straight to the base class's channel. The Async path
 * runs through the base InvokeAsync. The request is packed into a one-element object array, an
 * OnBegin helper unpacks it and calls the Begin method, an OnEnd helper wraps the End result back
 * into an array, and an On...Completed helper turns the base's completion args into a typed event.
 * The begin, end and completion delegates are built on first use and kept in per-operation fields,
 * so later calls reuse them.
 */
namespace Renmevik.Network.Onvif.WebService {
    
    
    public partial class MediaClient : System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>, Renmevik.Network.Onvif.WebService.Media {
        /// <summary>
        /// Event-based entry for the metadata configuration options call, taking a caller token
        /// that comes back as UserState in the completion event. It follows the same lazy delegate
        /// setup and InvokeAsync hand-off as the other Async methods here, wired to the OnBegin,
        /// OnEnd and OnCompleted helpers named for that operation.
        /// </summary>
        public void GetMetadataConfigurationOptionsAsync(GetMetadataConfigurationOptionsRequest request, object userState) {
            // Each of the three delegate fields is filled only while it is still null, so the
            // first call allocates the delegates and every later call through this method reuses
            // the cached instances.
            if ((this.onBeginGetMetadataConfigurationOptionsDelegate == null)) {
                this.onBeginGetMetadataConfigurationOptionsDelegate = new BeginOperationDelegate(this.OnBeginGetMetadataConfigurationOptions);
            }
            if ((this.onEndGetMetadataConfigurationOptionsDelegate == null)) {
                this.onEndGetMetadataConfigurationOptionsDelegate = new EndOperationDelegate(this.OnEndGetMetadataConfigurationOptions);
            }
            if ((this.onGetMetadataConfigurationOptionsCompletedDelegate == null)) {
                this.onGetMetadataConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMetadataConfigurationOptionsCompleted);
            }
            // InvokeAsync starts the begin delegate with this one-element array and returns
            // without waiting for the reply. When the channel finishes, the base class runs the
            // end delegate and posts the completion callback through the synchronization context
            // captured for this call, so the Completed event is raised there.
            base.InvokeAsync(this.onBeginGetMetadataConfigurationOptionsDelegate, new object[] {
                        request}, this.onEndGetMetadataConfigurationOptionsDelegate, this.onGetMetadataConfigurationOptionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call: the calling thread waits on the base class's channel until the response
        /// arrives, and any fault or communication error surfaces here as an exception.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.GetAudioOutputConfigurationOptionsMediaResponse GetAudioOutputConfigurationOptions(Renmevik.Network.Onvif.WebService.GetAudioOutputConfigurationOptionsMediaRequest request) {
            return base.Channel.GetAudioOutputConfigurationOptions(request);
        }
        
        /// <summary>
        /// Begin half of the asynchronous pattern for this operation. The returned IAsyncResult
        /// must later be passed to EndGetAudioOutputConfigurationOptions, and the callback, if
        /// given, fires when the reply is ready. The attribute only hides the method from simpler
        /// editor listings and has no runtime effect.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioOutputConfigurationOptions(Renmevik.Network.Onvif.WebService.GetAudioOutputConfigurationOptionsMediaRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioOutputConfigurationOptions(request, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes a call started by BeginGetAudioOutputConfigurationOptions. It blocks if the
        /// reply has not arrived yet and rethrows any fault from the call, so each Begin should be
        /// matched by exactly one End.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.GetAudioOutputConfigurationOptionsMediaResponse EndGetAudioOutputConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetAudioOutputConfigurationOptions(result);
        }

        /// <summary>
        /// Adapter with the BeginOperationDelegate shape that InvokeAsync expects. It recovers the
        /// request from the first slot of the array built by
        /// GetAudioOutputConfigurationOptionsAsync and starts the Begin call, passing the base
        /// class's callback and state through unchanged.
        /// </summary>
        private System.IAsyncResult OnBeginGetAudioOutputConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Renmevik.Network.Onvif.WebService.GetAudioOutputConfigurationOptionsMediaRequest request = ((Renmevik.Network.Onvif.WebService.GetAudioOutputConfigurationOptionsMediaRequest)(inValues[0]));
            return this.BeginGetAudioOutputConfigurationOptions(request, callback, asyncState);
        }
        
        /// <summary>
        /// Adapter with the EndOperationDelegate shape. It wraps the single response in a
        /// one-element array, which the base class hands on as Results of its completion args. If
        /// EndGetAudioOutputConfigurationOptions throws, the base class catches the exception and
        /// reports it as the Error of those args instead of letting it escape.
        /// </summary>
        private object[] OnEndGetAudioOutputConfigurationOptions(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.GetAudioOutputConfigurationOptionsMediaResponse retVal = this.EndGetAudioOutputConfigurationOptions(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Runs when the base class posts completion. It does nothing when no handler is attached
        /// to GetAudioOutputConfigurationOptionsCompleted, so with no subscriber the response, or
        /// any error, is dropped without notice.
        /// </summary>
        private void OnGetAudioOutputConfigurationOptionsCompleted(object state) {
            if ((this.GetAudioOutputConfigurationOptionsCompleted != null)) {
                // The state posted by InvokeAsync is its own InvokeAsyncCompletedEventArgs. This
                // cast recovers Results, Error, Cancelled and UserState so they can be copied into
                // the typed event args.
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioOutputConfigurationOptionsCompleted(this, new GetAudioOutputConfigurationOptionsMediaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState, so handlers see e.UserState as null
        /// and cannot tell overlapping calls apart by token.
        /// </summary>
        public void GetAudioOutputConfigurationOptionsAsync(Renmevik.Network.Onvif.WebService.GetAudioOutputConfigurationOptionsMediaRequest request) {
            this.GetAudioOutputConfigurationOptionsAsync(request, null);
        }
        
        /// <summary>
        /// Worked path: GetAudioOutputConfigurationOptionsAsync(req, 3) stores req as element 0 of
        /// a new array. OnBegin casts it back and calls Begin, and OnEnd returns {response}. The
        /// Completed event then carries that response with UserState 3.
        /// </summary>
        public void GetAudioOutputConfigurationOptionsAsync(Renmevik.Network.Onvif.WebService.GetAudioOutputConfigurationOptionsMediaRequest request, object userState) {
            // Lazy creation keeps one delegate per role for the lifetime of the client, instead of
            // allocating three new delegates on every Async call.
            if ((this.onBeginGetAudioOutputConfigurationOptionsDelegate == null)) {
                this.onBeginGetAudioOutputConfigurationOptionsDelegate = new BeginOperationDelegate(this.OnBeginGetAudioOutputConfigurationOptions);
            }
            if ((this.onEndGetAudioOutputConfigurationOptionsDelegate == null)) {
                this.onEndGetAudioOutputConfigurationOptionsDelegate = new EndOperationDelegate(this.OnEndGetAudioOutputConfigurationOptions);
            }
            if ((this.onGetAudioOutputConfigurationOptionsCompletedDelegate == null)) {
                this.onGetAudioOutputConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioOutputConfigurationOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioOutputConfigurationOptionsDelegate, new object[] {
                        request}, this.onEndGetAudioOutputConfigurationOptionsDelegate, this.onGetAudioOutputConfigurationOptionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous form; it holds the calling thread until the channel returns the response or
        /// throws.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.GetAudioDecoderConfigurationOptionsResponse GetAudioDecoderConfigurationOptions(Renmevik.Network.Onvif.WebService.GetAudioDecoderConfigurationOptionsRequest request) {
            return base.Channel.GetAudioDecoderConfigurationOptions(request);
        }
        
        /// <summary>
        /// Starts the decoder options call without waiting. The returned IAsyncResult has to be
        /// paired with EndGetAudioDecoderConfigurationOptions to obtain the response or the error.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioDecoderConfigurationOptions(Renmevik.Network.Onvif.WebService.GetAudioDecoderConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioDecoderConfigurationOptions(request, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.GetAudioDecoderConfigurationOptionsResponse EndGetAudioDecoderConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetAudioDecoderConfigurationOptions(result);
        }

        /// <summary>
        /// Reads inValues[0] as the request. The array is the one
        /// GetAudioDecoderConfigurationOptionsAsync built, holding the request as its only element,
        /// so the index and the cast line up with it.
        /// </summary>
        private System.IAsyncResult OnBeginGetAudioDecoderConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Renmevik.Network.Onvif.WebService.GetAudioDecoderConfigurationOptionsRequest request = ((Renmevik.Network.Onvif.WebService.GetAudioDecoderConfigurationOptionsRequest)(inValues[0]));
            return this.BeginGetAudioDecoderConfigurationOptions(request, callback, asyncState);
        }
        
        /// <summary>
        /// The response is returned as the sole element of the array. Its position matters because
        /// the typed completion args are constructed from this array as e.Results.
        /// </summary>
        private object[] OnEndGetAudioDecoderConfigurationOptions(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.GetAudioDecoderConfigurationOptionsResponse retVal = this.EndGetAudioDecoderConfigurationOptions(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Marshalled completion: it builds GetAudioDecoderConfigurationOptionsCompletedEventArgs
        /// from the base args and raises the event only when at least one handler is attached.
        /// </summary>
        private void OnGetAudioDecoderConfigurationOptionsCompleted(object state) {
            if ((this.GetAudioDecoderConfigurationOptionsCompleted != null)) {
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioDecoderConfigurationOptionsCompleted(this, new GetAudioDecoderConfigurationOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as userState, so the completion handler receives no caller token for this
        /// call.
        /// </summary>
        public void GetAudioDecoderConfigurationOptionsAsync(Renmevik.Network.Onvif.WebService.GetAudioDecoderConfigurationOptionsRequest request) {
            this.GetAudioDecoderConfigurationOptionsAsync(request, null);
        }
        
        /// <summary>
        /// Caches the three delegates on first use, then hands the request to InvokeAsync together
        /// with the caller's userState, which is returned to the handler unchanged.
        /// </summary>
        public void GetAudioDecoderConfigurationOptionsAsync(Renmevik.Network.Onvif.WebService.GetAudioDecoderConfigurationOptionsRequest request, object userState) {
            if ((this.onBeginGetAudioDecoderConfigurationOptionsDelegate == null)) {
                this.onBeginGetAudioDecoderConfigurationOptionsDelegate = new BeginOperationDelegate(this.OnBeginGetAudioDecoderConfigurationOptions);
            }
            if ((this.onEndGetAudioDecoderConfigurationOptionsDelegate == null)) {
                this.onEndGetAudioDecoderConfigurationOptionsDelegate = new EndOperationDelegate(this.OnEndGetAudioDecoderConfigurationOptions);
            }
            if ((this.onGetAudioDecoderConfigurationOptionsCompletedDelegate == null)) {
                this.onGetAudioDecoderConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioDecoderConfigurationOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioDecoderConfigurationOptionsDelegate, new object[] {
                        request}, this.onEndGetAudioDecoderConfigurationOptionsDelegate, this.onGetAudioDecoderConfigurationOptionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Direct blocking call through the channel; no caching or conversion of the response
        /// happens here.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.GetGuaranteedNumberOfVideoEncoderInstancesResponse GetGuaranteedNumberOfVideoEncoderInstances(Renmevik.Network.Onvif.WebService.GetGuaranteedNumberOfVideoEncoderInstancesRequest request) {
            return base.Channel.GetGuaranteedNumberOfVideoEncoderInstances(request);
        }
        
        /// <summary>
        /// Starts the request on the channel and returns at once. The callback and asyncState are
        /// handed to the channel as they are.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetGuaranteedNumberOfVideoEncoderInstances(Renmevik.Network.Onvif.WebService.GetGuaranteedNumberOfVideoEncoderInstancesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetGuaranteedNumberOfVideoEncoderInstances(request, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the pending call. The IAsyncResult must come from
        /// BeginGetGuaranteedNumberOfVideoEncoderInstances on this client, and faults from the
        /// service are rethrown here.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.GetGuaranteedNumberOfVideoEncoderInstancesResponse EndGetGuaranteedNumberOfVideoEncoderInstances(System.IAsyncResult result) {
            return base.Channel.EndGetGuaranteedNumberOfVideoEncoderInstances(result);
        }

        /// <summary>
        /// Unpacks the request that GetGuaranteedNumberOfVideoEncoderInstancesAsync placed in slot
        /// 0 and forwards it to the Begin method.
        /// </summary>
        private System.IAsyncResult OnBeginGetGuaranteedNumberOfVideoEncoderInstances(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Renmevik.Network.Onvif.WebService.GetGuaranteedNumberOfVideoEncoderInstancesRequest request = ((Renmevik.Network.Onvif.WebService.GetGuaranteedNumberOfVideoEncoderInstancesRequest)(inValues[0]));
            return this.BeginGetGuaranteedNumberOfVideoEncoderInstances(request, callback, asyncState);
        }
        
        /// <summary>
        /// Called by the base class after the channel signals completion. Any exception from the
        /// End call becomes the Error of the completion args rather than propagating.
        /// </summary>
        private object[] OnEndGetGuaranteedNumberOfVideoEncoderInstances(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.GetGuaranteedNumberOfVideoEncoderInstancesResponse retVal = this.EndGetGuaranteedNumberOfVideoEncoderInstances(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetGuaranteedNumberOfVideoEncoderInstancesCompleted on the context captured when
        /// the Async call started. Results, Error, Cancelled and UserState are copied across as
        /// they are.
        /// </summary>
        private void OnGetGuaranteedNumberOfVideoEncoderInstancesCompleted(object state) {
            if ((this.GetGuaranteedNumberOfVideoEncoderInstancesCompleted != null)) {
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetGuaranteedNumberOfVideoEncoderInstancesCompleted(this, new GetGuaranteedNumberOfVideoEncoderInstancesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand overload; the missing token is sent on as null.
        /// </summary>
        public void GetGuaranteedNumberOfVideoEncoderInstancesAsync(Renmevik.Network.Onvif.WebService.GetGuaranteedNumberOfVideoEncoderInstancesRequest request) {
            this.GetGuaranteedNumberOfVideoEncoderInstancesAsync(request, null);
        }
        
        /// <summary>
        /// Builds the begin, end and completion delegates only on the first call through this
        /// method, then starts the operation through InvokeAsync.
        /// </summary>
        public void GetGuaranteedNumberOfVideoEncoderInstancesAsync(Renmevik.Network.Onvif.WebService.GetGuaranteedNumberOfVideoEncoderInstancesRequest request, object userState) {
            if ((this.onBeginGetGuaranteedNumberOfVideoEncoderInstancesDelegate == null)) {
                this.onBeginGetGuaranteedNumberOfVideoEncoderInstancesDelegate = new BeginOperationDelegate(this.OnBeginGetGuaranteedNumberOfVideoEncoderInstances);
            }
            if ((this.onEndGetGuaranteedNumberOfVideoEncoderInstancesDelegate == null)) {
                this.onEndGetGuaranteedNumberOfVideoEncoderInstancesDelegate = new EndOperationDelegate(this.OnEndGetGuaranteedNumberOfVideoEncoderInstances);
            }
            if ((this.onGetGuaranteedNumberOfVideoEncoderInstancesCompletedDelegate == null)) {
                this.onGetGuaranteedNumberOfVideoEncoderInstancesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetGuaranteedNumberOfVideoEncoderInstancesCompleted);
            }
            base.InvokeAsync(this.onBeginGetGuaranteedNumberOfVideoEncoderInstancesDelegate, new object[] {
                        request}, this.onEndGetGuaranteedNumberOfVideoEncoderInstancesDelegate, this.onGetGuaranteedNumberOfVideoEncoderInstancesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking stream URI request, forwarded unchanged to the channel; the caller's thread
        /// waits for the reply.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.GetStreamUriResponse GetStreamUri(Renmevik.Network.Onvif.WebService.GetStreamUriRequest request) {
            return base.Channel.GetStreamUri(request);
        }
        
        /// <summary>
        /// Asynchronous start of the stream URI request; the IAsyncResult it returns is the handle
        /// EndGetStreamUri needs.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetStreamUri(Renmevik.Network.Onvif.WebService.GetStreamUriRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetStreamUri(request, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the stream URI response for a call begun with BeginGetStreamUri, waiting if it
        /// is still in flight and rethrowing any error it ended with.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.GetStreamUriResponse EndGetStreamUri(System.IAsyncResult result) {
            return base.Channel.EndGetStreamUri(result);
        }

        /// <summary>
        /// Bridges InvokeAsync to BeginGetStreamUri. The object array is the generic carrier
        /// InvokeAsync uses, so the typed request must be cast back out of it.
        /// </summary>
        private System.IAsyncResult OnBeginGetStreamUri(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Renmevik.Network.Onvif.WebService.GetStreamUriRequest request = ((Renmevik.Network.Onvif.WebService.GetStreamUriRequest)(inValues[0]));
            return this.BeginGetStreamUri(request, callback, asyncState);
        }
        
        /// <summary>
        /// Collects the response and returns it as {response}. An exception thrown here is captured
        /// by the base class as the completion Error.
        /// </summary>
        private object[] OnEndGetStreamUri(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.GetStreamUriResponse retVal = this.EndGetStreamUri(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Turns the base completion args into GetStreamUriCompletedEventArgs. A cancelled or
        /// failed call still raises the event, with Cancelled or Error set, as long as a handler is
        /// attached.
        /// </summary>
        private void OnGetStreamUriCompleted(object state) {
            if ((this.GetStreamUriCompleted != null)) {
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetStreamUriCompleted(this, new GetStreamUriCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetStreamUriAsync(Renmevik.Network.Onvif.WebService.GetStreamUriRequest request) {
            this.GetStreamUriAsync(request, null);
        }
        
        /// <summary>
        /// Worked path: GetStreamUriAsync(req, "a") creates the delegates if needed and calls
        /// InvokeAsync with {req}. OnBeginGetStreamUri turns that back into req and calls
        /// BeginGetStreamUri. OnEndGetStreamUri later returns {resp}, and OnGetStreamUriCompleted
        /// raises GetStreamUriCompleted with Results {resp} and UserState "a".
        /// </summary>
        public void GetStreamUriAsync(Renmevik.Network.Onvif.WebService.GetStreamUriRequest request, object userState) {
            if ((this.onBeginGetStreamUriDelegate == null)) {
                this.onBeginGetStreamUriDelegate = new BeginOperationDelegate(this.OnBeginGetStreamUri);
            }
            if ((this.onEndGetStreamUriDelegate == null)) {
                this.onEndGetStreamUriDelegate = new EndOperationDelegate(this.OnEndGetStreamUri);
            }
            if ((this.onGetStreamUriCompletedDelegate == null)) {
                this.onGetStreamUriCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetStreamUriCompleted);
            }
            base.InvokeAsync(this.onBeginGetStreamUriDelegate, new object[] {
                        request}, this.onEndGetStreamUriDelegate, this.onGetStreamUriCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking form of the multicast start request; the response or an exception comes
        /// straight from the channel.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.StartMulticastStreamingResponse StartMulticastStreaming(Renmevik.Network.Onvif.WebService.StartMulticastStreamingRequest request) {
            return base.Channel.StartMulticastStreaming(request);
        }
        
        /// <summary>
        /// Begins the multicast start request; EndStartMulticastStreaming with the returned
        /// IAsyncResult collects the outcome.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginStartMulticastStreaming(Renmevik.Network.Onvif.WebService.StartMulticastStreamingRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStartMulticastStreaming(request, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.StartMulticastStreamingResponse EndStartMulticastStreaming(System.IAsyncResult result) {
            return base.Channel.EndStartMulticastStreaming(result);
        }

        /// <summary>
        /// Recovers the typed request from the single-element array InvokeAsync passes in and
        /// starts the Begin call with the base class's own callback.
        /// </summary>
        private System.IAsyncResult OnBeginStartMulticastStreaming(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Renmevik.Network.Onvif.WebService.StartMulticastStreamingRequest request = ((Renmevik.Network.Onvif.WebService.StartMulticastStreamingRequest)(inValues[0]));
            return this.BeginStartMulticastStreaming(request, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the channel call and packs the response into a one-element array for the base
        /// class's completion args.
        /// </summary>
        private object[] OnEndStartMulticastStreaming(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.StartMulticastStreamingResponse retVal = this.EndStartMulticastStreaming(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Does nothing without a StartMulticastStreamingCompleted subscriber. Otherwise it copies
        /// the four completion values into StartMulticastStreamingCompletedEventArgs and raises the
        /// event.
        /// </summary>
        private void OnStartMulticastStreamingCompleted(object state) {
            if ((this.StartMulticastStreamingCompleted != null)) {
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.InvokeAsyncCompletedEventArgs)(state));
                this.StartMulticastStreamingCompleted(this, new StartMulticastStreamingCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void StartMulticastStreamingAsync(Renmevik.Network.Onvif.WebService.StartMulticastStreamingRequest request) {
            this.StartMulticastStreamingAsync(request, null);
        }
        
        /// <summary>
        /// Same lazy delegate setup as the other Async methods. The fields belong to this operation
        /// only, so operations never share delegates.
        /// </summary>
        public void StartMulticastStreamingAsync(Renmevik.Network.Onvif.WebService.StartMulticastStreamingRequest request, object userState) {
            if ((this.onBeginStartMulticastStreamingDelegate == null)) {
                this.onBeginStartMulticastStreamingDelegate = new BeginOperationDelegate(this.OnBeginStartMulticastStreaming);
            }
            if ((this.onEndStartMulticastStreamingDelegate == null)) {
                this.onEndStartMulticastStreamingDelegate = new EndOperationDelegate(this.OnEndStartMulticastStreaming);
            }
            if ((this.onStartMulticastStreamingCompletedDelegate == null)) {
                this.onStartMulticastStreamingCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnStartMulticastStreamingCompleted);
            }
            base.InvokeAsync(this.onBeginStartMulticastStreamingDelegate, new object[] {
                        request}, this.onEndStartMulticastStreamingDelegate, this.onStartMulticastStreamingCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous multicast stop request; the thread waits on the channel until it answers or
        /// fails.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.StopMulticastStreamingResponse StopMulticastStreaming(Renmevik.Network.Onvif.WebService.StopMulticastStreamingRequest request) {
            return base.Channel.StopMulticastStreaming(request);
        }
        
        /// <summary>
        /// Starts the multicast stop request without blocking; the IAsyncResult must be handed back
        /// to EndStopMulticastStreaming.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginStopMulticastStreaming(Renmevik.Network.Onvif.WebService.StopMulticastStreamingRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStopMulticastStreaming(request, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for, and returns, the outcome of the stop request begun with
        /// BeginStopMulticastStreaming, rethrowing any error.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.StopMulticastStreamingResponse EndStopMulticastStreaming(System.IAsyncResult result) {
            return base.Channel.EndStopMulticastStreaming(result);
        }

        /// <summary>
        /// InvokeAsync supplies the request only as inValues[0], so it is cast back to the typed
        /// request before the Begin call.
        /// </summary>
        private System.IAsyncResult OnBeginStopMulticastStreaming(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Renmevik.Network.Onvif.WebService.StopMulticastStreamingRequest request = ((Renmevik.Network.Onvif.WebService.StopMulticastStreamingRequest)(inValues[0]));
            return this.BeginStopMulticastStreaming(request, callback, asyncState);
        }
        
        /// <summary>
        /// The response becomes the single entry of the results array; a failure here is reported
        /// through the completion Error instead.
        /// </summary>
        private object[] OnEndStopMulticastStreaming(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.StopMulticastStreamingResponse retVal = this.EndStopMulticastStreaming(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Event bridge for the stop call; with no handler attached, completion, including any
        /// error, goes unobserved.
        /// </summary>
        private void OnStopMulticastStreamingCompleted(object state) {
            if ((this.StopMulticastStreamingCompleted != null)) {
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.InvokeAsyncCompletedEventArgs)(state));
                this.StopMulticastStreamingCompleted(this, new StopMulticastStreamingCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Calls the two-argument overload with null, so e.UserState is null in the handler.
        /// </summary>
        public void StopMulticastStreamingAsync(Renmevik.Network.Onvif.WebService.StopMulticastStreamingRequest request) {
            this.StopMulticastStreamingAsync(request, null);
        }
        
        /// <summary>
        /// Creates and caches the three delegates on first use, then queues the stop request
        /// through InvokeAsync with the caller's token.
        /// </summary>
        public void StopMulticastStreamingAsync(Renmevik.Network.Onvif.WebService.StopMulticastStreamingRequest request, object userState) {
            if ((this.onBeginStopMulticastStreamingDelegate == null)) {
                this.onBeginStopMulticastStreamingDelegate = new BeginOperationDelegate(this.OnBeginStopMulticastStreaming);
            }
            if ((this.onEndStopMulticastStreamingDelegate == null)) {
                this.onEndStopMulticastStreamingDelegate = new EndOperationDelegate(this.OnEndStopMulticastStreaming);
            }
            if ((this.onStopMulticastStreamingCompletedDelegate == null)) {
                this.onStopMulticastStreamingCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnStopMulticastStreamingCompleted);
            }
            base.InvokeAsync(this.onBeginStopMulticastStreamingDelegate, new object[] {
                        request}, this.onEndStopMulticastStreamingDelegate, this.onStopMulticastStreamingCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking synchronization point request through the channel, returning its response or
        /// throwing on failure.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.SetSynchronizationPointResponse SetSynchronizationPoint(Renmevik.Network.Onvif.WebService.SetSynchronizationPointRequest request) {
            return base.Channel.SetSynchronizationPoint(request);
        }
        
        /// <summary>
        /// Begins the synchronization point request; finish it with EndSetSynchronizationPoint
        /// using the returned IAsyncResult.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetSynchronizationPoint(Renmevik.Network.Onvif.WebService.SetSynchronizationPointRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetSynchronizationPoint(request, callback, asyncState);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.SetSynchronizationPointResponse EndSetSynchronizationPoint(System.IAsyncResult result) {
            return base.Channel.EndSetSynchronizationPoint(result);
        }

        /// <summary>
        /// Unwraps the request from the argument array and forwards it, with the base callback and
        /// state, to BeginSetSynchronizationPoint.
        /// </summary>
        private System.IAsyncResult OnBeginSetSynchronizationPoint(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Renmevik.Network.Onvif.WebService.SetSynchronizationPointRequest request = ((Renmevik.Network.Onvif.WebService.SetSynchronizationPointRequest)(inValues[0]));
            return this.BeginSetSynchronizationPoint(request, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the response as a one-element array, the shape the completion args expect for
        /// Results.
        /// </summary>
        private object[] OnEndSetSynchronizationPoint(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.SetSynchronizationPointResponse retVal = this.EndSetSynchronizationPoint(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SetSynchronizationPointCompleted with the result, error, cancellation flag and
        /// caller token taken from the base args; skipped entirely when nobody subscribes.
        /// </summary>
        private void OnSetSynchronizationPointCompleted(object state) {
            if ((this.SetSynchronizationPointCompleted != null)) {
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.InvokeAsyncCompletedEventArgs)(state));
                this.SetSynchronizationPointCompleted(this, new SetSynchronizationPointCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetSynchronizationPointAsync(Renmevik.Network.Onvif.WebService.SetSynchronizationPointRequest request) {
            this.SetSynchronizationPointAsync(request, null);
        }
        
        /// <summary>
        /// Entry for the event-based pattern. The response arrives through
        /// SetSynchronizationPointCompleted, not as a return value, so callers must subscribe
        /// before calling.
        /// </summary>
        public void SetSynchronizationPointAsync(Renmevik.Network.Onvif.WebService.SetSynchronizationPointRequest request, object userState) {
            if ((this.onBeginSetSynchronizationPointDelegate == null)) {
                this.onBeginSetSynchronizationPointDelegate = new BeginOperationDelegate(this.OnBeginSetSynchronizationPoint);
            }
            if ((this.onEndSetSynchronizationPointDelegate == null)) {
                this.onEndSetSynchronizationPointDelegate = new EndOperationDelegate(this.OnEndSetSynchronizationPoint);
            }
            if ((this.onSetSynchronizationPointCompletedDelegate == null)) {
                this.onSetSynchronizationPointCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetSynchronizationPointCompleted);
            }
            base.InvokeAsync(this.onBeginSetSynchronizationPointDelegate, new object[] {
                        request}, this.onEndSetSynchronizationPointDelegate, this.onSetSynchronizationPointCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking snapshot URI request; the channel's response is returned as it is.
        /// </summary>
        public Renmevik.Network.Onvif.WebService.GetSnapshotUriResponse GetSnapshotUri(Renmevik.Network.Onvif.WebService.GetSnapshotUriRequest request) {
            return base.Channel.GetSnapshotUri(request);
        }
        
        /// <summary>
        /// Non-blocking start of the snapshot URI request; pair the returned IAsyncResult with
        /// EndGetSnapshotUri.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSnapshotUri(Renmevik.Network.Onvif.WebService.GetSnapshotUriRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSnapshotUri(request, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the snapshot URI call, waiting if needed and rethrowing any fault it ended
        /// with.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public Renmevik.Network.Onvif.WebService.GetSnapshotUriResponse EndGetSnapshotUri(System.IAsyncResult result) {
            return base.Channel.EndGetSnapshotUri(result);
        }

        /// <summary>
        /// Adapter for InvokeAsync that takes the request from slot 0 of the argument array and
        /// calls BeginGetSnapshotUri.
        /// </summary>
        private System.IAsyncResult OnBeginGetSnapshotUri(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Renmevik.Network.Onvif.WebService.GetSnapshotUriRequest request = ((Renmevik.Network.Onvif.WebService.GetSnapshotUriRequest)(inValues[0]));
            return this.BeginGetSnapshotUri(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the snapshot URI response in an array so the base class can place it in the
        /// completion args.
        /// </summary>
        private object[] OnEndGetSnapshotUri(System.IAsyncResult result) {
            Renmevik.Network.Onvif.WebService.GetSnapshotUriResponse retVal = this.EndGetSnapshotUri(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts the base completion state into GetSnapshotUriCompletedEventArgs and raises
        /// GetSnapshotUriCompleted if a handler is attached.
        /// </summary>
        private void OnGetSnapshotUriCompleted(object state) {
            if ((this.GetSnapshotUriCompleted != null)) {
                System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSnapshotUriCompleted(this, new GetSnapshotUriCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSnapshotUriAsync(Renmevik.Network.Onvif.WebService.GetSnapshotUriRequest request) {
            this.GetSnapshotUriAsync(request, null);
        }
        
        /// <summary>
        /// Last of the event-based entries: it caches its delegates on first use and starts the
        /// snapshot URI request through InvokeAsync, tagging it with userState.
        /// </summary>
        public void GetSnapshotUriAsync(Renmevik.Network.Onvif.WebService.GetSnapshotUriRequest request, object userState) {
            if ((this.onBeginGetSnapshotUriDelegate == null)) {
                this.onBeginGetSnapshotUriDelegate = new BeginOperationDelegate(this.OnBeginGetSnapshotUri);
            }
            if ((this.onEndGetSnapshotUriDelegate == null)) {
                this.onEndGetSnapshotUriDelegate = new EndOperationDelegate(this.OnEndGetSnapshotUri);
            }
            if ((this.onGetSnapshotUriCompletedDelegate == null)) {
                this.onGetSnapshotUriCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSnapshotUriCompleted);
            }
            base.InvokeAsync(this.onBeginGetSnapshotUriDelegate, new object[] {
                        request}, this.onEndGetSnapshotUriDelegate, this.onGetSnapshotUriCompletedDelegate, userState);
        }
        
        private partial class MediaClientChannel : System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>.ChannelBase<Renmevik.Network.Onvif.WebService.Media>, Renmevik.Network.Onvif.WebService.Media {
            
            /// <summary>
            /// Ties the channel to the owning client, so calls made through it travel over that
            /// client's inner channel.
            /// </summary>
            public MediaClientChannel(System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media> client) : 
                    base(client) {
            }
        }
    }
}
