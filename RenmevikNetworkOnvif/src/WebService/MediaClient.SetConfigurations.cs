/*
 * Exposes the Media service's compatible-configuration queries and configuration setters in three
 * calling styles. The styles are a blocking call, a Begin/End pair and an event-based Async
 * method. The blocking call and the Begin/End pair forward straight to the channel proxy that
 * ClientBase supplies. Each Async method lazily builds three delegates: a Begin adapter, an End
 * adapter and a completion callback. It stores them in per-operation fields and hands them to
 * ClientBase.InvokeAsync, which runs Begin, then End, then posts the callback. That callback
 * raises the matching Completed event on the caller's synchronization context.
 */
namespace Renmevik.Network.Onvif.WebService {
    using System;
    using System.ComponentModel;
    using System.Threading;
    using System.Security;
    
    
    public partial class MediaClient : System.ServiceModel.ClientBase<Media>, Media {

        /// <summary>
        /// Runs as the SendOrPostCallback that ClientBase.InvokeAsync posts when the operation
        /// finishes. Under a UI synchronization context it therefore executes on the thread that
        /// started the call, not on the I/O thread.
        /// </summary>
        private void OnGetCompatibleAudioSourceConfigurationsCompleted(object state) {
            // With no subscribers the completion is dropped silently, so the response or any error
            // is discarded without being thrown anywhere.
            if ((this.GetCompatibleAudioSourceConfigurationsCompleted != null)) {
                // The cast holds because InvokeAsync posts an InvokeAsyncCompletedEventArgs to
                // this callback. Results is the array returned by the End adapter; when the call
                // failed, Error carries the exception instead.
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                // Repackages the four values into typed args. UserState lets one handler tell
                // overlapping calls apart: two calls started with userState 1 and 2 arrive
                // carrying 1 and 2, in whichever order they finish.
                this.GetCompatibleAudioSourceConfigurationsCompleted(this, new GetCompatibleAudioSourceConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes a null user state, so handlers see e.UserState as null and cannot tell concurrent
        /// calls made through this overload apart.
        /// </summary>
        public void GetCompatibleAudioSourceConfigurationsAsync(GetCompatibleAudioSourceConfigurationsRequest request) {
            this.GetCompatibleAudioSourceConfigurationsAsync(request, null);
        }

        /// <summary>
        /// Returns at once; the outcome arrives only through
        /// GetCompatibleAudioSourceConfigurationsCompleted. Each adapter delegate is built on first
        /// use and kept in a field, so later calls on this client reuse the same instances.
        /// </summary>
        public void GetCompatibleAudioSourceConfigurationsAsync(GetCompatibleAudioSourceConfigurationsRequest request, object userState) {
            if ((this.onBeginGetCompatibleAudioSourceConfigurationsDelegate == null)) {
                this.onBeginGetCompatibleAudioSourceConfigurationsDelegate = new BeginOperationDelegate(this.OnBeginGetCompatibleAudioSourceConfigurations);
            }
            if ((this.onEndGetCompatibleAudioSourceConfigurationsDelegate == null)) {
                this.onEndGetCompatibleAudioSourceConfigurationsDelegate = new EndOperationDelegate(this.OnEndGetCompatibleAudioSourceConfigurations);
            }
            if ((this.onGetCompatibleAudioSourceConfigurationsCompletedDelegate == null)) {
                this.onGetCompatibleAudioSourceConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompatibleAudioSourceConfigurationsCompleted);
            }
            // InvokeAsync wraps the request in a one-element array, calls the Begin adapter, calls
            // the End adapter when the channel completes, then posts the completion callback with
            // userState. Failures in Begin or End are delivered through e.Error rather than thrown
            // from here.
            base.InvokeAsync(this.onBeginGetCompatibleAudioSourceConfigurationsDelegate, new object[] {
                        request}, this.onEndGetCompatibleAudioSourceConfigurationsDelegate, this.onGetCompatibleAudioSourceConfigurationsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call through the channel proxy, which is opened on first use. Faults, timeouts
        /// and communication errors are thrown directly to the caller.
        /// </summary>
        public GetCompatibleVideoAnalyticsConfigurationsResponse GetCompatibleVideoAnalyticsConfigurations(GetCompatibleVideoAnalyticsConfigurationsRequest request) {
            return base.Channel.GetCompatibleVideoAnalyticsConfigurations(request);
        }
        
        /// <summary>
        /// EditorBrowsable Advanced hides this Begin/End pair from default IntelliSense listings.
        /// The returned IAsyncResult must be passed to EndGetCompatibleVideoAnalyticsConfigurations
        /// to obtain the response or the exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCompatibleVideoAnalyticsConfigurations(GetCompatibleVideoAnalyticsConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleVideoAnalyticsConfigurations(request, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the operation started by the matching Begin completes. The result passed in
        /// must come from that Begin call on this client's channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public GetCompatibleVideoAnalyticsConfigurationsResponse EndGetCompatibleVideoAnalyticsConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleVideoAnalyticsConfigurations(result);
        }
        
        /// <summary>
        /// Matches BeginOperationDelegate. InvokeAsync hands over the array given by the Async
        /// method, whose index 0 holds the request, so the cast holds on that path.
        /// </summary>
        private System.IAsyncResult OnBeginGetCompatibleVideoAnalyticsConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetCompatibleVideoAnalyticsConfigurationsRequest request = ((GetCompatibleVideoAnalyticsConfigurationsRequest)(inValues[0]));
            return this.BeginGetCompatibleVideoAnalyticsConfigurations(request, callback, asyncState);
        }
        
        /// <summary>
        /// Matches EndOperationDelegate. The one-element array it returns becomes e.Results,
        /// placing the typed response at index 0 for the completed event args.
        /// </summary>
        private object[] OnEndGetCompatibleVideoAnalyticsConfigurations(System.IAsyncResult result) {
            GetCompatibleVideoAnalyticsConfigurationsResponse retVal = this.EndGetCompatibleVideoAnalyticsConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Posted completion for the video analytics query. It is skipped entirely when no handler
        /// is subscribed.
        /// </summary>
        private void OnGetCompatibleVideoAnalyticsConfigurationsCompleted(object state) {
            if ((this.GetCompatibleVideoAnalyticsConfigurationsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCompatibleVideoAnalyticsConfigurationsCompleted(this, new GetCompatibleVideoAnalyticsConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same as passing a null user state.
        /// </summary>
        public void GetCompatibleVideoAnalyticsConfigurationsAsync(GetCompatibleVideoAnalyticsConfigurationsRequest request) {
            this.GetCompatibleVideoAnalyticsConfigurationsAsync(request, null);
        }
        
        /// <summary>
        /// The null checks make the first call on this client allocate the three delegates and let
        /// every later call skip that. Overlapping calls are allowed: InvokeAsync creates a
        /// separate async operation per call, and the shared delegates hold no per-call data.
        /// </summary>
        public void GetCompatibleVideoAnalyticsConfigurationsAsync(GetCompatibleVideoAnalyticsConfigurationsRequest request, object userState) {
            if ((this.onBeginGetCompatibleVideoAnalyticsConfigurationsDelegate == null)) {
                this.onBeginGetCompatibleVideoAnalyticsConfigurationsDelegate = new BeginOperationDelegate(this.OnBeginGetCompatibleVideoAnalyticsConfigurations);
            }
            if ((this.onEndGetCompatibleVideoAnalyticsConfigurationsDelegate == null)) {
                this.onEndGetCompatibleVideoAnalyticsConfigurationsDelegate = new EndOperationDelegate(this.OnEndGetCompatibleVideoAnalyticsConfigurations);
            }
            if ((this.onGetCompatibleVideoAnalyticsConfigurationsCompletedDelegate == null)) {
                this.onGetCompatibleVideoAnalyticsConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompatibleVideoAnalyticsConfigurationsCompleted);
            }
            // InvokeAsync fixes the order: Begin adapter, End adapter, then completion callback.
            // If the channel completes synchronously, the End adapter runs before InvokeAsync
            // returns, but the callback is still posted rather than invoked inline.
            base.InvokeAsync(this.onBeginGetCompatibleVideoAnalyticsConfigurationsDelegate, new object[] {
                        request}, this.onEndGetCompatibleVideoAnalyticsConfigurationsDelegate, this.onGetCompatibleVideoAnalyticsConfigurationsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Waits on the calling thread for the reply. If the channel's operation timeout elapses
        /// first, the exception is thrown here.
        /// </summary>
        public GetCompatibleMetadataConfigurationsResponse GetCompatibleMetadataConfigurations(GetCompatibleMetadataConfigurationsRequest request) {
            return base.Channel.GetCompatibleMetadataConfigurations(request);
        }
        
        /// <summary>
        /// Does not block. The callback, if given, runs when the reply arrives, and asyncState
        /// comes back as the IAsyncResult's AsyncState.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCompatibleMetadataConfigurations(GetCompatibleMetadataConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleMetadataConfigurations(request, callback, asyncState);
        }
        
        /// <summary>
        /// Errors from the exchange surface when this End call is made, so it must be called even
        /// if the response is not needed.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public GetCompatibleMetadataConfigurationsResponse EndGetCompatibleMetadataConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleMetadataConfigurations(result);
        }
        
        /// <summary>
        /// Reached through InvokeAsync from GetCompatibleMetadataConfigurationsAsync, which
        /// supplies the request as the single array element.
        /// </summary>
        private System.IAsyncResult OnBeginGetCompatibleMetadataConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetCompatibleMetadataConfigurationsRequest request = ((GetCompatibleMetadataConfigurationsRequest)(inValues[0]));
            return this.BeginGetCompatibleMetadataConfigurations(request, callback, asyncState);
        }
        
        /// <summary>
        /// Runs on ClientBase's completion path. An exception thrown by
        /// EndGetCompatibleMetadataConfigurations here is captured into e.Error instead of escaping
        /// to the code that started the call.
        /// </summary>
        private object[] OnEndGetCompatibleMetadataConfigurations(System.IAsyncResult result) {
            GetCompatibleMetadataConfigurationsResponse retVal = this.EndGetCompatibleMetadataConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetCompatibleMetadataConfigurationsCompleted on the captured context. Handlers
        /// should check e.Error and e.Cancelled before relying on the typed result.
        /// </summary>
        private void OnGetCompatibleMetadataConfigurationsCompleted(object state) {
            if ((this.GetCompatibleMetadataConfigurationsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCompatibleMetadataConfigurationsCompleted(this, new GetCompatibleMetadataConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCompatibleMetadataConfigurationsAsync(GetCompatibleMetadataConfigurationsRequest request) {
            this.GetCompatibleMetadataConfigurationsAsync(request, null);
        }
        
        /// <summary>
        /// Caches the Begin and End adapters and the completion callback for the metadata query,
        /// then starts the call without blocking.
        /// </summary>
        public void GetCompatibleMetadataConfigurationsAsync(GetCompatibleMetadataConfigurationsRequest request, object userState) {
            if ((this.onBeginGetCompatibleMetadataConfigurationsDelegate == null)) {
                this.onBeginGetCompatibleMetadataConfigurationsDelegate = new BeginOperationDelegate(this.OnBeginGetCompatibleMetadataConfigurations);
            }
            if ((this.onEndGetCompatibleMetadataConfigurationsDelegate == null)) {
                this.onEndGetCompatibleMetadataConfigurationsDelegate = new EndOperationDelegate(this.OnEndGetCompatibleMetadataConfigurations);
            }
            if ((this.onGetCompatibleMetadataConfigurationsCompletedDelegate == null)) {
                this.onGetCompatibleMetadataConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompatibleMetadataConfigurationsCompleted);
            }
            // The request travels inside the object array and is unpacked again by
            // OnBeginGetCompatibleMetadataConfigurations, so the array's first element must stay
            // the request.
            base.InvokeAsync(this.onBeginGetCompatibleMetadataConfigurationsDelegate, new object[] {
                        request}, this.onEndGetCompatibleMetadataConfigurationsDelegate, this.onGetCompatibleMetadataConfigurationsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Direct blocking query for compatible audio output configurations; the request object
        /// goes to the channel unchanged.
        /// </summary>
        public GetCompatibleAudioOutputConfigurationsResponse GetCompatibleAudioOutputConfigurations(GetCompatibleAudioOutputConfigurationsRequest request) {
            return base.Channel.GetCompatibleAudioOutputConfigurations(request);
        }
        
        /// <summary>
        /// Asynchronous start for the audio output query, for callers that manage IAsyncResult
        /// themselves instead of subscribing to the Completed event.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCompatibleAudioOutputConfigurations(GetCompatibleAudioOutputConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleAudioOutputConfigurations(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public GetCompatibleAudioOutputConfigurationsResponse EndGetCompatibleAudioOutputConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleAudioOutputConfigurations(result);
        }
        
        /// <summary>
        /// Unpacks index 0 of the argument array built by
        /// GetCompatibleAudioOutputConfigurationsAsync and starts the channel call.
        /// </summary>
        private System.IAsyncResult OnBeginGetCompatibleAudioOutputConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetCompatibleAudioOutputConfigurationsRequest request = ((GetCompatibleAudioOutputConfigurationsRequest)(inValues[0]));
            return this.BeginGetCompatibleAudioOutputConfigurations(request, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the response so that ClientBase can carry it as the untyped Results array up to
        /// the completion callback.
        /// </summary>
        private object[] OnEndGetCompatibleAudioOutputConfigurations(System.IAsyncResult result) {
            GetCompatibleAudioOutputConfigurationsResponse retVal = this.EndGetCompatibleAudioOutputConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Without a subscriber to GetCompatibleAudioOutputConfigurationsCompleted, the result of
        /// an Async call is lost.
        /// </summary>
        private void OnGetCompatibleAudioOutputConfigurationsCompleted(object state) {
            if ((this.GetCompatibleAudioOutputConfigurationsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCompatibleAudioOutputConfigurationsCompleted(this, new GetCompatibleAudioOutputConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCompatibleAudioOutputConfigurationsAsync(GetCompatibleAudioOutputConfigurationsRequest request) {
            this.GetCompatibleAudioOutputConfigurationsAsync(request, null);
        }
        
        /// <summary>
        /// Same lazy caching as the other Async methods; the fields belong to this client instance,
        /// so separate clients build their own delegates.
        /// </summary>
        public void GetCompatibleAudioOutputConfigurationsAsync(GetCompatibleAudioOutputConfigurationsRequest request, object userState) {
            if ((this.onBeginGetCompatibleAudioOutputConfigurationsDelegate == null)) {
                this.onBeginGetCompatibleAudioOutputConfigurationsDelegate = new BeginOperationDelegate(this.OnBeginGetCompatibleAudioOutputConfigurations);
            }
            if ((this.onEndGetCompatibleAudioOutputConfigurationsDelegate == null)) {
                this.onEndGetCompatibleAudioOutputConfigurationsDelegate = new EndOperationDelegate(this.OnEndGetCompatibleAudioOutputConfigurations);
            }
            if ((this.onGetCompatibleAudioOutputConfigurationsCompletedDelegate == null)) {
                this.onGetCompatibleAudioOutputConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompatibleAudioOutputConfigurationsCompleted);
            }
            // userState is carried unchanged through InvokeAsync into e.UserState of the completed
            // event.
            base.InvokeAsync(this.onBeginGetCompatibleAudioOutputConfigurationsDelegate, new object[] {
                        request}, this.onEndGetCompatibleAudioOutputConfigurationsDelegate, this.onGetCompatibleAudioOutputConfigurationsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking query for compatible audio decoder configurations through the channel proxy.
        /// </summary>
        public GetCompatibleAudioDecoderConfigurationsResponse GetCompatibleAudioDecoderConfigurations(GetCompatibleAudioDecoderConfigurationsRequest request) {
            return base.Channel.GetCompatibleAudioDecoderConfigurations(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCompatibleAudioDecoderConfigurations(GetCompatibleAudioDecoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCompatibleAudioDecoderConfigurations(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public GetCompatibleAudioDecoderConfigurationsResponse EndGetCompatibleAudioDecoderConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetCompatibleAudioDecoderConfigurations(result);
        }
        
        /// <summary>
        /// Rebuilds the typed call from the untyped argument array that InvokeAsync passes to
        /// BeginOperationDelegate implementations.
        /// </summary>
        private System.IAsyncResult OnBeginGetCompatibleAudioDecoderConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetCompatibleAudioDecoderConfigurationsRequest request = ((GetCompatibleAudioDecoderConfigurationsRequest)(inValues[0]));
            return this.BeginGetCompatibleAudioDecoderConfigurations(request, callback, asyncState);
        }
        
        /// <summary>
        /// The End call happens here, so an audio decoder fault is raised inside ClientBase and
        /// reported through e.Error.
        /// </summary>
        private object[] OnEndGetCompatibleAudioDecoderConfigurations(System.IAsyncResult result) {
            GetCompatibleAudioDecoderConfigurationsResponse retVal = this.EndGetCompatibleAudioDecoderConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts the general completion data into
        /// GetCompatibleAudioDecoderConfigurationsCompletedEventArgs before raising the event.
        /// </summary>
        private void OnGetCompatibleAudioDecoderConfigurationsCompleted(object state) {
            if ((this.GetCompatibleAudioDecoderConfigurationsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCompatibleAudioDecoderConfigurationsCompleted(this, new GetCompatibleAudioDecoderConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCompatibleAudioDecoderConfigurationsAsync(GetCompatibleAudioDecoderConfigurationsRequest request) {
            this.GetCompatibleAudioDecoderConfigurationsAsync(request, null);
        }
        
        /// <summary>
        /// Fire-and-notify start for the audio decoder query; the outcome comes back through
        /// GetCompatibleAudioDecoderConfigurationsCompleted.
        /// </summary>
        public void GetCompatibleAudioDecoderConfigurationsAsync(GetCompatibleAudioDecoderConfigurationsRequest request, object userState) {
            if ((this.onBeginGetCompatibleAudioDecoderConfigurationsDelegate == null)) {
                this.onBeginGetCompatibleAudioDecoderConfigurationsDelegate = new BeginOperationDelegate(this.OnBeginGetCompatibleAudioDecoderConfigurations);
            }
            if ((this.onEndGetCompatibleAudioDecoderConfigurationsDelegate == null)) {
                this.onEndGetCompatibleAudioDecoderConfigurationsDelegate = new EndOperationDelegate(this.OnEndGetCompatibleAudioDecoderConfigurations);
            }
            if ((this.onGetCompatibleAudioDecoderConfigurationsCompletedDelegate == null)) {
                this.onGetCompatibleAudioDecoderConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCompatibleAudioDecoderConfigurationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetCompatibleAudioDecoderConfigurationsDelegate, new object[] {
                        request}, this.onEndGetCompatibleAudioDecoderConfigurationsDelegate, this.onGetCompatibleAudioDecoderConfigurationsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the new video source configuration and blocks until the device answers or the
        /// channel throws.
        /// </summary>
        public SetVideoSourceConfigurationMediaResponse SetVideoSourceConfiguration(SetVideoSourceConfigurationMediaRequest request) {
            return base.Channel.SetVideoSourceConfiguration(request);
        }
        
        /// <summary>
        /// Begin half of the video source update; completing it requires
        /// EndSetVideoSourceConfiguration with the returned IAsyncResult.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetVideoSourceConfiguration(SetVideoSourceConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetVideoSourceConfiguration(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public SetVideoSourceConfigurationMediaResponse EndSetVideoSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetVideoSourceConfiguration(result);
        }
        
        /// <summary>
        /// The request object must sit at index 0, as SetVideoSourceConfigurationAsync arranges, or
        /// the cast throws InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginSetVideoSourceConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetVideoSourceConfigurationMediaRequest request = ((SetVideoSourceConfigurationMediaRequest)(inValues[0]));
            return this.BeginSetVideoSourceConfiguration(request, callback, asyncState);
        }
        
        /// <summary>
        /// The array returned here is exactly what handlers of SetVideoSourceConfigurationCompleted
        /// receive as results.
        /// </summary>
        private object[] OnEndSetVideoSourceConfiguration(System.IAsyncResult result) {
            SetVideoSourceConfigurationMediaResponse retVal = this.EndSetVideoSourceConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs on the synchronization context captured when SetVideoSourceConfigurationAsync was
        /// called.
        /// </summary>
        private void OnSetVideoSourceConfigurationCompleted(object state) {
            if ((this.SetVideoSourceConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.SetVideoSourceConfigurationCompleted(this, new SetVideoSourceConfigurationMediaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetVideoSourceConfigurationAsync(SetVideoSourceConfigurationMediaRequest request) {
            this.SetVideoSourceConfigurationAsync(request, null);
        }
        
        /// <summary>
        /// Starts the video source update without blocking. Callers that need to know the update
        /// finished must subscribe to SetVideoSourceConfigurationCompleted before calling.
        /// </summary>
        public void SetVideoSourceConfigurationAsync(SetVideoSourceConfigurationMediaRequest request, object userState) {
            if ((this.onBeginSetVideoSourceConfigurationDelegate == null)) {
                this.onBeginSetVideoSourceConfigurationDelegate = new BeginOperationDelegate(this.OnBeginSetVideoSourceConfiguration);
            }
            if ((this.onEndSetVideoSourceConfigurationDelegate == null)) {
                this.onEndSetVideoSourceConfigurationDelegate = new EndOperationDelegate(this.OnEndSetVideoSourceConfiguration);
            }
            if ((this.onSetVideoSourceConfigurationCompletedDelegate == null)) {
                this.onSetVideoSourceConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetVideoSourceConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginSetVideoSourceConfigurationDelegate, new object[] {
                        request}, this.onEndSetVideoSourceConfigurationDelegate, this.onSetVideoSourceConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking update of a video encoder configuration; the device's response is returned
        /// as-is.
        /// </summary>
        public SetVideoEncoderConfigurationResponse SetVideoEncoderConfiguration(SetVideoEncoderConfigurationRequest request) {
            return base.Channel.SetVideoEncoderConfiguration(request);
        }
        
        /// <summary>
        /// Non-blocking start of the encoder update; asyncState is returned on the IAsyncResult for
        /// the caller's own bookkeeping.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetVideoEncoderConfiguration(SetVideoEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetVideoEncoderConfiguration(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public SetVideoEncoderConfigurationResponse EndSetVideoEncoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetVideoEncoderConfiguration(result);
        }
        
        /// <summary>
        /// Typed bridge from InvokeAsync's argument array to BeginSetVideoEncoderConfiguration.
        /// </summary>
        private System.IAsyncResult OnBeginSetVideoEncoderConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetVideoEncoderConfigurationRequest request = ((SetVideoEncoderConfigurationRequest)(inValues[0]));
            return this.BeginSetVideoEncoderConfiguration(request, callback, asyncState);
        }
        
        /// <summary>
        /// Collects the encoder update response into the single-element results array.
        /// </summary>
        private object[] OnEndSetVideoEncoderConfiguration(System.IAsyncResult result) {
            SetVideoEncoderConfigurationResponse retVal = this.EndSetVideoEncoderConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Skips raising the event when nothing is subscribed to
        /// SetVideoEncoderConfigurationCompleted.
        /// </summary>
        private void OnSetVideoEncoderConfigurationCompleted(object state) {
            if ((this.SetVideoEncoderConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.SetVideoEncoderConfigurationCompleted(this, new SetVideoEncoderConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetVideoEncoderConfigurationAsync(SetVideoEncoderConfigurationRequest request) {
            this.SetVideoEncoderConfigurationAsync(request, null);
        }
        
        /// <summary>
        /// Caches the encoder update adapters on first use and hands them, with the request and
        /// userState, to InvokeAsync.
        /// </summary>
        public void SetVideoEncoderConfigurationAsync(SetVideoEncoderConfigurationRequest request, object userState) {
            if ((this.onBeginSetVideoEncoderConfigurationDelegate == null)) {
                this.onBeginSetVideoEncoderConfigurationDelegate = new BeginOperationDelegate(this.OnBeginSetVideoEncoderConfiguration);
            }
            if ((this.onEndSetVideoEncoderConfigurationDelegate == null)) {
                this.onEndSetVideoEncoderConfigurationDelegate = new EndOperationDelegate(this.OnEndSetVideoEncoderConfiguration);
            }
            if ((this.onSetVideoEncoderConfigurationCompletedDelegate == null)) {
                this.onSetVideoEncoderConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetVideoEncoderConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginSetVideoEncoderConfigurationDelegate, new object[] {
                        request}, this.onEndSetVideoEncoderConfigurationDelegate, this.onSetVideoEncoderConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking update of an audio source configuration through the channel proxy.
        /// </summary>
        public SetAudioSourceConfigurationMediaResponse SetAudioSourceConfiguration(SetAudioSourceConfigurationMediaRequest request) {
            return base.Channel.SetAudioSourceConfiguration(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetAudioSourceConfiguration(SetAudioSourceConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetAudioSourceConfiguration(request, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the audio source update and rethrows any error from the exchange.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public SetAudioSourceConfigurationMediaResponse EndSetAudioSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetAudioSourceConfiguration(result);
        }
        
        /// <summary>
        /// Unpacks the request that SetAudioSourceConfigurationAsync placed in the argument array.
        /// </summary>
        private System.IAsyncResult OnBeginSetAudioSourceConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetAudioSourceConfigurationMediaRequest request = ((SetAudioSourceConfigurationMediaRequest)(inValues[0]));
            return this.BeginSetAudioSourceConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndSetAudioSourceConfiguration(System.IAsyncResult result) {
            SetAudioSourceConfigurationMediaResponse retVal = this.EndSetAudioSourceConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Delivers the audio source update outcome, or its error, to
        /// SetAudioSourceConfigurationCompleted handlers.
        /// </summary>
        private void OnSetAudioSourceConfigurationCompleted(object state) {
            if ((this.SetAudioSourceConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.SetAudioSourceConfigurationCompleted(this, new SetAudioSourceConfigurationMediaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetAudioSourceConfigurationAsync(SetAudioSourceConfigurationMediaRequest request) {
            this.SetAudioSourceConfigurationAsync(request, null);
        }
        
        /// <summary>
        /// Starts the audio source update; repeated calls reuse the adapters cached on the first
        /// one.
        /// </summary>
        public void SetAudioSourceConfigurationAsync(SetAudioSourceConfigurationMediaRequest request, object userState) {
            if ((this.onBeginSetAudioSourceConfigurationDelegate == null)) {
                this.onBeginSetAudioSourceConfigurationDelegate = new BeginOperationDelegate(this.OnBeginSetAudioSourceConfiguration);
            }
            if ((this.onEndSetAudioSourceConfigurationDelegate == null)) {
                this.onEndSetAudioSourceConfigurationDelegate = new EndOperationDelegate(this.OnEndSetAudioSourceConfiguration);
            }
            if ((this.onSetAudioSourceConfigurationCompletedDelegate == null)) {
                this.onSetAudioSourceConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAudioSourceConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginSetAudioSourceConfigurationDelegate, new object[] {
                        request}, this.onEndSetAudioSourceConfigurationDelegate, this.onSetAudioSourceConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking update of an audio encoder configuration; errors propagate to the caller.
        /// </summary>
        public SetAudioEncoderConfigurationResponse SetAudioEncoderConfiguration(SetAudioEncoderConfigurationRequest request) {
            return base.Channel.SetAudioEncoderConfiguration(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetAudioEncoderConfiguration(SetAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetAudioEncoderConfiguration(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public SetAudioEncoderConfigurationResponse EndSetAudioEncoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetAudioEncoderConfiguration(result);
        }
        
        /// <summary>
        /// Bridges InvokeAsync's untyped arguments to BeginSetAudioEncoderConfiguration.
        /// </summary>
        private System.IAsyncResult OnBeginSetAudioEncoderConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetAudioEncoderConfigurationRequest request = ((SetAudioEncoderConfigurationRequest)(inValues[0]));
            return this.BeginSetAudioEncoderConfiguration(request, callback, asyncState);
        }
        
        /// <summary>
        /// An exception here is captured by InvokeAsync and reaches handlers as e.Error.
        /// </summary>
        private object[] OnEndSetAudioEncoderConfiguration(System.IAsyncResult result) {
            SetAudioEncoderConfigurationResponse retVal = this.EndSetAudioEncoderConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SetAudioEncoderConfigurationCompleted with the typed result, error, cancellation
        /// flag and user state.
        /// </summary>
        private void OnSetAudioEncoderConfigurationCompleted(object state) {
            if ((this.SetAudioEncoderConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.SetAudioEncoderConfigurationCompleted(this, new SetAudioEncoderConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetAudioEncoderConfigurationAsync(SetAudioEncoderConfigurationRequest request) {
            this.SetAudioEncoderConfigurationAsync(request, null);
        }
        
        /// <summary>
        /// Non-blocking audio encoder update whose completion is reported through the event on the
        /// captured context.
        /// </summary>
        public void SetAudioEncoderConfigurationAsync(SetAudioEncoderConfigurationRequest request, object userState) {
            if ((this.onBeginSetAudioEncoderConfigurationDelegate == null)) {
                this.onBeginSetAudioEncoderConfigurationDelegate = new BeginOperationDelegate(this.OnBeginSetAudioEncoderConfiguration);
            }
            if ((this.onEndSetAudioEncoderConfigurationDelegate == null)) {
                this.onEndSetAudioEncoderConfigurationDelegate = new EndOperationDelegate(this.OnEndSetAudioEncoderConfiguration);
            }
            if ((this.onSetAudioEncoderConfigurationCompletedDelegate == null)) {
                this.onSetAudioEncoderConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAudioEncoderConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginSetAudioEncoderConfigurationDelegate, new object[] {
                        request}, this.onEndSetAudioEncoderConfigurationDelegate, this.onSetAudioEncoderConfigurationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking update of a video analytics configuration, forwarded unchanged to the channel;
        /// faults are thrown to the caller.
        /// </summary>
        public SetVideoAnalyticsConfigurationResponse SetVideoAnalyticsConfiguration(SetVideoAnalyticsConfigurationRequest request) {
            return base.Channel.SetVideoAnalyticsConfiguration(request);
        }
    }
}
