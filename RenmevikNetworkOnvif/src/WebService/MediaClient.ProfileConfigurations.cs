namespace Renmevik.Network.Onvif.WebService {
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System;
    using System.Xml.Serialization;

    /// <remarks/>
    public partial class MediaClient : System.ServiceModel.ClientBase<Media>, Media {
        /// <summary>
        /// End step that ClientBase.InvokeAsync runs for the remove-video-analytics request once
        /// the channel call finishes. Its returned array becomes the Results of the completion
        /// arguments, with the response at index 0.
        /// </summary>
        private object[] OnEndRemoveVideoAnalyticsConfiguration(System.IAsyncResult result) {
            // If the device returned a SOAP fault or the connection failed, End throws here;
            // InvokeAsync catches the exception, reports it as the completion Error, and leaves
            // Results null.
            RemoveVideoAnalyticsConfigurationResponse retVal = this.EndRemoveVideoAnalyticsConfiguration(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Reached through the SynchronizationContext captured when
        /// RemoveVideoAnalyticsConfigurationAsync was called, so under a UI context the handlers
        /// run on that UI thread. When no handler is attached, the outcome of the call, including
        /// any error, is dropped without notice.
        /// </summary>
        private void OnRemoveVideoAnalyticsConfigurationCompleted(object state) {
            if ((this.RemoveVideoAnalyticsConfigurationCompleted != null)) {
                // InvokeAsync posts its own InvokeAsyncCompletedEventArgs as the state, and this
                // method is reached only through that path, so the cast holds.
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                // Results, Error, Cancelled and UserState pass unchanged into the
                // operation-specific arguments, so a handler gets back the same userState object
                // that was given to the Async call.
                this.RemoveVideoAnalyticsConfigurationCompleted(this, new RemoveVideoAnalyticsConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void RemoveVideoAnalyticsConfigurationAsync(RemoveVideoAnalyticsConfigurationRequest request) {
            // Overload without a caller token: userState is null, so handlers cannot use UserState
            // to tell overlapping calls apart.
            this.RemoveVideoAnalyticsConfigurationAsync(request, null);
        }

        /// <remarks/>
        public void RemoveVideoAnalyticsConfigurationAsync(RemoveVideoAnalyticsConfigurationRequest request, object userState) {
            // Each of the three delegates is created on first use and kept in its field, so later
            // calls reuse the same instances instead of allocating new ones.
            if ((this.onBeginRemoveVideoAnalyticsConfigurationDelegate == null)) {
                this.onBeginRemoveVideoAnalyticsConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginRemoveVideoAnalyticsConfiguration);
            }
            if ((this.onEndRemoveVideoAnalyticsConfigurationDelegate == null)) {
                this.onEndRemoveVideoAnalyticsConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndRemoveVideoAnalyticsConfiguration);
            }
            // This SendOrPostCallback is the step InvokeAsync posts to the captured context; the
            // begin and end delegates above run without that context.
            if ((this.onRemoveVideoAnalyticsConfigurationCompletedDelegate == null)) {
                this.onRemoveVideoAnalyticsConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveVideoAnalyticsConfigurationCompleted);
            }
            // The request goes in as element 0 of inValues because
            // OnBeginRemoveVideoAnalyticsConfiguration reads it from that index. The method
            // returns at once, and the result arrives only through the Completed event.
            base.InvokeAsync(this.onBeginRemoveVideoAnalyticsConfigurationDelegate, new object[] {
                    request}, this.onEndRemoveVideoAnalyticsConfigurationDelegate, this.onRemoveVideoAnalyticsConfigurationCompletedDelegate, userState);
        }

        /// <remarks/>
        public AddMetadataConfigurationResponse AddMetadataConfiguration(AddMetadataConfigurationRequest request) {
            // Blocks the calling thread until the device answers. The request passes to the
            // channel proxy as is, with no checks here, so a null request reaches the channel
            // unchanged, and faults come back as exceptions thrown from this call.
            return base.Channel.AddMetadataConfiguration(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAddMetadataConfiguration(AddMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            // EditorBrowsable Advanced hides this pair from default IntelliSense listings. Each
            // Begin needs a matching End with the returned IAsyncResult to obtain the response or
            // the exception.
            return base.Channel.BeginAddMetadataConfiguration(request, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AddMetadataConfigurationResponse EndAddMetadataConfiguration(System.IAsyncResult result) {
            // Called before the operation completes, End blocks until it does; errors raised
            // during the call are rethrown here.
            return base.Channel.EndAddMetadataConfiguration(result);
        }

        /// <summary>
        /// Example: AddMetadataConfigurationAsync(req, token) builds inValues = { req }. This
        /// helper casts inValues[0] back to AddMetadataConfigurationRequest and starts the channel
        /// call. It passes on the callback and asyncState that InvokeAsync supplies, so InvokeAsync
        /// can find its bookkeeping for this call when the call finishes.
        /// </summary>
        private System.IAsyncResult OnBeginAddMetadataConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // A null element casts to null without error. An element of another type would throw
            // InvalidCastException, which cannot happen while AddMetadataConfigurationAsync builds
            // the array from a typed request.
            AddMetadataConfigurationRequest request = ((AddMetadataConfigurationRequest)(inValues[0]));
            return this.BeginAddMetadataConfiguration(request, callback, asyncState);
        }

        /// <summary>
        /// Wraps the single response in a one-element array, which becomes e.Results in
        /// OnAddMetadataConfigurationCompleted and is passed from there to the typed arguments.
        /// </summary>
        private object[] OnEndAddMetadataConfiguration(System.IAsyncResult result) {
            AddMetadataConfigurationResponse retVal = this.EndAddMetadataConfiguration(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises AddMetadataConfigurationCompleted once per finished call, on the context captured
        /// at the Async call; with no subscriber, nothing happens.
        /// </summary>
        private void OnAddMetadataConfigurationCompleted(object state) {
            if ((this.AddMetadataConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.AddMetadataConfigurationCompleted(this, new AddMetadataConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void AddMetadataConfigurationAsync(AddMetadataConfigurationRequest request) {
            // Passes a null userState, so handlers see null in UserState.
            this.AddMetadataConfigurationAsync(request, null);
        }

        /// <remarks/>
        public void AddMetadataConfigurationAsync(AddMetadataConfigurationRequest request, object userState) {
            // Same lazy caching as the other Async methods: only the first call allocates the
            // three delegates for this operation.
            if ((this.onBeginAddMetadataConfigurationDelegate == null)) {
                this.onBeginAddMetadataConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginAddMetadataConfiguration);
            }
            if ((this.onEndAddMetadataConfigurationDelegate == null)) {
                this.onEndAddMetadataConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndAddMetadataConfiguration);
            }
            if ((this.onAddMetadataConfigurationCompletedDelegate == null)) {
                this.onAddMetadataConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddMetadataConfigurationCompleted);
            }
            // After InvokeAsync returns, the request object is still referenced by the pending
            // call through inValues, so the caller should not reuse or change it until the
            // Completed event fires.
            base.InvokeAsync(this.onBeginAddMetadataConfigurationDelegate, new object[] {
                    request}, this.onEndAddMetadataConfigurationDelegate, this.onAddMetadataConfigurationCompletedDelegate, userState);
        }

        /// <remarks/>
        public RemoveMetadataConfigurationResponse RemoveMetadataConfiguration(RemoveMetadataConfigurationRequest request) {
            // Synchronous remove: the caller's thread waits for the RemoveMetadataConfiguration
            // response, and any fault is thrown here rather than reported through an event.
            return base.Channel.RemoveMetadataConfiguration(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveMetadataConfiguration(RemoveMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            // The channel calls callback when the call finishes, possibly on another thread, and
            // asyncState comes back as IAsyncResult.AsyncState.
            return base.Channel.BeginRemoveMetadataConfiguration(request, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RemoveMetadataConfigurationResponse EndRemoveMetadataConfiguration(System.IAsyncResult result) {
            // Needs the IAsyncResult returned by BeginRemoveMetadataConfiguration; it yields the
            // typed response or rethrows the call's error.
            return base.Channel.EndRemoveMetadataConfiguration(result);
        }

        /// <summary>
        /// Begin step for InvokeAsync; index 0 of inValues holds the request placed there by
        /// RemoveMetadataConfigurationAsync.
        /// </summary>
        private System.IAsyncResult OnBeginRemoveMetadataConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RemoveMetadataConfigurationRequest request = ((RemoveMetadataConfigurationRequest)(inValues[0]));
            return this.BeginRemoveMetadataConfiguration(request, callback, asyncState);
        }

        /// <summary>
        /// The one-element array keeps the same layout as every other OnEnd helper here: response
        /// at index 0.
        /// </summary>
        private object[] OnEndRemoveMetadataConfiguration(System.IAsyncResult result) {
            RemoveMetadataConfigurationResponse retVal = this.EndRemoveMetadataConfiguration(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// The cast in this method relies on InvokeAsync supplying InvokeAsyncCompletedEventArgs as
        /// state.
        /// </summary>
        private void OnRemoveMetadataConfigurationCompleted(object state) {
            if ((this.RemoveMetadataConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveMetadataConfigurationCompleted(this, new RemoveMetadataConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void RemoveMetadataConfigurationAsync(RemoveMetadataConfigurationRequest request) {
            // Fire-and-forget form with no userState; the outcome is seen only by
            // RemoveMetadataConfigurationCompleted handlers.
            this.RemoveMetadataConfigurationAsync(request, null);
        }

        /// <remarks/>
        public void RemoveMetadataConfigurationAsync(RemoveMetadataConfigurationRequest request, object userState) {
            // The null checks make the delegate setup run only on the first call for this
            // operation on this client instance.
            if ((this.onBeginRemoveMetadataConfigurationDelegate == null)) {
                this.onBeginRemoveMetadataConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginRemoveMetadataConfiguration);
            }
            if ((this.onEndRemoveMetadataConfigurationDelegate == null)) {
                this.onEndRemoveMetadataConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndRemoveMetadataConfiguration);
            }
            if ((this.onRemoveMetadataConfigurationCompletedDelegate == null)) {
                this.onRemoveMetadataConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveMetadataConfigurationCompleted);
            }
            // The delegates and userState go to InvokeAsync, which runs the begin step now and the
            // end and completion steps when the call finishes.
            base.InvokeAsync(this.onBeginRemoveMetadataConfigurationDelegate, new object[] {
                    request}, this.onEndRemoveMetadataConfigurationDelegate, this.onRemoveMetadataConfigurationCompletedDelegate, userState);
        }

        /// <remarks/>
        public AddAudioOutputConfigurationResponse AddAudioOutputConfiguration(AddAudioOutputConfigurationRequest request) {
            // Blocking call to add an audio output configuration; the response type is whatever
            // the channel returns, passed back unchanged.
            return base.Channel.AddAudioOutputConfiguration(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAddAudioOutputConfiguration(AddAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            // APM start for the audio output add; pair it with EndAddAudioOutputConfiguration on
            // the same IAsyncResult.
            return base.Channel.BeginAddAudioOutputConfiguration(request, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AddAudioOutputConfigurationResponse EndAddAudioOutputConfiguration(System.IAsyncResult result) {
            // Completes the channel call and returns its response, or throws the call's error.
            return base.Channel.EndAddAudioOutputConfiguration(result);
        }

        /// <summary>
        /// Unpacks the request from inValues[0] for InvokeAsync and starts the channel call.
        /// </summary>
        private System.IAsyncResult OnBeginAddAudioOutputConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            AddAudioOutputConfigurationRequest request = ((AddAudioOutputConfigurationRequest)(inValues[0]));
            return this.BeginAddAudioOutputConfiguration(request, callback, asyncState);
        }

        /// <summary>
        /// The response becomes the single element of the Results array seen by the completion
        /// step.
        /// </summary>
        private object[] OnEndAddAudioOutputConfiguration(System.IAsyncResult result) {
            AddAudioOutputConfigurationResponse retVal = this.EndAddAudioOutputConfiguration(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Converts the generic completion arguments into
        /// AddAudioOutputConfigurationCompletedEventArgs and raises the event only if a handler is
        /// attached.
        /// </summary>
        private void OnAddAudioOutputConfigurationCompleted(object state) {
            if ((this.AddAudioOutputConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.AddAudioOutputConfigurationCompleted(this, new AddAudioOutputConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void AddAudioOutputConfigurationAsync(AddAudioOutputConfigurationRequest request) {
            // Delegates to the two-argument overload with a null token.
            this.AddAudioOutputConfigurationAsync(request, null);
        }

        /// <remarks/>
        public void AddAudioOutputConfigurationAsync(AddAudioOutputConfigurationRequest request, object userState) {
            // Delegates are cached per operation, so this branch is taken only on the first
            // asynchronous add of an audio output configuration.
            if ((this.onBeginAddAudioOutputConfigurationDelegate == null)) {
                this.onBeginAddAudioOutputConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginAddAudioOutputConfiguration);
            }
            if ((this.onEndAddAudioOutputConfigurationDelegate == null)) {
                this.onEndAddAudioOutputConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndAddAudioOutputConfiguration);
            }
            if ((this.onAddAudioOutputConfigurationCompletedDelegate == null)) {
                this.onAddAudioOutputConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddAudioOutputConfigurationCompleted);
            }
            // Hands the request in a one-element array to InvokeAsync and returns without waiting
            // for the device.
            base.InvokeAsync(this.onBeginAddAudioOutputConfigurationDelegate, new object[] {
                    request}, this.onEndAddAudioOutputConfigurationDelegate, this.onAddAudioOutputConfigurationCompletedDelegate, userState);
        }

        /// <remarks/>
        public RemoveAudioOutputConfigurationResponse RemoveAudioOutputConfiguration(RemoveAudioOutputConfigurationRequest request) {
            // Blocking remove of an audio output configuration through the channel proxy.
            return base.Channel.RemoveAudioOutputConfiguration(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveAudioOutputConfiguration(RemoveAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            // Starts the asynchronous remove; callback and asyncState are forwarded unchanged to
            // the channel.
            return base.Channel.BeginRemoveAudioOutputConfiguration(request, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RemoveAudioOutputConfigurationResponse EndRemoveAudioOutputConfiguration(System.IAsyncResult result) {
            // Must receive the IAsyncResult from the matching Begin call.
            return base.Channel.EndRemoveAudioOutputConfiguration(result);
        }

        /// <summary>
        /// Reads the request back from inValues[0]; the array comes from
        /// RemoveAudioOutputConfigurationAsync.
        /// </summary>
        private System.IAsyncResult OnBeginRemoveAudioOutputConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RemoveAudioOutputConfigurationRequest request = ((RemoveAudioOutputConfigurationRequest)(inValues[0]));
            return this.BeginRemoveAudioOutputConfiguration(request, callback, asyncState);
        }

        /// <summary>
        /// End step for InvokeAsync; an exception thrown here becomes the Error of the completion
        /// arguments.
        /// </summary>
        private object[] OnEndRemoveAudioOutputConfiguration(System.IAsyncResult result) {
            RemoveAudioOutputConfigurationResponse retVal = this.EndRemoveAudioOutputConfiguration(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Runs on the context captured at the Async call and raises
        /// RemoveAudioOutputConfigurationCompleted if it has subscribers.
        /// </summary>
        private void OnRemoveAudioOutputConfigurationCompleted(object state) {
            if ((this.RemoveAudioOutputConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveAudioOutputConfigurationCompleted(this, new RemoveAudioOutputConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void RemoveAudioOutputConfigurationAsync(RemoveAudioOutputConfigurationRequest request) {
            // Null userState variant.
            this.RemoveAudioOutputConfigurationAsync(request, null);
        }

        /// <remarks/>
        public void RemoveAudioOutputConfigurationAsync(RemoveAudioOutputConfigurationRequest request, object userState) {
            // First-use creation of the begin, end and completion delegates for this operation.
            if ((this.onBeginRemoveAudioOutputConfigurationDelegate == null)) {
                this.onBeginRemoveAudioOutputConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginRemoveAudioOutputConfiguration);
            }
            if ((this.onEndRemoveAudioOutputConfigurationDelegate == null)) {
                this.onEndRemoveAudioOutputConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndRemoveAudioOutputConfiguration);
            }
            if ((this.onRemoveAudioOutputConfigurationCompletedDelegate == null)) {
                this.onRemoveAudioOutputConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveAudioOutputConfigurationCompleted);
            }
            // Starts the event-based call; the result is delivered only through
            // RemoveAudioOutputConfigurationCompleted.
            base.InvokeAsync(this.onBeginRemoveAudioOutputConfigurationDelegate, new object[] {
                    request}, this.onEndRemoveAudioOutputConfigurationDelegate, this.onRemoveAudioOutputConfigurationCompletedDelegate, userState);
        }

        /// <remarks/>
        public AddAudioDecoderConfigurationResponse AddAudioDecoderConfiguration(AddAudioDecoderConfigurationRequest request) {
            // Blocking add of an audio decoder configuration.
            return base.Channel.AddAudioDecoderConfiguration(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAddAudioDecoderConfiguration(AddAudioDecoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            // APM start; the returned IAsyncResult is what EndAddAudioDecoderConfiguration needs.
            return base.Channel.BeginAddAudioDecoderConfiguration(request, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AddAudioDecoderConfigurationResponse EndAddAudioDecoderConfiguration(System.IAsyncResult result) {
            // Returns the typed response or rethrows the channel error.
            return base.Channel.EndAddAudioDecoderConfiguration(result);
        }

        /// <summary>
        /// Begin helper for InvokeAsync; casts inValues[0] to the request type.
        /// </summary>
        private System.IAsyncResult OnBeginAddAudioDecoderConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            AddAudioDecoderConfigurationRequest request = ((AddAudioDecoderConfigurationRequest)(inValues[0]));
            return this.BeginAddAudioDecoderConfiguration(request, callback, asyncState);
        }

        /// <summary>
        /// Wraps the response so it lands at index 0 of the completion Results.
        /// </summary>
        private object[] OnEndAddAudioDecoderConfiguration(System.IAsyncResult result) {
            AddAudioDecoderConfigurationResponse retVal = this.EndAddAudioDecoderConfiguration(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises AddAudioDecoderConfigurationCompleted with the copied Results, Error, Cancelled
        /// and UserState.
        /// </summary>
        private void OnAddAudioDecoderConfigurationCompleted(object state) {
            if ((this.AddAudioDecoderConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.AddAudioDecoderConfigurationCompleted(this, new AddAudioDecoderConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void AddAudioDecoderConfigurationAsync(AddAudioDecoderConfigurationRequest request) {
            // Uses a null userState.
            this.AddAudioDecoderConfigurationAsync(request, null);
        }

        /// <remarks/>
        public void AddAudioDecoderConfigurationAsync(AddAudioDecoderConfigurationRequest request, object userState) {
            // Lazily builds and caches the three delegates for the audio decoder add.
            if ((this.onBeginAddAudioDecoderConfigurationDelegate == null)) {
                this.onBeginAddAudioDecoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginAddAudioDecoderConfiguration);
            }
            if ((this.onEndAddAudioDecoderConfigurationDelegate == null)) {
                this.onEndAddAudioDecoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndAddAudioDecoderConfiguration);
            }
            if ((this.onAddAudioDecoderConfigurationCompletedDelegate == null)) {
                this.onAddAudioDecoderConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddAudioDecoderConfigurationCompleted);
            }
            // The request travels as inValues[0] to OnBeginAddAudioDecoderConfiguration.
            base.InvokeAsync(this.onBeginAddAudioDecoderConfigurationDelegate, new object[] {
                    request}, this.onEndAddAudioDecoderConfigurationDelegate, this.onAddAudioDecoderConfigurationCompletedDelegate, userState);
        }

        /// <remarks/>
        public RemoveAudioDecoderConfigurationResponse RemoveAudioDecoderConfiguration(RemoveAudioDecoderConfigurationRequest request) {
            // Blocking remove of an audio decoder configuration.
            return base.Channel.RemoveAudioDecoderConfiguration(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveAudioDecoderConfiguration(RemoveAudioDecoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            // Forwards the APM start to the channel with the caller's callback and state.
            return base.Channel.BeginRemoveAudioDecoderConfiguration(request, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RemoveAudioDecoderConfigurationResponse EndRemoveAudioDecoderConfiguration(System.IAsyncResult result) {
            // Pairs with BeginRemoveAudioDecoderConfiguration on the same IAsyncResult.
            return base.Channel.EndRemoveAudioDecoderConfiguration(result);
        }

        /// <summary>
        /// Recovers the typed request from inValues[0] for the channel call.
        /// </summary>
        private System.IAsyncResult OnBeginRemoveAudioDecoderConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RemoveAudioDecoderConfigurationRequest request = ((RemoveAudioDecoderConfigurationRequest)(inValues[0]));
            return this.BeginRemoveAudioDecoderConfiguration(request, callback, asyncState);
        }

        /// <summary>
        /// One-element result array; an exception from End becomes the completion Error instead.
        /// </summary>
        private object[] OnEndRemoveAudioDecoderConfiguration(System.IAsyncResult result) {
            RemoveAudioDecoderConfigurationResponse retVal = this.EndRemoveAudioDecoderConfiguration(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Delivers the outcome to RemoveAudioDecoderConfigurationCompleted handlers, if any.
        /// </summary>
        private void OnRemoveAudioDecoderConfigurationCompleted(object state) {
            if ((this.RemoveAudioDecoderConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.RemoveAudioDecoderConfigurationCompleted(this, new RemoveAudioDecoderConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void RemoveAudioDecoderConfigurationAsync(RemoveAudioDecoderConfigurationRequest request) {
            // Calls the two-argument overload with a null token.
            this.RemoveAudioDecoderConfigurationAsync(request, null);
        }

        /// <remarks/>
        public void RemoveAudioDecoderConfigurationAsync(RemoveAudioDecoderConfigurationRequest request, object userState) {
            // Delegate fields for this operation are filled on the first call and reused
            // afterwards.
            if ((this.onBeginRemoveAudioDecoderConfigurationDelegate == null)) {
                this.onBeginRemoveAudioDecoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginRemoveAudioDecoderConfiguration);
            }
            if ((this.onEndRemoveAudioDecoderConfigurationDelegate == null)) {
                this.onEndRemoveAudioDecoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndRemoveAudioDecoderConfiguration);
            }
            if ((this.onRemoveAudioDecoderConfigurationCompletedDelegate == null)) {
                this.onRemoveAudioDecoderConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveAudioDecoderConfigurationCompleted);
            }
            // Starts the remove through InvokeAsync and returns immediately.
            base.InvokeAsync(this.onBeginRemoveAudioDecoderConfigurationDelegate, new object[] {
                    request}, this.onEndRemoveAudioDecoderConfigurationDelegate, this.onRemoveAudioDecoderConfigurationCompletedDelegate, userState);
        }

        /// <remarks/>
        public DeleteProfileResponse DeleteProfile(DeleteProfileRequest request) {
            // Blocking profile deletion; the request goes to the device through the channel proxy
            // as given.
            return base.Channel.DeleteProfile(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteProfile(DeleteProfileRequest request, System.AsyncCallback callback, object asyncState) {
            // APM start of the profile deletion.
            return base.Channel.BeginDeleteProfile(request, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public DeleteProfileResponse EndDeleteProfile(System.IAsyncResult result) {
            // Yields the DeleteProfileResponse, or throws any error of the call.
            return base.Channel.EndDeleteProfile(result);
        }

        /// <summary>
        /// Begin helper; the request sits at inValues[0], as DeleteProfileAsync packs it.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteProfile(object[] inValues, System.AsyncCallback callback, object asyncState) {
            DeleteProfileRequest request = ((DeleteProfileRequest)(inValues[0]));
            return this.BeginDeleteProfile(request, callback, asyncState);
        }

        /// <summary>
        /// Packs the response for the completion Results.
        /// </summary>
        private object[] OnEndDeleteProfile(System.IAsyncResult result) {
            DeleteProfileResponse retVal = this.EndDeleteProfile(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises DeleteProfileCompleted, so subscribers learn of the deletion's success or error
        /// through one event.
        /// </summary>
        private void OnDeleteProfileCompleted(object state) {
            if ((this.DeleteProfileCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteProfileCompleted(this, new DeleteProfileCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void DeleteProfileAsync(DeleteProfileRequest request) {
            // Null userState overload.
            this.DeleteProfileAsync(request, null);
        }

        /// <remarks/>
        public void DeleteProfileAsync(DeleteProfileRequest request, object userState) {
            // Caches the begin, end and completion delegates for DeleteProfile on first use.
            if ((this.onBeginDeleteProfileDelegate == null)) {
                this.onBeginDeleteProfileDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginDeleteProfile);
            }
            if ((this.onEndDeleteProfileDelegate == null)) {
                this.onEndDeleteProfileDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndDeleteProfile);
            }
            if ((this.onDeleteProfileCompletedDelegate == null)) {
                this.onDeleteProfileCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteProfileCompleted);
            }
            // The deletion result arrives only through DeleteProfileCompleted.
            base.InvokeAsync(this.onBeginDeleteProfileDelegate, new object[] {
                    request}, this.onEndDeleteProfileDelegate, this.onDeleteProfileCompletedDelegate, userState);
        }

        /// <remarks/>
        public GetVideoSourceConfigurationsMediaResponse GetVideoSourceConfigurations(GetVideoSourceConfigurationsMediaRequest request) {
            // The request and response types here carry a Media suffix; the channel method is
            // still GetVideoSourceConfigurations.
            return base.Channel.GetVideoSourceConfigurations(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoSourceConfigurations(GetVideoSourceConfigurationsMediaRequest request, System.AsyncCallback callback, object asyncState) {
            // APM start for listing video source configurations.
            return base.Channel.BeginGetVideoSourceConfigurations(request, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetVideoSourceConfigurationsMediaResponse EndGetVideoSourceConfigurations(System.IAsyncResult result) {
            // Completes the listing and returns the Media-suffixed response type.
            return base.Channel.EndGetVideoSourceConfigurations(result);
        }

        /// <summary>
        /// Unpacks GetVideoSourceConfigurationsMediaRequest from inValues[0].
        /// </summary>
        private System.IAsyncResult OnBeginGetVideoSourceConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetVideoSourceConfigurationsMediaRequest request = ((GetVideoSourceConfigurationsMediaRequest)(inValues[0]));
            return this.BeginGetVideoSourceConfigurations(request, callback, asyncState);
        }

        /// <summary>
        /// The response is placed at index 0 of the Results array.
        /// </summary>
        private object[] OnEndGetVideoSourceConfigurations(System.IAsyncResult result) {
            GetVideoSourceConfigurationsMediaResponse retVal = this.EndGetVideoSourceConfigurations(result);
            return new object[] {
                    retVal};
        }

        private void OnGetVideoSourceConfigurationsCompleted(object state) {
            if ((this.GetVideoSourceConfigurationsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                // The arguments type keeps the Media suffix of the request and response types,
                // while the event itself is named GetVideoSourceConfigurationsCompleted.
                this.GetVideoSourceConfigurationsCompleted(this, new GetVideoSourceConfigurationsMediaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void GetVideoSourceConfigurationsAsync(GetVideoSourceConfigurationsMediaRequest request) {
            // Null userState variant.
            this.GetVideoSourceConfigurationsAsync(request, null);
        }

        /// <remarks/>
        public void GetVideoSourceConfigurationsAsync(GetVideoSourceConfigurationsMediaRequest request, object userState) {
            // Lazy creation of this operation's three delegates.
            if ((this.onBeginGetVideoSourceConfigurationsDelegate == null)) {
                this.onBeginGetVideoSourceConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetVideoSourceConfigurations);
            }
            if ((this.onEndGetVideoSourceConfigurationsDelegate == null)) {
                this.onEndGetVideoSourceConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetVideoSourceConfigurations);
            }
            if ((this.onGetVideoSourceConfigurationsCompletedDelegate == null)) {
                this.onGetVideoSourceConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoSourceConfigurationsCompleted);
            }
            // The request goes as inValues[0]; the listing is delivered only through
            // GetVideoSourceConfigurationsCompleted.
            base.InvokeAsync(this.onBeginGetVideoSourceConfigurationsDelegate, new object[] {
                    request}, this.onEndGetVideoSourceConfigurationsDelegate, this.onGetVideoSourceConfigurationsCompletedDelegate, userState);
        }

        /// <remarks/>
        public GetVideoEncoderConfigurationsResponse GetVideoEncoderConfigurations(GetVideoEncoderConfigurationsRequest request) {
            // Blocking retrieval of video encoder configurations from the channel.
            return base.Channel.GetVideoEncoderConfigurations(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoEncoderConfigurations(GetVideoEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            // APM start for the encoder configuration listing.
            return base.Channel.BeginGetVideoEncoderConfigurations(request, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetVideoEncoderConfigurationsResponse EndGetVideoEncoderConfigurations(System.IAsyncResult result) {
            // Returns the GetVideoEncoderConfigurationsResponse or rethrows the call's error.
            return base.Channel.EndGetVideoEncoderConfigurations(result);
        }

        /// <summary>
        /// Begin helper that reads the request back from inValues[0].
        /// </summary>
        private System.IAsyncResult OnBeginGetVideoEncoderConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetVideoEncoderConfigurationsRequest request = ((GetVideoEncoderConfigurationsRequest)(inValues[0]));
            return this.BeginGetVideoEncoderConfigurations(request, callback, asyncState);
        }

        /// <summary>
        /// Wraps the response for the completion Results.
        /// </summary>
        private object[] OnEndGetVideoEncoderConfigurations(System.IAsyncResult result) {
            GetVideoEncoderConfigurationsResponse retVal = this.EndGetVideoEncoderConfigurations(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises GetVideoEncoderConfigurationsCompleted only when a handler is attached.
        /// </summary>
        private void OnGetVideoEncoderConfigurationsCompleted(object state) {
            if ((this.GetVideoEncoderConfigurationsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVideoEncoderConfigurationsCompleted(this, new GetVideoEncoderConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void GetVideoEncoderConfigurationsAsync(GetVideoEncoderConfigurationsRequest request) {
            // Forwards with a null userState to the two-argument overload.
            this.GetVideoEncoderConfigurationsAsync(request, null);
        }
    }
}
