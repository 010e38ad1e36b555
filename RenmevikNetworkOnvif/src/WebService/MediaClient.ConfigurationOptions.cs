/*
 * Exposes a group of configuration operations of the Media service contract in three call styles:
 * a blocking call, a Begin/End pair and an event-based Async method. Each style forwards to the
 * channel that ClientBase builds for the Media contract, so binding, endpoint and credentials are
 * set up outside these methods. In the event-based style, the Async method creates three cached
 * delegates and passes them to ClientBase.InvokeAsync. InvokeAsync calls the OnBegin adapter, then
 * the OnEnd adapter when the reply arrives, and finally posts the OnCompleted adapter, which
 * raises the matching Completed event. The adapters pass requests and responses through object
 * arrays, and every adapter uses the single slot at index 0.
 */
namespace Renmevik.Network.Onvif.WebService
{

    public partial class MediaClient : System.ServiceModel.ClientBase<Media>, Media
    {
        /// <summary>
        /// Starts the set operation in the Begin/End style. The channel returns an IAsyncResult at
        /// once and later invokes callback, with asyncState available on that result, once the
        /// reply or a failure is in. The attribute only hides the method from default IntelliSense
        /// lists; callers can still use it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetVideoAnalyticsConfiguration(SetVideoAnalyticsConfigurationRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSetVideoAnalyticsConfiguration(request, callback, asyncState);
        }
        
        /// <summary>
        /// Takes the IAsyncResult returned by the matching Begin call and blocks until the reply is
        /// in if it has not arrived yet. A service fault or transport error is thrown here, not in
        /// Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetVideoAnalyticsConfigurationResponse EndSetVideoAnalyticsConfiguration(System.IAsyncResult result)
        {
            return base.Channel.EndSetVideoAnalyticsConfiguration(result);
        }
        
        /// <summary>
        /// Has the shape of ClientBase's BeginOperationDelegate. InvokeAsync hands back the array
        /// built in SetVideoAnalyticsConfigurationAsync, so index 0 holds the caller's request and
        /// no other slot is used.
        /// </summary>
        private System.IAsyncResult OnBeginSetVideoAnalyticsConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // A null request passes through the cast unchanged. An element of another type would
            // throw InvalidCastException before any message is sent.
            SetVideoAnalyticsConfigurationRequest inValue0 = ((SetVideoAnalyticsConfigurationRequest )( ( inValues[0])));
            return this.BeginSetVideoAnalyticsConfiguration(inValue0, callback, asyncState);
        }
        
        /// <summary>
        /// Has the shape of EndOperationDelegate. The one-element array it returns is what
        /// InvokeAsync later exposes as Results on the completion arguments. If End throws,
        /// InvokeAsync catches the exception and reports it as Error instead.
        /// </summary>
        private object[] OnEndSetVideoAnalyticsConfiguration(System.IAsyncResult result)
        {
            SetVideoAnalyticsConfigurationResponse retVal = this.EndSetVideoAnalyticsConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// InvokeAsync posts this through the AsyncOperation it captured when the call started.
        /// When the caller had a SynchronizationContext, such as a UI thread, handlers therefore
        /// run on that context rather than on an I/O thread.
        /// </summary>
        private void OnSetVideoAnalyticsConfigurationCompleted(object state)
        {
            // With no subscriber, the outcome, including any error, is discarded without notice.
            // Handlers must be attached before the call completes, not merely before it starts.
            if ((this.SetVideoAnalyticsConfigurationCompleted != null))
            {
                // The state object is always the InvokeAsyncCompletedEventArgs that InvokeAsync
                // built, so the direct cast cannot meet any other type on this path.
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)( state));
                // Copies all four parts into the typed arguments. When Error is set, Results is
                // null, so a handler should check Error or Cancelled before reading the response.
                this.SetVideoAnalyticsConfigurationCompleted(this, new SetVideoAnalyticsConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null userState, so a handler cannot tell overlapping calls on this client apart
        /// by their token.
        /// </summary>
        public void SetVideoAnalyticsConfigurationAsync(SetVideoAnalyticsConfigurationRequest request)
        {
            this.SetVideoAnalyticsConfigurationAsync(request, null);
        }
        
        /// <summary>
        /// Returns as soon as the call is queued. The response, or the error, arrives only through
        /// the SetVideoAnalyticsConfigurationCompleted event.
        /// </summary>
        public void SetVideoAnalyticsConfigurationAsync(SetVideoAnalyticsConfigurationRequest request, object userState)
        {
            // Each delegate is built on the first call and kept in a field of this client. Later
            // calls reuse it instead of allocating a new one each time.
            if ((this.onBeginSetVideoAnalyticsConfigurationDelegate == null))
            {
                this.onBeginSetVideoAnalyticsConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginSetVideoAnalyticsConfiguration);
            }
            if ((this.onEndSetVideoAnalyticsConfigurationDelegate == null))
            {
                this.onEndSetVideoAnalyticsConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndSetVideoAnalyticsConfiguration);
            }
            if ((this.onSetVideoAnalyticsConfigurationCompletedDelegate == null))
            {
                this.onSetVideoAnalyticsConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetVideoAnalyticsConfigurationCompleted);
            }
            // The object array must list the request first, because
            // OnBeginSetVideoAnalyticsConfiguration reads index 0. userState is carried through
            // unchanged to UserState on the event arguments.
            base.InvokeAsync(this.onBeginSetVideoAnalyticsConfigurationDelegate, new object[] {
                        request}, this.onEndSetVideoAnalyticsConfigurationDelegate, this.onSetVideoAnalyticsConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocks the calling thread until the reply arrives. Faults and communication errors
        /// surface as exceptions from this call.
        /// </summary>
        public SetMetadataConfigurationResponse SetMetadataConfiguration(SetMetadataConfigurationRequest request)
        {
            return base.Channel.SetMetadataConfiguration(request);
        }
        
        /// <summary>
        /// Begin half of the asynchronous pair for the metadata setting. The IAsyncResult it
        /// returns must later be passed to EndSetMetadataConfiguration to obtain the response.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetMetadataConfiguration(SetMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSetMetadataConfiguration(request, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a call started by BeginSetMetadataConfiguration, waiting if needed. Any error
        /// the operation met is thrown from here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetMetadataConfigurationResponse EndSetMetadataConfiguration(System.IAsyncResult result)
        {
            return base.Channel.EndSetMetadataConfiguration(result);
        }
        
        /// <summary>
        /// Called by InvokeAsync with the single-element array built in
        /// SetMetadataConfigurationAsync. It unpacks the request and starts the channel call
        /// through the public Begin method.
        /// </summary>
        private System.IAsyncResult OnBeginSetMetadataConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            SetMetadataConfigurationRequest inValue0 = ((SetMetadataConfigurationRequest )( ( inValues[0])));
            return this.BeginSetMetadataConfiguration(inValue0, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the response so InvokeAsync can store it as Results. An exception from End is
        /// captured by InvokeAsync and becomes Error rather than escaping.
        /// </summary>
        private object[] OnEndSetMetadataConfiguration(System.IAsyncResult result)
        {
            SetMetadataConfigurationResponse retVal = this.EndSetMetadataConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the context captured at call time. If no handler is attached, the result and
        /// any error are dropped.
        /// </summary>
        private void OnSetMetadataConfigurationCompleted(object state)
        {
            if ((this.SetMetadataConfigurationCompleted != null))
            {
                // The state argument always comes from InvokeAsync, so this cast always matches
                // its type.
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)( state));
                this.SetMetadataConfigurationCompleted(this, new SetMetadataConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that sends a null userState, so completions of concurrent calls
        /// look alike to handlers.
        /// </summary>
        public void SetMetadataConfigurationAsync(SetMetadataConfigurationRequest request)
        {
            this.SetMetadataConfigurationAsync(request, null);
        }

        /// <summary>
        /// Event-based entry point that returns at once and reports through
        /// SetMetadataConfigurationCompleted. The delegate fields are filled lazily the first time
        /// and then reused.
        /// </summary>
        public void SetMetadataConfigurationAsync(SetMetadataConfigurationRequest request, object userState)
        {
            if ((this.onBeginSetMetadataConfigurationDelegate == null))
            {
                this.onBeginSetMetadataConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginSetMetadataConfiguration);
            }
            if ((this.onEndSetMetadataConfigurationDelegate == null))
            {
                this.onEndSetMetadataConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndSetMetadataConfiguration);
            }
            if ((this.onSetMetadataConfigurationCompletedDelegate == null))
            {
                this.onSetMetadataConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetMetadataConfigurationCompleted);
            }
            // The request sits at index 0 because OnBeginSetMetadataConfiguration reads it from
            // there. Reordering or adding elements would break that adapter.
            base.InvokeAsync(this.onBeginSetMetadataConfigurationDelegate, new object[] {
                        request}, this.onEndSetMetadataConfigurationDelegate, this.onSetMetadataConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Synchronous call that sends the audio output settings and waits for the service's reply,
        /// throwing on fault.
        /// </summary>
        public SetAudioOutputConfigurationResponse SetAudioOutputConfiguration(SetAudioOutputConfigurationRequest request)
        {
            return base.Channel.SetAudioOutputConfiguration(request);
        }
        
        /// <summary>
        /// Starts the audio output set without blocking. callback runs when the reply or an error
        /// is ready, and End must then be called with the returned IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetAudioOutputConfiguration(SetAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSetAudioOutputConfiguration(request, callback, asyncState);
        }

        /// <summary>
        /// Finishes the audio output call. This is where an error raised during the asynchronous
        /// operation is rethrown to the caller.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetAudioOutputConfigurationResponse EndSetAudioOutputConfiguration(System.IAsyncResult result)
        {
            return base.Channel.EndSetAudioOutputConfiguration(result);
        }
        
        /// <summary>
        /// Adapter that InvokeAsync calls with the argument array. Index 0 is the
        /// SetAudioOutputConfigurationRequest placed there by SetAudioOutputConfigurationAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSetAudioOutputConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            SetAudioOutputConfigurationRequest inValue0 = ((SetAudioOutputConfigurationRequest )( ( inValues[0])));
            return this.BeginSetAudioOutputConfiguration(inValue0, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the one response into the array form that InvokeAsync expects back from an
        /// EndOperationDelegate.
        /// </summary>
        private object[] OnEndSetAudioOutputConfiguration(System.IAsyncResult result)
        {
            SetAudioOutputConfigurationResponse retVal = this.EndSetAudioOutputConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Turns the generic completion arguments into the typed ones for
        /// SetAudioOutputConfigurationCompleted. Nothing is raised when the event has no handlers.
        /// </summary>
        private void OnSetAudioOutputConfigurationCompleted(object state)
        {
            if ((this.SetAudioOutputConfigurationCompleted != null))
            {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)( state));
                this.SetAudioOutputConfigurationCompleted(this, new SetAudioOutputConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same as the two-argument overload with userState null.
        /// </summary>
        public void SetAudioOutputConfigurationAsync(SetAudioOutputConfigurationRequest request)
        {
            this.SetAudioOutputConfigurationAsync(request, null);
        }
        
        /// <summary>
        /// Lazily builds the begin, end and completion delegates for this operation, then starts
        /// the call through InvokeAsync, which returns without waiting.
        /// </summary>
        public void SetAudioOutputConfigurationAsync(SetAudioOutputConfigurationRequest request, object userState)
        {
            if ((this.onBeginSetAudioOutputConfigurationDelegate == null))
            {
                this.onBeginSetAudioOutputConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginSetAudioOutputConfiguration);
            }
            if ((this.onEndSetAudioOutputConfigurationDelegate == null))
            {
                this.onEndSetAudioOutputConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndSetAudioOutputConfiguration);
            }
            if ((this.onSetAudioOutputConfigurationCompletedDelegate == null))
            {
                this.onSetAudioOutputConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAudioOutputConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginSetAudioOutputConfigurationDelegate, new object[] {
                        request}, this.onEndSetAudioOutputConfigurationDelegate, this.onSetAudioOutputConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking form of the audio decoder set. Its request type carries the Media suffix,
        /// unlike the other set operations here.
        /// </summary>
        public SetAudioDecoderConfigurationResponse SetAudioDecoderConfiguration(SetAudioDecoderConfigurationMediaRequest request)
        {
            return base.Channel.SetAudioDecoderConfiguration(request);
        }
        
        /// <summary>
        /// Starts the audio decoder set on the channel. asyncState is returned to the caller's
        /// callback through the IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetAudioDecoderConfiguration(SetAudioDecoderConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSetAudioDecoderConfiguration(request, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from BeginSetAudioDecoderConfiguration and blocks until
        /// that call is done.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetAudioDecoderConfigurationResponse EndSetAudioDecoderConfiguration(System.IAsyncResult result)
        {
            return base.Channel.EndSetAudioDecoderConfiguration(result);
        }
        
        /// <summary>
        /// Reads the request from index 0 of the array that SetAudioDecoderConfigurationAsync
        /// passed to InvokeAsync and starts the Begin call.
        /// </summary>
        private System.IAsyncResult OnBeginSetAudioDecoderConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            SetAudioDecoderConfigurationMediaRequest inValue0 = ((SetAudioDecoderConfigurationMediaRequest )( ( inValues[0])));
            return this.BeginSetAudioDecoderConfiguration(inValue0, callback, asyncState);
        }
        
        /// <summary>
        /// The single-element array returned here reaches the handler as Results in
        /// SetAudioDecoderConfigurationCompletedEventArgs.
        /// </summary>
        private object[] OnEndSetAudioDecoderConfiguration(System.IAsyncResult result)
        {
            SetAudioDecoderConfigurationResponse retVal = this.EndSetAudioDecoderConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs once per completed call on the captured context and forwards results, error,
        /// cancellation flag and user state to subscribers.
        /// </summary>
        private void OnSetAudioDecoderConfigurationCompleted(object state)
        {
            if ((this.SetAudioDecoderConfigurationCompleted != null))
            {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)( state));
                this.SetAudioDecoderConfigurationCompleted(this, new SetAudioDecoderConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetAudioDecoderConfigurationAsync(SetAudioDecoderConfigurationMediaRequest request)
        {
            this.SetAudioDecoderConfigurationAsync(request, null);
        }
        
        /// <summary>
        /// Example: SetAudioDecoderConfigurationAsync(req, 5) makes InvokeAsync call OnBegin with
        /// new object[]{ req }. OnEnd then returns new object[]{ response }, and handlers see that
        /// array as Results and 5 as UserState.
        /// </summary>
        public void SetAudioDecoderConfigurationAsync(SetAudioDecoderConfigurationMediaRequest request, object userState)
        {
            if ((this.onBeginSetAudioDecoderConfigurationDelegate == null))
            {
                this.onBeginSetAudioDecoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginSetAudioDecoderConfiguration);
            }
            if ((this.onEndSetAudioDecoderConfigurationDelegate == null))
            {
                this.onEndSetAudioDecoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndSetAudioDecoderConfiguration);
            }
            if ((this.onSetAudioDecoderConfigurationCompletedDelegate == null))
            {
                this.onSetAudioDecoderConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAudioDecoderConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginSetAudioDecoderConfigurationDelegate, new object[] {
                        request}, this.onEndSetAudioDecoderConfigurationDelegate, this.onSetAudioDecoderConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Asks the service for the allowed video source settings and blocks until the options come
        /// back.
        /// </summary>
        public GetVideoSourceConfigurationOptionsMediaResponse GetVideoSourceConfigurationOptions(GetVideoSourceConfigurationOptionsMediaRequest request)
        {
            return base.Channel.GetVideoSourceConfigurationOptions(request);
        }
        
        /// <summary>
        /// Begin half of the video source options query. It returns at once, and the callback
        /// signals when EndGetVideoSourceConfigurationOptions can return without waiting.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoSourceConfigurationOptions(GetVideoSourceConfigurationOptionsMediaRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetVideoSourceConfigurationOptions(request, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the options response for the given IAsyncResult, or throws the error that the
        /// call produced.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetVideoSourceConfigurationOptionsMediaResponse EndGetVideoSourceConfigurationOptions(System.IAsyncResult result)
        {
            return base.Channel.EndGetVideoSourceConfigurationOptions(result);
        }
        
        /// <summary>
        /// Adapter from InvokeAsync's array form to the typed Begin call. Only inValues[0] is read.
        /// </summary>
        private System.IAsyncResult OnBeginGetVideoSourceConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            GetVideoSourceConfigurationOptionsMediaRequest inValue0 = ((GetVideoSourceConfigurationOptionsMediaRequest )( ( inValues[0])));
            return this.BeginGetVideoSourceConfigurationOptions(inValue0, callback, asyncState);
        }
        
        /// <summary>
        /// Packs the options response so that the completion arguments can expose it as Results.
        /// </summary>
        private object[] OnEndGetVideoSourceConfigurationOptions(System.IAsyncResult result)
        {
            GetVideoSourceConfigurationOptionsMediaResponse retVal = this.EndGetVideoSourceConfigurationOptions(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Skips all work when nobody listens to GetVideoSourceConfigurationOptionsCompleted, so an
        /// error in that case goes unreported.
        /// </summary>
        private void OnGetVideoSourceConfigurationOptionsCompleted(object state)
        {
            if ((this.GetVideoSourceConfigurationOptionsCompleted != null))
            {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)( state));
                this.GetVideoSourceConfigurationOptionsCompleted(this, new GetVideoSourceConfigurationOptionsMediaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVideoSourceConfigurationOptionsAsync(GetVideoSourceConfigurationOptionsMediaRequest request)
        {
            this.GetVideoSourceConfigurationOptionsAsync(request, null);
        }
        
        /// <summary>
        /// The cached delegates are bound to this client instance. Every completion of this
        /// operation therefore raises this client's event, whichever caller started it, and
        /// userState is how handlers tell the calls apart.
        /// </summary>
        public void GetVideoSourceConfigurationOptionsAsync(GetVideoSourceConfigurationOptionsMediaRequest request, object userState)
        {
            if ((this.onBeginGetVideoSourceConfigurationOptionsDelegate == null))
            {
                this.onBeginGetVideoSourceConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetVideoSourceConfigurationOptions);
            }
            if ((this.onEndGetVideoSourceConfigurationOptionsDelegate == null))
            {
                this.onEndGetVideoSourceConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetVideoSourceConfigurationOptions);
            }
            if ((this.onGetVideoSourceConfigurationOptionsCompletedDelegate == null))
            {
                this.onGetVideoSourceConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoSourceConfigurationOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetVideoSourceConfigurationOptionsDelegate, new object[] {
                        request}, this.onEndGetVideoSourceConfigurationOptionsDelegate, this.onGetVideoSourceConfigurationOptionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking query for the video encoder settings that the service accepts.
        /// </summary>
        public GetVideoEncoderConfigurationOptionsResponse GetVideoEncoderConfigurationOptions(GetVideoEncoderConfigurationOptionsRequest request)
        {
            return base.Channel.GetVideoEncoderConfigurationOptions(request);
        }
        
        /// <summary>
        /// Starts the video encoder options query without blocking the caller.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoEncoderConfigurationOptions(GetVideoEncoderConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetVideoEncoderConfigurationOptions(request, callback, asyncState);
        }
        
        /// <summary>
        /// Ends the video encoder options query, waiting if the reply has not arrived yet and
        /// rethrowing any failure.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetVideoEncoderConfigurationOptionsResponse EndGetVideoEncoderConfigurationOptions(System.IAsyncResult result)
        {
            return base.Channel.EndGetVideoEncoderConfigurationOptions(result);
        }
        
        /// <summary>
        /// Receives the array from GetVideoEncoderConfigurationOptionsAsync and casts its first
        /// element to the request type.
        /// </summary>
        private System.IAsyncResult OnBeginGetVideoEncoderConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            GetVideoEncoderConfigurationOptionsRequest inValue0 = ((GetVideoEncoderConfigurationOptionsRequest )( ( inValues[0])));
            return this.BeginGetVideoEncoderConfigurationOptions(inValue0, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single response in a one-element array for InvokeAsync.
        /// </summary>
        private object[] OnEndGetVideoEncoderConfigurationOptions(System.IAsyncResult result)
        {
            GetVideoEncoderConfigurationOptionsResponse retVal = this.EndGetVideoEncoderConfigurationOptions(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Example: after GetVideoEncoderConfigurationOptionsAsync(req, "cam1") succeeds, handlers
        /// get Error null, Cancelled false, UserState "cam1", and Results holding the one response
        /// from OnEnd.
        /// </summary>
        private void OnGetVideoEncoderConfigurationOptionsCompleted(object state)
        {
            if ((this.GetVideoEncoderConfigurationOptionsCompleted != null))
            {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)( state));
                this.GetVideoEncoderConfigurationOptionsCompleted(this, new GetVideoEncoderConfigurationOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVideoEncoderConfigurationOptionsAsync(GetVideoEncoderConfigurationOptionsRequest request)
        {
            this.GetVideoEncoderConfigurationOptionsAsync(request, null);
        }
        
        /// <summary>
        /// Creates the three delegates only when their fields are still null, then queues the call
        /// and returns.
        /// </summary>
        public void GetVideoEncoderConfigurationOptionsAsync(GetVideoEncoderConfigurationOptionsRequest request, object userState)
        {
            if ((this.onBeginGetVideoEncoderConfigurationOptionsDelegate == null))
            {
                this.onBeginGetVideoEncoderConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetVideoEncoderConfigurationOptions);
            }
            if ((this.onEndGetVideoEncoderConfigurationOptionsDelegate == null))
            {
                this.onEndGetVideoEncoderConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetVideoEncoderConfigurationOptions);
            }
            if ((this.onGetVideoEncoderConfigurationOptionsCompletedDelegate == null))
            {
                this.onGetVideoEncoderConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoEncoderConfigurationOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetVideoEncoderConfigurationOptionsDelegate, new object[] {
                        request}, this.onEndGetVideoEncoderConfigurationOptionsDelegate, this.onGetVideoEncoderConfigurationOptionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking query for the audio source options. Its request and response types carry the
        /// Media suffix.
        /// </summary>
        public GetAudioSourceConfigurationOptionsMediaResponse GetAudioSourceConfigurationOptions(GetAudioSourceConfigurationOptionsMediaRequest request)
        {
            return base.Channel.GetAudioSourceConfigurationOptions(request);
        }
        
        /// <summary>
        /// Begins the audio source options query. The returned IAsyncResult is the handle for the
        /// matching End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioSourceConfigurationOptions(GetAudioSourceConfigurationOptionsMediaRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetAudioSourceConfigurationOptions(request, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the audio source options query, blocking until done and rethrowing any fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioSourceConfigurationOptionsMediaResponse EndGetAudioSourceConfigurationOptions(System.IAsyncResult result)
        {
            return base.Channel.EndGetAudioSourceConfigurationOptions(result);
        }

        /// <summary>
        /// Casts index 0 of the InvokeAsync argument array to the audio source options request and
        /// begins the call.
        /// </summary>
        private System.IAsyncResult OnBeginGetAudioSourceConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            GetAudioSourceConfigurationOptionsMediaRequest inValue0 = ((GetAudioSourceConfigurationOptionsMediaRequest )( ( inValues[0])));
            return this.BeginGetAudioSourceConfigurationOptions(inValue0, callback, asyncState);
        }
        
        /// <summary>
        /// The one-element result array is what the typed completion arguments receive as Results.
        /// </summary>
        private object[] OnEndGetAudioSourceConfigurationOptions(System.IAsyncResult result)
        {
            GetAudioSourceConfigurationOptionsMediaResponse retVal = this.EndGetAudioSourceConfigurationOptions(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Delivers the outcome on the captured context. With no subscriber, the work is skipped
        /// and the result is lost.
        /// </summary>
        private void OnGetAudioSourceConfigurationOptionsCompleted(object state)
        {
            if ((this.GetAudioSourceConfigurationOptionsCompleted != null))
            {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)( state));
                this.GetAudioSourceConfigurationOptionsCompleted(this, new GetAudioSourceConfigurationOptionsMediaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioSourceConfigurationOptionsAsync(GetAudioSourceConfigurationOptionsMediaRequest request)
        {
            this.GetAudioSourceConfigurationOptionsAsync(request, null);
        }
        
        /// <summary>
        /// Starts the event-based audio source options query. Its result arrives only through
        /// GetAudioSourceConfigurationOptionsCompleted.
        /// </summary>
        public void GetAudioSourceConfigurationOptionsAsync(GetAudioSourceConfigurationOptionsMediaRequest request, object userState)
        {
            if ((this.onBeginGetAudioSourceConfigurationOptionsDelegate == null))
            {
                this.onBeginGetAudioSourceConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioSourceConfigurationOptions);
            }
            if ((this.onEndGetAudioSourceConfigurationOptionsDelegate == null))
            {
                this.onEndGetAudioSourceConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioSourceConfigurationOptions);
            }
            if ((this.onGetAudioSourceConfigurationOptionsCompletedDelegate == null))
            {
                this.onGetAudioSourceConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioSourceConfigurationOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioSourceConfigurationOptionsDelegate, new object[] {
                        request}, this.onEndGetAudioSourceConfigurationOptionsDelegate, this.onGetAudioSourceConfigurationOptionsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking query for the audio encoder options the service supports.
        /// </summary>
        public GetAudioEncoderConfigurationOptionsResponse GetAudioEncoderConfigurationOptions(GetAudioEncoderConfigurationOptionsRequest request)
        {
            return base.Channel.GetAudioEncoderConfigurationOptions(request);
        }
        
        /// <summary>
        /// Starts the audio encoder options query. callback is invoked when the reply or an error
        /// is available.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioEncoderConfigurationOptions(GetAudioEncoderConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetAudioEncoderConfigurationOptions(request, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for and returns the audio encoder options, or throws the error the call produced.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioEncoderConfigurationOptionsResponse EndGetAudioEncoderConfigurationOptions(System.IAsyncResult result)
        {
            return base.Channel.EndGetAudioEncoderConfigurationOptions(result);
        }
        
        /// <summary>
        /// Unpacks the request from the array that GetAudioEncoderConfigurationOptionsAsync built
        /// and begins the channel call.
        /// </summary>
        private System.IAsyncResult OnBeginGetAudioEncoderConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            GetAudioEncoderConfigurationOptionsRequest inValue0 = ((GetAudioEncoderConfigurationOptionsRequest )( ( inValues[0])));
            return this.BeginGetAudioEncoderConfigurationOptions(inValue0, callback, asyncState);
        }
        
        /// <summary>
        /// Places the response at index 0, matching the single-slot layout used by every adapter in
        /// this client.
        /// </summary>
        private object[] OnEndGetAudioEncoderConfigurationOptions(System.IAsyncResult result)
        {
            GetAudioEncoderConfigurationOptionsResponse retVal = this.EndGetAudioEncoderConfigurationOptions(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts InvokeAsync's generic arguments into
        /// GetAudioEncoderConfigurationOptionsCompletedEventArgs for subscribers, if any are
        /// attached.
        /// </summary>
        private void OnGetAudioEncoderConfigurationOptionsCompleted(object state)
        {
            if ((this.GetAudioEncoderConfigurationOptionsCompleted != null))
            {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)( state));
                this.GetAudioEncoderConfigurationOptionsCompleted(this, new GetAudioEncoderConfigurationOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioEncoderConfigurationOptionsAsync(GetAudioEncoderConfigurationOptionsRequest request)
        {
            this.GetAudioEncoderConfigurationOptionsAsync(request, null);
        }
        
        /// <summary>
        /// Builds the cached delegates on first use, then starts the call and returns without
        /// waiting for the reply.
        /// </summary>
        public void GetAudioEncoderConfigurationOptionsAsync(GetAudioEncoderConfigurationOptionsRequest request, object userState)
        {
            if ((this.onBeginGetAudioEncoderConfigurationOptionsDelegate == null))
            {
                this.onBeginGetAudioEncoderConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioEncoderConfigurationOptions);
            }
            if ((this.onEndGetAudioEncoderConfigurationOptionsDelegate == null))
            {
                this.onEndGetAudioEncoderConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioEncoderConfigurationOptions);
            }
            if ((this.onGetAudioEncoderConfigurationOptionsCompletedDelegate == null))
            {
                this.onGetAudioEncoderConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioEncoderConfigurationOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioEncoderConfigurationOptionsDelegate, new object[] {
                        request}, this.onEndGetAudioEncoderConfigurationOptionsDelegate, this.onGetAudioEncoderConfigurationOptionsCompletedDelegate, userState);
        }

        /// <summary>
        /// Blocking query for the metadata configuration options.
        /// </summary>
        public GetMetadataConfigurationOptionsResponse GetMetadataConfigurationOptions(GetMetadataConfigurationOptionsRequest request)
        {
            return base.Channel.GetMetadataConfigurationOptions(request);
        }
        
        /// <summary>
        /// Begin half of the metadata options query. Pass its IAsyncResult to
        /// EndGetMetadataConfigurationOptions.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMetadataConfigurationOptions(GetMetadataConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetMetadataConfigurationOptions(request, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the metadata options query, blocking if needed and rethrowing any error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetMetadataConfigurationOptionsResponse EndGetMetadataConfigurationOptions(System.IAsyncResult result)
        {
            return base.Channel.EndGetMetadataConfigurationOptions(result);
        }
        
        /// <summary>
        /// Reads the metadata options request from index 0 of the array that InvokeAsync passes in.
        /// </summary>
        private System.IAsyncResult OnBeginGetMetadataConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            GetMetadataConfigurationOptionsRequest inValue0 = ((GetMetadataConfigurationOptionsRequest )( ( inValues[0])));
            return this.BeginGetMetadataConfigurationOptions(inValue0, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the response for InvokeAsync, which exposes it as Results on the completion
        /// arguments.
        /// </summary>
        private object[] OnEndGetMetadataConfigurationOptions(System.IAsyncResult result)
        {
            GetMetadataConfigurationOptionsResponse retVal = this.EndGetMetadataConfigurationOptions(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetMetadataConfigurationOptionsCompleted on the captured context. Nothing happens
        /// when it has no handlers.
        /// </summary>
        private void OnGetMetadataConfigurationOptionsCompleted(object state)
        {
            if ((this.GetMetadataConfigurationOptionsCompleted != null))
            {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)( state));
                this.GetMetadataConfigurationOptionsCompleted(this, new GetMetadataConfigurationOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the metadata options query with a null userState, so handlers receive null as
        /// UserState.
        /// </summary>
        public void GetMetadataConfigurationOptionsAsync(GetMetadataConfigurationOptionsRequest request)
        {
            this.GetMetadataConfigurationOptionsAsync(request, null);
        }
    }
}
