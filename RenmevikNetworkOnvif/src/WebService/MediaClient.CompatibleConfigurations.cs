/*
 * Sends media-configuration queries over a WCF client in three calling styles: blocking calls,
 * Begin/End pairs and event-based Async methods. Blocking and Begin/End methods go straight to
 * base.Channel. Each Async method instead hands three private adapters to ClientBase.InvokeAsync.
 * The request travels in a one-element object array to the OnBegin adapter, which casts it back
 * and calls Begin; the OnEnd adapter wraps the typed response in a one-element array; the
 * OnCompleted adapter raises the operation's own event. Adapter delegates are cached in instance
 * fields and reused by later calls.
 */
namespace Renmevik.Network.Onvif.WebService
{
    public partial class MediaClient : System.ServiceModel.ClientBase<Media>, Media
    {
        
        /// <remarks/>
        public void GetAudioSourceConfigurationAsync(GetAudioSourceConfigurationMediaRequest request, object userState)
        {
            // Each of the three delegates is built on the first call and kept in a field, so later
            // calls on the same client reuse it rather than allocating a new one.
            if ((this.onBeginGetAudioSourceConfigurationDelegate == null))
            {
                // InvokeAsync calls this begin delegate with the object array built below to start
                // the request on the channel.
                this.onBeginGetAudioSourceConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioSourceConfiguration);
            }
            if ((this.onEndGetAudioSourceConfigurationDelegate == null))
            {
                // The end delegate turns the finished IAsyncResult into the object array that
                // InvokeAsync later passes to the completion callback as Results.
                this.onEndGetAudioSourceConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioSourceConfiguration);
            }
            if ((this.onGetAudioSourceConfigurationCompletedDelegate == null))
            {
                // A SendOrPostCallback fits because InvokeAsync posts the completion through the
                // synchronization context captured when the call started, so the completed event
                // is raised there, for example on a UI thread if one was current.
                this.onGetAudioSourceConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioSourceConfigurationCompleted);
            }
            // The request is the only element of the array, at index 0, which is where the OnBegin
            // adapter reads it; userState comes back unchanged in the completion arguments so a
            // caller can tell overlapping calls apart.
            base.InvokeAsync(this.onBeginGetAudioSourceConfigurationDelegate, new object[] {
                        request}, this.onEndGetAudioSourceConfigurationDelegate, this.onGetAudioSourceConfigurationCompletedDelegate, userState);
        }
        /// <remarks/>
        public GetAudioEncoderConfigurationResponse GetAudioEncoderConfiguration(GetAudioEncoderConfigurationRequest request)
        {
            // Blocking call: returns only once the channel has a reply, and a fault or
            // communication error is thrown from here to the caller.
            return base.Channel.GetAudioEncoderConfiguration(request);
        }
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioEncoderConfiguration(GetAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState)
        {
            // Asynchronous Programming Model entry point: callback runs when the reply arrives,
            // and asyncState is carried on the returned IAsyncResult for that callback to read.
            return base.Channel.BeginGetAudioEncoderConfiguration(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioEncoderConfigurationResponse EndGetAudioEncoderConfiguration(System.IAsyncResult result)
        {
            // Expects the IAsyncResult returned by the matching BeginGetAudioEncoderConfiguration;
            // it yields the response or throws the error raised during the call.
            return base.Channel.EndGetAudioEncoderConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginGetAudioEncoderConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // The cast matches arrays built by GetAudioEncoderConfigurationAsync, which places the
            // typed request at index 0; a null request is passed on as null.
            GetAudioEncoderConfigurationRequest request = ((GetAudioEncoderConfigurationRequest)(inValues[0]));
            // Goes through this class's own Begin method, so the Begin/End pair and the Async path
            // share one route to the channel.
            return this.BeginGetAudioEncoderConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndGetAudioEncoderConfiguration(System.IAsyncResult result)
        {
            // Runs inside the base class's completion handling; an exception thrown by End is
            // caught there and handed to the completed callback as e.Error rather than thrown to
            // the caller.
            GetAudioEncoderConfigurationResponse retVal = this.EndGetAudioEncoderConfiguration(result);
            // One element only: the response ends up at index 0 of e.Results in the completion
            // callback.
            return new object[] {
                    retVal};
        }
        
        private void OnGetAudioEncoderConfigurationCompleted(object state)
        {
            // With no handler attached, the outcome of the call, error included, is discarded
            // here.
            if ((this.GetAudioEncoderConfigurationCompleted != null))
            {
                // state is the InvokeAsyncCompletedEventArgs that InvokeAsync posts to the
                // callback registered in GetAudioEncoderConfigurationAsync, so the cast matches.
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                // Results, Error, Cancelled and UserState are copied into the operation's own
                // event args, and the event is raised with this client as sender.
                this.GetAudioEncoderConfigurationCompleted(this, new GetAudioEncoderConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetAudioEncoderConfigurationAsync(GetAudioEncoderConfigurationRequest request)
        {
            // Convenience overload that passes a null userState, so completions of several
            // concurrent calls made this way cannot be told apart by UserState.
            this.GetAudioEncoderConfigurationAsync(request, null);
        }
        
        /// <remarks/>
        public void GetAudioEncoderConfigurationAsync(GetAudioEncoderConfigurationRequest request, object userState)
        {
            // Same create-once pattern as for the audio source operation: the delegate fields stay
            // set for the lifetime of the client.
            if ((this.onBeginGetAudioEncoderConfigurationDelegate == null))
            {
                this.onBeginGetAudioEncoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioEncoderConfiguration);
            }
            if ((this.onEndGetAudioEncoderConfigurationDelegate == null))
            {
                this.onEndGetAudioEncoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioEncoderConfiguration);
            }
            if ((this.onGetAudioEncoderConfigurationCompletedDelegate == null))
            {
                this.onGetAudioEncoderConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioEncoderConfigurationCompleted);
            }
            // Trace: GetAudioEncoderConfigurationAsync(req) builds { req }, OnBegin reads index 0
            // and calls Begin, OnEnd returns { response }, and OnCompleted raises
            // GetAudioEncoderConfigurationCompleted with that array as Results.
            base.InvokeAsync(this.onBeginGetAudioEncoderConfigurationDelegate, new object[] {
                        request}, this.onEndGetAudioEncoderConfigurationDelegate, this.onGetAudioEncoderConfigurationCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public GetVideoAnalyticsConfigurationResponse GetVideoAnalyticsConfiguration(GetVideoAnalyticsConfigurationRequest request)
        {
            // Synchronous video analytics query; the calling thread waits for the reply.
            return base.Channel.GetVideoAnalyticsConfiguration(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoAnalyticsConfiguration(GetVideoAnalyticsConfigurationRequest request, System.AsyncCallback callback, object asyncState)
        {
            // Hidden from normal editor completion by the EditorBrowsable attribute; it only
            // forwards the request, callback and state to the channel.
            return base.Channel.BeginGetVideoAnalyticsConfiguration(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetVideoAnalyticsConfigurationResponse EndGetVideoAnalyticsConfiguration(System.IAsyncResult result)
        {
            // Passing an IAsyncResult from a different operation's Begin call is not a valid
            // pairing for this End method.
            return base.Channel.EndGetVideoAnalyticsConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginGetVideoAnalyticsConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // inValues is the array created in GetVideoAnalyticsConfigurationAsync, so index 0
            // always holds a request of this type or null.
            GetVideoAnalyticsConfigurationRequest request = ((GetVideoAnalyticsConfigurationRequest)(inValues[0]));
            // The IAsyncResult returned here is what the base class later passes to
            // OnEndGetVideoAnalyticsConfiguration.
            return this.BeginGetVideoAnalyticsConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndGetVideoAnalyticsConfiguration(System.IAsyncResult result)
        {
            // Blocks only if the call has not finished; when reached through InvokeAsync the call
            // is already complete.
            GetVideoAnalyticsConfigurationResponse retVal = this.EndGetVideoAnalyticsConfiguration(result);
            // Wrapping in an array matches the EndOperationDelegate signature, which returns
            // object[] for any operation.
            return new object[] {
                    retVal};
        }
        
        private void OnGetVideoAnalyticsConfigurationCompleted(object state)
        {
            // The event field is read twice, once for the check and once for the call; this check
            // is the only thing that stops a call with no subscriber.
            if ((this.GetVideoAnalyticsConfigurationCompleted != null))
            {
                // The base class supplies completion data in this general form; the cast recovers
                // Results, Error, Cancelled and UserState.
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                // Handlers should check Error and Cancelled in the typed args before reading the
                // response.
                this.GetVideoAnalyticsConfigurationCompleted(this, new GetVideoAnalyticsConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetVideoAnalyticsConfigurationAsync(GetVideoAnalyticsConfigurationRequest request)
        {
            // Delegates to the two-argument overload so delegate setup lives in one place.
            this.GetVideoAnalyticsConfigurationAsync(request, null);
        }
        
        /// <remarks/>
        public void GetVideoAnalyticsConfigurationAsync(GetVideoAnalyticsConfigurationRequest request, object userState)
        {
            // The begin delegate binds to this instance, so cached delegates always target the
            // client that created them.
            if ((this.onBeginGetVideoAnalyticsConfigurationDelegate == null))
            {
                this.onBeginGetVideoAnalyticsConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetVideoAnalyticsConfiguration);
            }
            if ((this.onEndGetVideoAnalyticsConfigurationDelegate == null))
            {
                this.onEndGetVideoAnalyticsConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetVideoAnalyticsConfiguration);
            }
            if ((this.onGetVideoAnalyticsConfigurationCompletedDelegate == null))
            {
                this.onGetVideoAnalyticsConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoAnalyticsConfigurationCompleted);
            }
            // InvokeAsync returns at once; the result arrives later only through
            // GetVideoAnalyticsConfigurationCompleted.
            base.InvokeAsync(this.onBeginGetVideoAnalyticsConfigurationDelegate, new object[] {
                        request}, this.onEndGetVideoAnalyticsConfigurationDelegate, this.onGetVideoAnalyticsConfigurationCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public GetMetadataConfigurationResponse GetMetadataConfiguration(GetMetadataConfigurationRequest request)
        {
            // Synchronous metadata configuration query, forwarded unchanged to the channel.
            return base.Channel.GetMetadataConfiguration(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMetadataConfiguration(GetMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState)
        {
            // The channel starts the request; this method adds nothing beyond forwarding the three
            // arguments.
            return base.Channel.BeginGetMetadataConfiguration(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetMetadataConfigurationResponse EndGetMetadataConfiguration(System.IAsyncResult result)
        {
            // Completes the metadata call started by BeginGetMetadataConfiguration and returns its
            // typed response.
            return base.Channel.EndGetMetadataConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginGetMetadataConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // Reads the request back from the untyped array InvokeAsync carries between the Async
            // call and this adapter.
            GetMetadataConfigurationRequest request = ((GetMetadataConfigurationRequest)(inValues[0]));
            return this.BeginGetMetadataConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndGetMetadataConfiguration(System.IAsyncResult result)
        {
            // Any fault surfaces here and is turned into e.Error by the base class rather than
            // escaping to the thread pool.
            GetMetadataConfigurationResponse retVal = this.EndGetMetadataConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetMetadataConfigurationCompleted(object state)
        {
            // No subscriber means no work is done on completion beyond this check.
            if ((this.GetMetadataConfigurationCompleted != null))
            {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                // The typed args wrap e.Results, the one-element array produced by
                // OnEndGetMetadataConfiguration.
                this.GetMetadataConfigurationCompleted(this, new GetMetadataConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetMetadataConfigurationAsync(GetMetadataConfigurationRequest request)
        {
            // userState defaults to null in this overload.
            this.GetMetadataConfigurationAsync(request, null);
        }
        
        /// <remarks/>
        public void GetMetadataConfigurationAsync(GetMetadataConfigurationRequest request, object userState)
        {
            // Created only once; repeated Async calls allocate just the request array.
            if ((this.onBeginGetMetadataConfigurationDelegate == null))
            {
                this.onBeginGetMetadataConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetMetadataConfiguration);
            }
            if ((this.onEndGetMetadataConfigurationDelegate == null))
            {
                this.onEndGetMetadataConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetMetadataConfiguration);
            }
            if ((this.onGetMetadataConfigurationCompletedDelegate == null))
            {
                this.onGetMetadataConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMetadataConfigurationCompleted);
            }
            // Each call starts an independent operation; several may be outstanding at once, each
            // identified only by its userState.
            base.InvokeAsync(this.onBeginGetMetadataConfigurationDelegate, new object[] {
                        request}, this.onEndGetMetadataConfigurationDelegate, this.onGetMetadataConfigurationCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public GetAudioOutputConfigurationMediaResponse GetAudioOutputConfiguration(GetAudioOutputConfigurationMediaRequest request)
        {
            // Request and response types here carry a Media suffix, and the completed args type
            // follows the same naming.
            return base.Channel.GetAudioOutputConfiguration(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioOutputConfiguration(GetAudioOutputConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState)
        {
            // Starts the audio output configuration call; the reply is collected with
            // EndGetAudioOutputConfiguration.
            return base.Channel.BeginGetAudioOutputConfiguration(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioOutputConfigurationMediaResponse EndGetAudioOutputConfiguration(System.IAsyncResult result)
        {
            // Returns the Media-suffixed response type that GetAudioOutputConfiguration also
            // returns.
            return base.Channel.EndGetAudioOutputConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginGetAudioOutputConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // Cast to the Media-suffixed request type, matching what
            // GetAudioOutputConfigurationAsync places at index 0.
            GetAudioOutputConfigurationMediaRequest request = ((GetAudioOutputConfigurationMediaRequest)(inValues[0]));
            return this.BeginGetAudioOutputConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndGetAudioOutputConfiguration(System.IAsyncResult result)
        {
            // The response type here must stay in step with the EndGetAudioOutputConfiguration
            // signature.
            GetAudioOutputConfigurationMediaResponse retVal = this.EndGetAudioOutputConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAudioOutputConfigurationCompleted(object state)
        {
            if ((this.GetAudioOutputConfigurationCompleted != null))
            {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                // Uses GetAudioOutputConfigurationMediaCompletedEventArgs, so handlers of this
                // event get that wrapper type.
                this.GetAudioOutputConfigurationCompleted(this, new GetAudioOutputConfigurationMediaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetAudioOutputConfigurationAsync(GetAudioOutputConfigurationMediaRequest request)
        {
            // Forwards with a null userState.
            this.GetAudioOutputConfigurationAsync(request, null);
        }
        
        /// <remarks/>
        public void GetAudioOutputConfigurationAsync(GetAudioOutputConfigurationMediaRequest request, object userState)
        {
            // Binds the three audio output adapters once per client instance.
            if ((this.onBeginGetAudioOutputConfigurationDelegate == null))
            {
                this.onBeginGetAudioOutputConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioOutputConfiguration);
            }
            if ((this.onEndGetAudioOutputConfigurationDelegate == null))
            {
                this.onEndGetAudioOutputConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioOutputConfiguration);
            }
            if ((this.onGetAudioOutputConfigurationCompletedDelegate == null))
            {
                this.onGetAudioOutputConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioOutputConfigurationCompleted);
            }
            // The request array and userState follow the same layout as every other Async method
            // in this class.
            base.InvokeAsync(this.onBeginGetAudioOutputConfigurationDelegate, new object[] {
                        request}, this.onEndGetAudioOutputConfigurationDelegate, this.onGetAudioOutputConfigurationCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public GetAudioDecoderConfigurationResponse GetAudioDecoderConfiguration(GetAudioDecoderConfigurationRequest request)
        {
            // Synchronous audio decoder configuration query.
            return base.Channel.GetAudioDecoderConfiguration(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioDecoderConfiguration(GetAudioDecoderConfigurationRequest request, System.AsyncCallback callback, object asyncState)
        {
            // Asynchronous start of the audio decoder query; pair it with
            // EndGetAudioDecoderConfiguration.
            return base.Channel.BeginGetAudioDecoderConfiguration(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioDecoderConfigurationResponse EndGetAudioDecoderConfiguration(System.IAsyncResult result)
        {
            // Takes the IAsyncResult from BeginGetAudioDecoderConfiguration and returns the
            // decoder response.
            return base.Channel.EndGetAudioDecoderConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginGetAudioDecoderConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            GetAudioDecoderConfigurationRequest request = ((GetAudioDecoderConfigurationRequest)(inValues[0]));
            // Starts the channel call through the public Begin method with the callback supplied
            // by InvokeAsync.
            return this.BeginGetAudioDecoderConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndGetAudioDecoderConfiguration(System.IAsyncResult result)
        {
            GetAudioDecoderConfigurationResponse retVal = this.EndGetAudioDecoderConfiguration(result);
            // Packs the decoder response for the base class's completion posting.
            return new object[] {
                    retVal};
        }
        
        private void OnGetAudioDecoderConfigurationCompleted(object state)
        {
            if ((this.GetAudioDecoderConfigurationCompleted != null))
            {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                // Raised on the context captured when GetAudioDecoderConfigurationAsync was
                // called.
                this.GetAudioDecoderConfigurationCompleted(this, new GetAudioDecoderConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetAudioDecoderConfigurationAsync(GetAudioDecoderConfigurationRequest request)
        {
            // Shortcut for the overload below with no user state.
            this.GetAudioDecoderConfigurationAsync(request, null);
        }
        
        /// <remarks/>
        public void GetAudioDecoderConfigurationAsync(GetAudioDecoderConfigurationRequest request, object userState)
        {
            if ((this.onBeginGetAudioDecoderConfigurationDelegate == null))
            {
                this.onBeginGetAudioDecoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioDecoderConfiguration);
            }
            if ((this.onEndGetAudioDecoderConfigurationDelegate == null))
            {
                this.onEndGetAudioDecoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioDecoderConfiguration);
            }
            if ((this.onGetAudioDecoderConfigurationCompletedDelegate == null))
            {
                this.onGetAudioDecoderConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioDecoderConfigurationCompleted);
            }
            // Every Async method in this class hands InvokeAsync the same set of arguments: begin
            // delegate, request array, end delegate, completion callback and userState.
            base.InvokeAsync(this.onBeginGetAudioDecoderConfigurationDelegate, new object[] {
                        request}, this.onEndGetAudioDecoderConfigurationDelegate, this.onGetAudioDecoderConfigurationCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public GetCompatibleVideoEncoderConfigurationsResponse GetCompatibleVideoEncoderConfigurations(GetCompatibleVideoEncoderConfigurationsRequest request)
        {
            // Synchronous query for video encoder configurations compatible with the request; the
            // channel does the filtering.
            return base.Channel.GetCompatibleVideoEncoderConfigurations(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCompatibleVideoEncoderConfigurations(GetCompatibleVideoEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState)
        {
            // Asynchronous start of the compatible video encoder query.
            return base.Channel.BeginGetCompatibleVideoEncoderConfigurations(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetCompatibleVideoEncoderConfigurationsResponse EndGetCompatibleVideoEncoderConfigurations(System.IAsyncResult result)
        {
            // Ends the compatible video encoder query and returns the plural Configurations
            // response.
            return base.Channel.EndGetCompatibleVideoEncoderConfigurations(result);
        }
        
        private System.IAsyncResult OnBeginGetCompatibleVideoEncoderConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            GetCompatibleVideoEncoderConfigurationsRequest request = ((GetCompatibleVideoEncoderConfigurationsRequest)(inValues[0]));
            // Forwards the unpacked request with the base class's callback and state untouched.
            return this.BeginGetCompatibleVideoEncoderConfigurations(request, callback, asyncState);
        }
        
        private object[] OnEndGetCompatibleVideoEncoderConfigurations(System.IAsyncResult result)
        {
            GetCompatibleVideoEncoderConfigurationsResponse retVal = this.EndGetCompatibleVideoEncoderConfigurations(result);
            // Even though the response holds a collection, it travels as a single object at index
            // 0.
            return new object[] {
                    retVal};
        }
        
        private void OnGetCompatibleVideoEncoderConfigurationsCompleted(object state)
        {
            if ((this.GetCompatibleVideoEncoderConfigurationsCompleted != null))
            {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                // Handlers of GetCompatibleVideoEncoderConfigurationsCompleted receive the typed
                // args built here.
                this.GetCompatibleVideoEncoderConfigurationsCompleted(this, new GetCompatibleVideoEncoderConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetCompatibleVideoEncoderConfigurationsAsync(GetCompatibleVideoEncoderConfigurationsRequest request)
        {
            // Calls the userState overload with null.
            this.GetCompatibleVideoEncoderConfigurationsAsync(request, null);
        }
        
        /// <remarks/>
        public void GetCompatibleVideoEncoderConfigurationsAsync(GetCompatibleVideoEncoderConfigurationsRequest request, object userState)
        {
            if ((this.onBeginGetCompatibleVideoEncoderConfigurationsDelegate == null))
            {
                this.onBeginGetCompatibleVideoEncoderConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetCompatibleVideoEncoderConfigurations);
            }
            if ((this.onEndGetCompatibleVideoEncoderConfigurationsDelegate == null))
            {
                this.onEndGetCompatibleVideoEncoderConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetCompatibleVideoEncoderConfigurations);
            }
            if ((this.onGetCompatibleVideoEncoderConfigurationsCompletedDelegate == null))
            {
                this.onGetCompatibleVideoEncoderConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompatibleVideoEncoderConfigurationsCompleted);
            }
            // Trace: GetCompatibleVideoEncoderConfigurationsAsync(req, 7) starts the call and
            // later raises the completed event with UserState 7 and Results holding the one
            // response.
            base.InvokeAsync(this.onBeginGetCompatibleVideoEncoderConfigurationsDelegate, new object[] {
                        request}, this.onEndGetCompatibleVideoEncoderConfigurationsDelegate, this.onGetCompatibleVideoEncoderConfigurationsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public GetCompatibleVideoSourceConfigurationsResponse GetCompatibleVideoSourceConfigurations(GetCompatibleVideoSourceConfigurationsRequest request)
        {
            // Synchronous query for compatible video source configurations.
            return base.Channel.GetCompatibleVideoSourceConfigurations(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCompatibleVideoSourceConfigurations(GetCompatibleVideoSourceConfigurationsRequest request, System.AsyncCallback callback, object asyncState)
        {
            // Begin half of the compatible video source query in the Asynchronous Programming
            // Model.
            return base.Channel.BeginGetCompatibleVideoSourceConfigurations(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetCompatibleVideoSourceConfigurationsResponse EndGetCompatibleVideoSourceConfigurations(System.IAsyncResult result)
        {
            // End half; must receive the IAsyncResult from
            // BeginGetCompatibleVideoSourceConfigurations.
            return base.Channel.EndGetCompatibleVideoSourceConfigurations(result);
        }
        
        private System.IAsyncResult OnBeginGetCompatibleVideoSourceConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            GetCompatibleVideoSourceConfigurationsRequest request = ((GetCompatibleVideoSourceConfigurationsRequest)(inValues[0]));
            // Request comes from index 0 of the array built by
            // GetCompatibleVideoSourceConfigurationsAsync.
            return this.BeginGetCompatibleVideoSourceConfigurations(request, callback, asyncState);
        }
        
        private object[] OnEndGetCompatibleVideoSourceConfigurations(System.IAsyncResult result)
        {
            GetCompatibleVideoSourceConfigurationsResponse retVal = this.EndGetCompatibleVideoSourceConfigurations(result);
            // One-element result array for the completion callback.
            return new object[] {
                    retVal};
        }
        
        private void OnGetCompatibleVideoSourceConfigurationsCompleted(object state)
        {
            if ((this.GetCompatibleVideoSourceConfigurationsCompleted != null))
            {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                // The event is raised only when a handler is attached, with this client as sender.
                this.GetCompatibleVideoSourceConfigurationsCompleted(this, new GetCompatibleVideoSourceConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetCompatibleVideoSourceConfigurationsAsync(GetCompatibleVideoSourceConfigurationsRequest request)
        {
            // Null userState overload.
            this.GetCompatibleVideoSourceConfigurationsAsync(request, null);
        }
        
        /// <remarks/>
        public void GetCompatibleVideoSourceConfigurationsAsync(GetCompatibleVideoSourceConfigurationsRequest request, object userState)
        {
            if ((this.onBeginGetCompatibleVideoSourceConfigurationsDelegate == null))
            {
                this.onBeginGetCompatibleVideoSourceConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetCompatibleVideoSourceConfigurations);
            }
            if ((this.onEndGetCompatibleVideoSourceConfigurationsDelegate == null))
            {
                this.onEndGetCompatibleVideoSourceConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetCompatibleVideoSourceConfigurations);
            }
            if ((this.onGetCompatibleVideoSourceConfigurationsCompletedDelegate == null))
            {
                this.onGetCompatibleVideoSourceConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompatibleVideoSourceConfigurationsCompleted);
            }
            // Completion arrives through OnGetCompatibleVideoSourceConfigurationsCompleted once
            // End has run.
            base.InvokeAsync(this.onBeginGetCompatibleVideoSourceConfigurationsDelegate, new object[] {
                        request}, this.onEndGetCompatibleVideoSourceConfigurationsDelegate, this.onGetCompatibleVideoSourceConfigurationsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public GetCompatibleAudioEncoderConfigurationsResponse GetCompatibleAudioEncoderConfigurations(GetCompatibleAudioEncoderConfigurationsRequest request)
        {
            // Synchronous query for compatible audio encoder configurations.
            return base.Channel.GetCompatibleAudioEncoderConfigurations(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCompatibleAudioEncoderConfigurations(GetCompatibleAudioEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState)
        {
            // Begins the compatible audio encoder query; the callback fires when the reply is in.
            return base.Channel.BeginGetCompatibleAudioEncoderConfigurations(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetCompatibleAudioEncoderConfigurationsResponse EndGetCompatibleAudioEncoderConfigurations(System.IAsyncResult result)
        {
            // Returns the compatible audio encoder response or throws the call's error.
            return base.Channel.EndGetCompatibleAudioEncoderConfigurations(result);
        }
        
        private System.IAsyncResult OnBeginGetCompatibleAudioEncoderConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            GetCompatibleAudioEncoderConfigurationsRequest request = ((GetCompatibleAudioEncoderConfigurationsRequest)(inValues[0]));
            // Hands the typed request to the public Begin method so both asynchronous styles reach
            // the same channel call.
            return this.BeginGetCompatibleAudioEncoderConfigurations(request, callback, asyncState);
        }
        
        private object[] OnEndGetCompatibleAudioEncoderConfigurations(System.IAsyncResult result)
        {
            GetCompatibleAudioEncoderConfigurationsResponse retVal = this.EndGetCompatibleAudioEncoderConfigurations(result);
            // Result packed at index 0 for e.Results.
            return new object[] {
                    retVal};
        }
        
        private void OnGetCompatibleAudioEncoderConfigurationsCompleted(object state)
        {
            if ((this.GetCompatibleAudioEncoderConfigurationsCompleted != null))
            {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                // Copies the base completion data into the compatible audio encoder args before
                // raising the event.
                this.GetCompatibleAudioEncoderConfigurationsCompleted(this, new GetCompatibleAudioEncoderConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetCompatibleAudioEncoderConfigurationsAsync(GetCompatibleAudioEncoderConfigurationsRequest request)
        {
            // Passes null as userState to the full overload.
            this.GetCompatibleAudioEncoderConfigurationsAsync(request, null);
        }
        
        /// <remarks/>
        public void GetCompatibleAudioEncoderConfigurationsAsync(GetCompatibleAudioEncoderConfigurationsRequest request, object userState)
        {
            if ((this.onBeginGetCompatibleAudioEncoderConfigurationsDelegate == null))
            {
                this.onBeginGetCompatibleAudioEncoderConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetCompatibleAudioEncoderConfigurations);
            }
            if ((this.onEndGetCompatibleAudioEncoderConfigurationsDelegate == null))
            {
                this.onEndGetCompatibleAudioEncoderConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetCompatibleAudioEncoderConfigurations);
            }
            if ((this.onGetCompatibleAudioEncoderConfigurationsCompletedDelegate == null))
            {
                this.onGetCompatibleAudioEncoderConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompatibleAudioEncoderConfigurationsCompleted);
            }
            // Returns before any reply; results come back only via
            // GetCompatibleAudioEncoderConfigurationsCompleted.
            base.InvokeAsync(this.onBeginGetCompatibleAudioEncoderConfigurationsDelegate, new object[] {
                        request}, this.onEndGetCompatibleAudioEncoderConfigurationsDelegate, this.onGetCompatibleAudioEncoderConfigurationsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public GetCompatibleAudioSourceConfigurationsResponse GetCompatibleAudioSourceConfigurations(GetCompatibleAudioSourceConfigurationsRequest request)
        {
            // Synchronous query for compatible audio source configurations.
            return base.Channel.GetCompatibleAudioSourceConfigurations(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCompatibleAudioSourceConfigurations(GetCompatibleAudioSourceConfigurationsRequest request, System.AsyncCallback callback, object asyncState)
        {
            // Begins the compatible audio source query through the channel.
            return base.Channel.BeginGetCompatibleAudioSourceConfigurations(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetCompatibleAudioSourceConfigurationsResponse EndGetCompatibleAudioSourceConfigurations(System.IAsyncResult result)
        {
            // Ends the compatible audio source query started by
            // BeginGetCompatibleAudioSourceConfigurations.
            return base.Channel.EndGetCompatibleAudioSourceConfigurations(result);
        }
        
        private System.IAsyncResult OnBeginGetCompatibleAudioSourceConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // Casts the array element back to the compatible audio source request type.
            GetCompatibleAudioSourceConfigurationsRequest request = ((GetCompatibleAudioSourceConfigurationsRequest)(inValues[0]));
            return this.BeginGetCompatibleAudioSourceConfigurations(request, callback, asyncState);
        }
        
        private object[] OnEndGetCompatibleAudioSourceConfigurations(System.IAsyncResult result)
        {
            // End is called here, so any error from the compatible audio source call is raised at
            // this point.
            GetCompatibleAudioSourceConfigurationsResponse retVal = this.EndGetCompatibleAudioSourceConfigurations(result);
            return new object[] {
                    retVal};
        }
    }
}
