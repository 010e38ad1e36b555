/*
 * Wraps a set of media-service operations that add or remove video source, audio encoder, audio
 * source, PTZ and video analytics configurations, by forwarding typed request objects to the
 * channel that ClientBase<Media> builds for the Media contract. Operations come in up to three
 * forms: a blocking call, a Begin/End pair for the IAsyncResult pattern, and an event-based Async
 * method. The Async form sends data along one path: the request is packed into an object array and
 * handed to InvokeAsync, a private OnBegin adapter unpacks it and calls the public Begin method,
 * OnEnd calls End and wraps the response in a one-element array, and OnCompleted turns the base's
 * completion args into a typed event. The only state is a set of per-operation delegate fields
 * that the Async methods create on first use and then reuse.
 */
namespace Renmevik.Network.Onvif.WebService;

public partial class MediaClient : System.ServiceModel.ClientBase<Renmevik.Network.Onvif.WebService.Media>, Renmevik.Network.Onvif.WebService.Media {
    
    /// <summary>
    /// Starts the call without blocking and returns the IAsyncResult the channel produces. That
    /// value must later be passed to EndAddVideoSourceConfiguration, which is where the response,
    /// or any exception from the call, is delivered. The Advanced attribute only hides the method
    /// from default editor listings; it stays public and callable.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginAddVideoSourceConfiguration(Renmevik.Network.Onvif.WebService.AddVideoSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginAddVideoSourceConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Completes a call started by BeginAddVideoSourceConfiguration and returns the typed response.
    /// If the call has not finished yet, this blocks until it does, and any failure of the exchange
    /// is thrown here rather than from Begin.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public AddVideoSourceConfigurationResponse EndAddVideoSourceConfiguration(System.IAsyncResult result) {
        return base.Channel.EndAddVideoSourceConfiguration(result);
    }
    
    /// <summary>
    /// Matches the BeginOperationDelegate shape that ClientBase.InvokeAsync expects. The inValues
    /// array is the one built in AddVideoSourceConfigurationAsync, so slot 0 always holds the
    /// request. An array of another shape would fail on the index or the cast.
    /// </summary>
    private System.IAsyncResult OnBeginAddVideoSourceConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
        Renmevik.Network.Onvif.WebService.AddVideoSourceConfigurationRequest request = ((Renmevik.Network.Onvif.WebService.AddVideoSourceConfigurationRequest)(inValues[0]));
        return this.BeginAddVideoSourceConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Matches the EndOperationDelegate shape. The response is wrapped in a one-element array,
    /// which InvokeAsync carries forward as the Results of the completion args. If
    /// EndAddVideoSourceConfiguration throws, InvokeAsync records the exception as Error, and this
    /// array is never built.
    /// </summary>
    private object[] OnEndAddVideoSourceConfiguration(System.IAsyncResult result) {
        Renmevik.Network.Onvif.WebService.AddVideoSourceConfigurationResponse retVal = this.EndAddVideoSourceConfiguration(result);
        return new object[] {
                retVal};
    }
    
    /// <summary>
    /// Runs as the SendOrPostCallback that InvokeAsync posts when the call finishes, so it executes
    /// on the synchronization context captured when the Async method was called, for example a UI
    /// thread. The state argument is the InvokeAsyncCompletedEventArgs the base produced.
    /// </summary>
    private void OnAddVideoSourceConfigurationCompleted(object state) {
        // With no handler attached, the outcome, including any error, is not raised to anyone.
        if ((this.AddVideoSourceConfigurationCompleted != null)) {
            System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
            // Copies results, error, cancellation flag and user token into the operation-specific
            // args type, so a subscriber gets a typed view instead of a raw object array.
            this.AddVideoSourceConfigurationCompleted(this, new AddVideoSourceConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    /// <summary>
    /// Convenience overload with a null user token. Handlers then see UserState as null, so
    /// overlapping calls started this way cannot be told apart by token.
    /// </summary>
    public void AddVideoSourceConfigurationAsync(Renmevik.Network.Onvif.WebService.AddVideoSourceConfigurationRequest request) {
        this.AddVideoSourceConfigurationAsync(request, null);
    }
    
    /// <summary>
    /// Event-based entry point. It returns as soon as the call is started, and the result is
    /// reported only through AddVideoSourceConfigurationCompleted. userState is passed through
    /// unchanged so a handler can match a completion to its request.
    /// </summary>
    public void AddVideoSourceConfigurationAsync(Renmevik.Network.Onvif.WebService.AddVideoSourceConfigurationRequest request, object userState) {
        // The three adapter delegates are created on the first Async call and kept in fields.
        // Later calls on the same client reuse the same delegate instances instead of allocating
        // new ones.
        if ((this.onBeginAddVideoSourceConfigurationDelegate == null)) {
            this.onBeginAddVideoSourceConfigurationDelegate = new BeginOperationDelegate(this.OnBeginAddVideoSourceConfiguration);
        }
        if ((this.onEndAddVideoSourceConfigurationDelegate == null)) {
            this.onEndAddVideoSourceConfigurationDelegate = new EndOperationDelegate(this.OnEndAddVideoSourceConfiguration);
        }
        if ((this.onAddVideoSourceConfigurationCompletedDelegate == null)) {
            this.onAddVideoSourceConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddVideoSourceConfigurationCompleted);
        }
        // The request goes in as a single-element array, the layout
        // OnBeginAddVideoSourceConfiguration reads back from slot 0. Begin adapter, end adapter
        // and completion callback must all belong to the same operation, or the casts along the
        // path fail.
        base.InvokeAsync(this.onBeginAddVideoSourceConfigurationDelegate, new object[] {
                    request}, this.onEndAddVideoSourceConfigurationDelegate, this.onAddVideoSourceConfigurationCompletedDelegate, userState);
    }
    
    /// <summary>
    /// Blocking form that sends the request over the channel and waits for the reply. Communication
    /// failures, timeouts and service faults from the channel propagate directly to the caller as
    /// exceptions.
    /// </summary>
    public Renmevik.Network.Onvif.WebService.RemoveVideoSourceConfigurationResponse RemoveVideoSourceConfiguration(Renmevik.Network.Onvif.WebService.RemoveVideoSourceConfigurationRequest request) {
        return base.Channel.RemoveVideoSourceConfiguration(request);
    }
    
    /// <summary>
    /// Forwards to the channel's asynchronous Begin operation. The asyncState object is returned
    /// unchanged as AsyncState on the IAsyncResult and is also available to the callback.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginRemoveVideoSourceConfiguration(Renmevik.Network.Onvif.WebService.RemoveVideoSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginRemoveVideoSourceConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Must receive the IAsyncResult returned by BeginRemoveVideoSourceConfiguration on this
    /// client. The typed response, or the exception from a failed exchange, is produced here.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public RemoveVideoSourceConfigurationResponse EndRemoveVideoSourceConfiguration(System.IAsyncResult result) {
        return base.Channel.EndRemoveVideoSourceConfiguration(result);
    }
    
    /// <summary>
    /// Adapter invoked by InvokeAsync with the array built in RemoveVideoSourceConfigurationAsync.
    /// Slot 0 is cast back to the request type before the public Begin method is called.
    /// </summary>
    private System.IAsyncResult OnBeginRemoveVideoSourceConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
        Renmevik.Network.Onvif.WebService.RemoveVideoSourceConfigurationRequest request = ((Renmevik.Network.Onvif.WebService.RemoveVideoSourceConfigurationRequest)(inValues[0]));
        return this.BeginRemoveVideoSourceConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// The one-element result array becomes e.Results in OnRemoveVideoSourceConfigurationCompleted.
    /// The event args constructor receives the array as is.
    /// </summary>
    private object[] OnEndRemoveVideoSourceConfiguration(System.IAsyncResult result) {
        Renmevik.Network.Onvif.WebService.RemoveVideoSourceConfigurationResponse retVal = this.EndRemoveVideoSourceConfiguration(result);
        return new object[] {
                retVal};
    }
    
    /// <summary>
    /// Posted by the base once the exchange has ended, whether it succeeded, failed or was
    /// cancelled. All three outcomes arrive through the same event, told apart by Error and
    /// Cancelled.
    /// </summary>
    private void OnRemoveVideoSourceConfigurationCompleted(object state) {
        if ((this.RemoveVideoSourceConfigurationCompleted != null)) {
            System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
            this.RemoveVideoSourceConfigurationCompleted(this, new RemoveVideoSourceConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    /// <summary>
    /// Starts the removal with no user token. The completed event will carry null in UserState.
    /// </summary>
    public void RemoveVideoSourceConfigurationAsync(Renmevik.Network.Onvif.WebService.RemoveVideoSourceConfigurationRequest request) {
        this.RemoveVideoSourceConfigurationAsync(request, null);
    }
    
    /// <summary>
    /// Same lazy delegate setup as the other Async methods. The three
    /// RemoveVideoSourceConfiguration delegate fields are filled on first use and reused by every
    /// later call.
    /// </summary>
    public void RemoveVideoSourceConfigurationAsync(Renmevik.Network.Onvif.WebService.RemoveVideoSourceConfigurationRequest request, object userState) {
        if ((this.onBeginRemoveVideoSourceConfigurationDelegate == null)) {
            this.onBeginRemoveVideoSourceConfigurationDelegate = new BeginOperationDelegate(this.OnBeginRemoveVideoSourceConfiguration);
        }
        if ((this.onEndRemoveVideoSourceConfigurationDelegate == null)) {
            this.onEndRemoveVideoSourceConfigurationDelegate = new EndOperationDelegate(this.OnEndRemoveVideoSourceConfiguration);
        }
        if ((this.onRemoveVideoSourceConfigurationCompletedDelegate == null)) {
            this.onRemoveVideoSourceConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveVideoSourceConfigurationCompleted);
        }
        // Hands the operation to ClientBase.InvokeAsync, which calls the begin adapter, later the
        // end adapter, and finally posts the completion callback with userState attached.
        base.InvokeAsync(this.onBeginRemoveVideoSourceConfigurationDelegate, new object[] {
                    request}, this.onEndRemoveVideoSourceConfigurationDelegate, this.onRemoveVideoSourceConfigurationCompletedDelegate, userState);
    }
    
    /// <summary>
    /// Blocking call for adding an audio encoder configuration. The calling thread waits for the
    /// channel to return the response or throw.
    /// </summary>
    public Renmevik.Network.Onvif.WebService.AddAudioEncoderConfigurationResponse AddAudioEncoderConfiguration(Renmevik.Network.Onvif.WebService.AddAudioEncoderConfigurationRequest request) {
        return base.Channel.AddAudioEncoderConfiguration(request);
    }
    
    /// <summary>
    /// Begin half of the asynchronous pair. If a callback is given, it runs when the call
    /// completes, and it should call EndAddAudioEncoderConfiguration with the IAsyncResult it
    /// receives.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginAddAudioEncoderConfiguration(Renmevik.Network.Onvif.WebService.AddAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginAddAudioEncoderConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Ends the call and returns the typed response. Calling it before completion blocks until the
    /// reply or an error arrives.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public AddAudioEncoderConfigurationResponse EndAddAudioEncoderConfiguration(System.IAsyncResult result) {
        return base.Channel.EndAddAudioEncoderConfiguration(result);
    }
    
    /// <summary>
    /// InvokeAsync passes the array from AddAudioEncoderConfigurationAsync here. Element 0 is the
    /// request, and it is cast back before being forwarded to the public Begin method.
    /// </summary>
    private System.IAsyncResult OnBeginAddAudioEncoderConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
        Renmevik.Network.Onvif.WebService.AddAudioEncoderConfigurationRequest request = ((Renmevik.Network.Onvif.WebService.AddAudioEncoderConfigurationRequest)(inValues[0]));
        return this.BeginAddAudioEncoderConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Wraps the response in a one-element array, the shape InvokeAsync stores as Results. A thrown
    /// exception instead becomes the Error of the completion args.
    /// </summary>
    private object[] OnEndAddAudioEncoderConfiguration(System.IAsyncResult result) {
        Renmevik.Network.Onvif.WebService.AddAudioEncoderConfigurationResponse retVal = this.EndAddAudioEncoderConfiguration(result);
        return new object[] {
                retVal};
    }
    
    /// <summary>
    /// Executed through the synchronization context that was current when
    /// AddAudioEncoderConfigurationAsync was called. The state is the base's completion args, cast
    /// here to read Results, Error, Cancelled and UserState.
    /// </summary>
    private void OnAddAudioEncoderConfigurationCompleted(object state) {
        // Skips raising the event when nothing is subscribed, so the response is discarded.
        if ((this.AddAudioEncoderConfigurationCompleted != null)) {
            System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
            this.AddAudioEncoderConfigurationCompleted(this, new AddAudioEncoderConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    /// <summary>
    /// Overload with no token. It forwards null as userState.
    /// </summary>
    public void AddAudioEncoderConfigurationAsync(Renmevik.Network.Onvif.WebService.AddAudioEncoderConfigurationRequest request) {
        this.AddAudioEncoderConfigurationAsync(request, null);
    }
    
    /// <summary>
    /// Starts the add without blocking. Subscribers to AddAudioEncoderConfigurationCompleted
    /// receive the typed result or the error together with userState.
    /// </summary>
    public void AddAudioEncoderConfigurationAsync(Renmevik.Network.Onvif.WebService.AddAudioEncoderConfigurationRequest request, object userState) {
        // The adapters are bound to this instance on first use and stored, so repeated Async calls
        // allocate no new delegates.
        if ((this.onBeginAddAudioEncoderConfigurationDelegate == null)) {
            this.onBeginAddAudioEncoderConfigurationDelegate = new BeginOperationDelegate(this.OnBeginAddAudioEncoderConfiguration);
        }
        if ((this.onEndAddAudioEncoderConfigurationDelegate == null)) {
            this.onEndAddAudioEncoderConfigurationDelegate = new EndOperationDelegate(this.OnEndAddAudioEncoderConfiguration);
        }
        if ((this.onAddAudioEncoderConfigurationCompletedDelegate == null)) {
            this.onAddAudioEncoderConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddAudioEncoderConfigurationCompleted);
        }
        // Packs the request as the only element of the input array.
        // OnBeginAddAudioEncoderConfiguration depends on that position.
        base.InvokeAsync(this.onBeginAddAudioEncoderConfigurationDelegate, new object[] {
                    request}, this.onEndAddAudioEncoderConfigurationDelegate, this.onAddAudioEncoderConfigurationCompletedDelegate, userState);
    }
    
    /// <summary>
    /// Blocking removal of an audio encoder configuration. The channel's response is returned as
    /// is, and failures surface as exceptions from the channel.
    /// </summary>
    public Renmevik.Network.Onvif.WebService.RemoveAudioEncoderConfigurationResponse RemoveAudioEncoderConfiguration(Renmevik.Network.Onvif.WebService.RemoveAudioEncoderConfigurationRequest request) {
        return base.Channel.RemoveAudioEncoderConfiguration(request);
    }
    
    /// <summary>
    /// Starts the removal asynchronously and returns the channel's IAsyncResult. The matching End
    /// call must use that same object.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginRemoveAudioEncoderConfiguration(Renmevik.Network.Onvif.WebService.RemoveAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginRemoveAudioEncoderConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Returns the response of a removal started with BeginRemoveAudioEncoderConfiguration, or
    /// throws the exception from that exchange.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public RemoveAudioEncoderConfigurationResponse EndRemoveAudioEncoderConfiguration(System.IAsyncResult result) {
        return base.Channel.EndRemoveAudioEncoderConfiguration(result);
    }
    
    /// <summary>
    /// Casts slot 0 of the InvokeAsync input array back to the request type.
    /// RemoveAudioEncoderConfigurationAsync always puts the request there and nothing else.
    /// </summary>
    private System.IAsyncResult OnBeginRemoveAudioEncoderConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
        Renmevik.Network.Onvif.WebService.RemoveAudioEncoderConfigurationRequest request = ((Renmevik.Network.Onvif.WebService.RemoveAudioEncoderConfigurationRequest)(inValues[0]));
        return this.BeginRemoveAudioEncoderConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Called by InvokeAsync after the begin operation completes. The single-element array it
    /// returns is what the completed event args later receive as Results.
    /// </summary>
    private object[] OnEndRemoveAudioEncoderConfiguration(System.IAsyncResult result) {
        Renmevik.Network.Onvif.WebService.RemoveAudioEncoderConfigurationResponse retVal = this.EndRemoveAudioEncoderConfiguration(result);
        return new object[] {
                retVal};
    }
    
    /// <summary>
    /// Completion callback for the removal. It raises RemoveAudioEncoderConfigurationCompleted only
    /// when a handler is attached.
    /// </summary>
    private void OnRemoveAudioEncoderConfigurationCompleted(object state) {
        if ((this.RemoveAudioEncoderConfigurationCompleted != null)) {
            System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
            // Builds the typed args from the base args, so error, cancellation and token flow to
            // the subscriber unchanged.
            this.RemoveAudioEncoderConfigurationCompleted(this, new RemoveAudioEncoderConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    /// <summary>
    /// Null-token overload of the event-based removal.
    /// </summary>
    public void RemoveAudioEncoderConfigurationAsync(Renmevik.Network.Onvif.WebService.RemoveAudioEncoderConfigurationRequest request) {
        this.RemoveAudioEncoderConfigurationAsync(request, null);
    }
    
    /// <summary>
    /// Fills any missing adapter delegate field before the call, so InvokeAsync never receives a
    /// null delegate.
    /// </summary>
    public void RemoveAudioEncoderConfigurationAsync(Renmevik.Network.Onvif.WebService.RemoveAudioEncoderConfigurationRequest request, object userState) {
        if ((this.onBeginRemoveAudioEncoderConfigurationDelegate == null)) {
            this.onBeginRemoveAudioEncoderConfigurationDelegate = new BeginOperationDelegate(this.OnBeginRemoveAudioEncoderConfiguration);
        }
        if ((this.onEndRemoveAudioEncoderConfigurationDelegate == null)) {
            this.onEndRemoveAudioEncoderConfigurationDelegate = new EndOperationDelegate(this.OnEndRemoveAudioEncoderConfiguration);
        }
        if ((this.onRemoveAudioEncoderConfigurationCompletedDelegate == null)) {
            this.onRemoveAudioEncoderConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveAudioEncoderConfigurationCompleted);
        }
        // From here on the base drives the call: begin adapter, end adapter, then a posted call to
        // OnRemoveAudioEncoderConfigurationCompleted.
        base.InvokeAsync(this.onBeginRemoveAudioEncoderConfigurationDelegate, new object[] {
                    request}, this.onEndRemoveAudioEncoderConfigurationDelegate, this.onRemoveAudioEncoderConfigurationCompletedDelegate, userState);
    }
    
    /// <summary>
    /// Blocking add of an audio source configuration. It waits on the channel for the response.
    /// </summary>
    public Renmevik.Network.Onvif.WebService.AddAudioSourceConfigurationResponse AddAudioSourceConfiguration(Renmevik.Network.Onvif.WebService.AddAudioSourceConfigurationRequest request) {
        return base.Channel.AddAudioSourceConfiguration(request);
    }
    
    /// <summary>
    /// Non-blocking start of the add. The callback and asyncState go straight to the channel
    /// operation.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginAddAudioSourceConfiguration(Renmevik.Network.Onvif.WebService.AddAudioSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginAddAudioSourceConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Completes the add and yields the typed response. An exception from the call is thrown here,
    /// not from Begin.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public AddAudioSourceConfigurationResponse EndAddAudioSourceConfiguration(System.IAsyncResult result) {
        return base.Channel.EndAddAudioSourceConfiguration(result);
    }
    
    /// <summary>
    /// Bridges InvokeAsync's untyped input array to the typed Begin method by reading the request
    /// from slot 0.
    /// </summary>
    private System.IAsyncResult OnBeginAddAudioSourceConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
        Renmevik.Network.Onvif.WebService.AddAudioSourceConfigurationRequest request = ((Renmevik.Network.Onvif.WebService.AddAudioSourceConfigurationRequest)(inValues[0]));
        return this.BeginAddAudioSourceConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Wraps the response for InvokeAsync. The result array always has exactly one element.
    /// </summary>
    private object[] OnEndAddAudioSourceConfiguration(System.IAsyncResult result) {
        Renmevik.Network.Onvif.WebService.AddAudioSourceConfigurationResponse retVal = this.EndAddAudioSourceConfiguration(result);
        return new object[] {
                retVal};
    }
    
    /// <summary>
    /// Runs on the captured synchronization context once the add completes. It forwards the base
    /// args into AddAudioSourceConfigurationCompletedEventArgs.
    /// </summary>
    private void OnAddAudioSourceConfigurationCompleted(object state) {
        if ((this.AddAudioSourceConfigurationCompleted != null)) {
            System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
            this.AddAudioSourceConfigurationCompleted(this, new AddAudioSourceConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    /// <summary>
    /// Starts the add with a null user token.
    /// </summary>
    public void AddAudioSourceConfigurationAsync(Renmevik.Network.Onvif.WebService.AddAudioSourceConfigurationRequest request) {
        this.AddAudioSourceConfigurationAsync(request, null);
    }
    
    /// <summary>
    /// Event-based add. The method returns immediately, and success, error or cancellation are
    /// reported only through AddAudioSourceConfigurationCompleted.
    /// </summary>
    public void AddAudioSourceConfigurationAsync(Renmevik.Network.Onvif.WebService.AddAudioSourceConfigurationRequest request, object userState) {
        if ((this.onBeginAddAudioSourceConfigurationDelegate == null)) {
            this.onBeginAddAudioSourceConfigurationDelegate = new BeginOperationDelegate(this.OnBeginAddAudioSourceConfiguration);
        }
        if ((this.onEndAddAudioSourceConfigurationDelegate == null)) {
            this.onEndAddAudioSourceConfigurationDelegate = new EndOperationDelegate(this.OnEndAddAudioSourceConfiguration);
        }
        // The completion callback is cached like the begin and end adapters, so one delegate
        // serves every call on this client.
        if ((this.onAddAudioSourceConfigurationCompletedDelegate == null)) {
            this.onAddAudioSourceConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddAudioSourceConfigurationCompleted);
        }
        // Starts the call through the base with the request wrapped as the sole input value and
        // userState passed through.
        base.InvokeAsync(this.onBeginAddAudioSourceConfigurationDelegate, new object[] {
                    request}, this.onEndAddAudioSourceConfigurationDelegate, this.onAddAudioSourceConfigurationCompletedDelegate, userState);
    }
    
    /// <summary>
    /// Blocking removal of an audio source configuration, returning the channel's typed response.
    /// </summary>
    public Renmevik.Network.Onvif.WebService.RemoveAudioSourceConfigurationResponse RemoveAudioSourceConfiguration(Renmevik.Network.Onvif.WebService.RemoveAudioSourceConfigurationRequest request) {
        return base.Channel.RemoveAudioSourceConfiguration(request);
    }
    
    /// <summary>
    /// Asynchronous start of the removal. Pair it with EndRemoveAudioSourceConfiguration using the
    /// returned IAsyncResult.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginRemoveAudioSourceConfiguration(Renmevik.Network.Onvif.WebService.RemoveAudioSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginRemoveAudioSourceConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Waits for the removal to finish if needed and returns its response, or rethrows the error
    /// from the exchange.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public RemoveAudioSourceConfigurationResponse EndRemoveAudioSourceConfiguration(System.IAsyncResult result) {
        return base.Channel.EndRemoveAudioSourceConfiguration(result);
    }
    
    /// <summary>
    /// Input adapter for InvokeAsync. The request sits at index 0 of the array built in
    /// RemoveAudioSourceConfigurationAsync.
    /// </summary>
    private System.IAsyncResult OnBeginRemoveAudioSourceConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
        Renmevik.Network.Onvif.WebService.RemoveAudioSourceConfigurationRequest request = ((Renmevik.Network.Onvif.WebService.RemoveAudioSourceConfigurationRequest)(inValues[0]));
        return this.BeginRemoveAudioSourceConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Output adapter for InvokeAsync. It puts the typed response into a one-element array.
    /// </summary>
    private object[] OnEndRemoveAudioSourceConfiguration(System.IAsyncResult result) {
        Renmevik.Network.Onvif.WebService.RemoveAudioSourceConfigurationResponse retVal = this.EndRemoveAudioSourceConfiguration(result);
        return new object[] {
                retVal};
    }
    
    /// <summary>
    /// Posted completion handler for the removal. Nothing happens when
    /// RemoveAudioSourceConfigurationCompleted has no subscribers.
    /// </summary>
    private void OnRemoveAudioSourceConfigurationCompleted(object state) {
        if ((this.RemoveAudioSourceConfigurationCompleted != null)) {
            System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
            this.RemoveAudioSourceConfigurationCompleted(this, new RemoveAudioSourceConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    /// <summary>
    /// Null-token overload of the removal.
    /// </summary>
    public void RemoveAudioSourceConfigurationAsync(Renmevik.Network.Onvif.WebService.RemoveAudioSourceConfigurationRequest request) {
        this.RemoveAudioSourceConfigurationAsync(request, null);
    }
    
    /// <summary>
    /// Event-based removal. It sets up the three cached delegates if they are absent and then hands
    /// the call to InvokeAsync.
    /// </summary>
    public void RemoveAudioSourceConfigurationAsync(Renmevik.Network.Onvif.WebService.RemoveAudioSourceConfigurationRequest request, object userState) {
        if ((this.onBeginRemoveAudioSourceConfigurationDelegate == null)) {
            this.onBeginRemoveAudioSourceConfigurationDelegate = new BeginOperationDelegate(this.OnBeginRemoveAudioSourceConfiguration);
        }
        if ((this.onEndRemoveAudioSourceConfigurationDelegate == null)) {
            this.onEndRemoveAudioSourceConfigurationDelegate = new EndOperationDelegate(this.OnEndRemoveAudioSourceConfiguration);
        }
        if ((this.onRemoveAudioSourceConfigurationCompletedDelegate == null)) {
            this.onRemoveAudioSourceConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemoveAudioSourceConfigurationCompleted);
        }
        // The userState given here is the one that reappears as UserState in the completed event
        // args.
        base.InvokeAsync(this.onBeginRemoveAudioSourceConfigurationDelegate, new object[] {
                    request}, this.onEndRemoveAudioSourceConfigurationDelegate, this.onRemoveAudioSourceConfigurationCompletedDelegate, userState);
    }
    
    /// <summary>
    /// Blocking add of a PTZ configuration through the channel.
    /// </summary>
    public Renmevik.Network.Onvif.WebService.AddPTZConfigurationResponse AddPTZConfiguration(Renmevik.Network.Onvif.WebService.AddPTZConfigurationRequest request) {
        return base.Channel.AddPTZConfiguration(request);
    }
    
    /// <summary>
    /// Starts the PTZ add asynchronously. The returned IAsyncResult is the only handle for
    /// retrieving the response through EndAddPTZConfiguration.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginAddPTZConfiguration(Renmevik.Network.Onvif.WebService.AddPTZConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginAddPTZConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Ends the PTZ add. If the exchange failed, the exception is thrown from this call.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public AddPTZConfigurationResponse EndAddPTZConfiguration(System.IAsyncResult result) {
        return base.Channel.EndAddPTZConfiguration(result);
    }
    
    /// <summary>
    /// Casts the first input value back to AddPTZConfigurationRequest. AddPTZConfigurationAsync
    /// supplies exactly that one value.
    /// </summary>
    private System.IAsyncResult OnBeginAddPTZConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
        Renmevik.Network.Onvif.WebService.AddPTZConfigurationRequest request = ((Renmevik.Network.Onvif.WebService.AddPTZConfigurationRequest)(inValues[0]));
        return this.BeginAddPTZConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Packs the PTZ response into the one-element array that InvokeAsync reports as Results.
    /// </summary>
    private object[] OnEndAddPTZConfiguration(System.IAsyncResult result) {
        Renmevik.Network.Onvif.WebService.AddPTZConfigurationResponse retVal = this.EndAddPTZConfiguration(result);
        return new object[] {
                retVal};
    }
    
    /// <summary>
    /// Completion callback for the PTZ add. It runs on the synchronization context captured when
    /// the call began and raises the typed event when a handler exists.
    /// </summary>
    private void OnAddPTZConfigurationCompleted(object state) {
        if ((this.AddPTZConfigurationCompleted != null)) {
            System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
            this.AddPTZConfigurationCompleted(this, new AddPTZConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    /// <summary>
    /// Null-token overload of the PTZ add.
    /// </summary>
    public void AddPTZConfigurationAsync(Renmevik.Network.Onvif.WebService.AddPTZConfigurationRequest request) {
        this.AddPTZConfigurationAsync(request, null);
    }
    
    /// <summary>
    /// Event-based PTZ add. The delegates are created lazily, then InvokeAsync runs the begin, end
    /// and completion steps in that order.
    /// </summary>
    public void AddPTZConfigurationAsync(Renmevik.Network.Onvif.WebService.AddPTZConfigurationRequest request, object userState) {
        if ((this.onBeginAddPTZConfigurationDelegate == null)) {
            this.onBeginAddPTZConfigurationDelegate = new BeginOperationDelegate(this.OnBeginAddPTZConfiguration);
        }
        if ((this.onEndAddPTZConfigurationDelegate == null)) {
            this.onEndAddPTZConfigurationDelegate = new EndOperationDelegate(this.OnEndAddPTZConfiguration);
        }
        if ((this.onAddPTZConfigurationCompletedDelegate == null)) {
            this.onAddPTZConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddPTZConfigurationCompleted);
        }
        // Request in slot 0 and userState passed through, matching what the PTZ adapters and
        // completion args expect.
        base.InvokeAsync(this.onBeginAddPTZConfigurationDelegate, new object[] {
                    request}, this.onEndAddPTZConfigurationDelegate, this.onAddPTZConfigurationCompletedDelegate, userState);
    }
    
    /// <summary>
    /// Blocking removal of a PTZ configuration through the channel.
    /// </summary>
    public Renmevik.Network.Onvif.WebService.RemovePTZConfigurationResponse RemovePTZConfiguration(Renmevik.Network.Onvif.WebService.RemovePTZConfigurationRequest request) {
        return base.Channel.RemovePTZConfiguration(request);
    }
    
    /// <summary>
    /// Asynchronous start of the PTZ removal. The callback, if any, should call
    /// EndRemovePTZConfiguration.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginRemovePTZConfiguration(Renmevik.Network.Onvif.WebService.RemovePTZConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginRemovePTZConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Retrieves the PTZ removal response for the given IAsyncResult, blocking until it is
    /// available.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public RemovePTZConfigurationResponse EndRemovePTZConfiguration(System.IAsyncResult result) {
        return base.Channel.EndRemovePTZConfiguration(result);
    }
    
    /// <summary>
    /// Unpacks the request from the InvokeAsync input array and starts the channel call.
    /// </summary>
    private System.IAsyncResult OnBeginRemovePTZConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
        Renmevik.Network.Onvif.WebService.RemovePTZConfigurationRequest request = ((Renmevik.Network.Onvif.WebService.RemovePTZConfigurationRequest)(inValues[0]));
        return this.BeginRemovePTZConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// The returned array's single element is the typed removal response.
    /// </summary>
    private object[] OnEndRemovePTZConfiguration(System.IAsyncResult result) {
        Renmevik.Network.Onvif.WebService.RemovePTZConfigurationResponse retVal = this.EndRemovePTZConfiguration(result);
        return new object[] {
                retVal};
    }
    
    /// <summary>
    /// Raises RemovePTZConfigurationCompleted with typed args. With no subscriber, the result and
    /// any error are not reported.
    /// </summary>
    private void OnRemovePTZConfigurationCompleted(object state) {
        if ((this.RemovePTZConfigurationCompleted != null)) {
            System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
            this.RemovePTZConfigurationCompleted(this, new RemovePTZConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    /// <summary>
    /// Null-token overload of the PTZ removal.
    /// </summary>
    public void RemovePTZConfigurationAsync(Renmevik.Network.Onvif.WebService.RemovePTZConfigurationRequest request) {
        this.RemovePTZConfigurationAsync(request, null);
    }
    
    /// <summary>
    /// Event-based PTZ removal, set up the same way as the other Async methods, with cached adapter
    /// delegates.
    /// </summary>
    public void RemovePTZConfigurationAsync(Renmevik.Network.Onvif.WebService.RemovePTZConfigurationRequest request, object userState) {
        if ((this.onBeginRemovePTZConfigurationDelegate == null)) {
            this.onBeginRemovePTZConfigurationDelegate = new BeginOperationDelegate(this.OnBeginRemovePTZConfiguration);
        }
        if ((this.onEndRemovePTZConfigurationDelegate == null)) {
            this.onEndRemovePTZConfigurationDelegate = new EndOperationDelegate(this.OnEndRemovePTZConfiguration);
        }
        if ((this.onRemovePTZConfigurationCompletedDelegate == null)) {
            this.onRemovePTZConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemovePTZConfigurationCompleted);
        }
        // Starts the call through the base. Completion is reported later on the captured
        // synchronization context.
        base.InvokeAsync(this.onBeginRemovePTZConfigurationDelegate, new object[] {
                    request}, this.onEndRemovePTZConfigurationDelegate, this.onRemovePTZConfigurationCompletedDelegate, userState);
    }
    
    /// <summary>
    /// Blocking add of a video analytics configuration through the channel.
    /// </summary>
    public Renmevik.Network.Onvif.WebService.AddVideoAnalyticsConfigurationResponse AddVideoAnalyticsConfiguration(Renmevik.Network.Onvif.WebService.AddVideoAnalyticsConfigurationRequest request) {
        return base.Channel.AddVideoAnalyticsConfiguration(request);
    }
    
    /// <summary>
    /// Non-blocking start of the analytics add. The asyncState travels with the IAsyncResult.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginAddVideoAnalyticsConfiguration(Renmevik.Network.Onvif.WebService.AddVideoAnalyticsConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginAddVideoAnalyticsConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Completes the analytics add and returns its typed response, or throws the exchange's error.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public AddVideoAnalyticsConfigurationResponse EndAddVideoAnalyticsConfiguration(System.IAsyncResult result) {
        return base.Channel.EndAddVideoAnalyticsConfiguration(result);
    }
    
    /// <summary>
    /// Input adapter for the analytics add. It reads the request from index 0 of the input array.
    /// </summary>
    private System.IAsyncResult OnBeginAddVideoAnalyticsConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
        Renmevik.Network.Onvif.WebService.AddVideoAnalyticsConfigurationRequest request = ((Renmevik.Network.Onvif.WebService.AddVideoAnalyticsConfigurationRequest)(inValues[0]));
        return this.BeginAddVideoAnalyticsConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Output adapter. It wraps the analytics add response for InvokeAsync.
    /// </summary>
    private object[] OnEndAddVideoAnalyticsConfiguration(System.IAsyncResult result) {
        Renmevik.Network.Onvif.WebService.AddVideoAnalyticsConfigurationResponse retVal = this.EndAddVideoAnalyticsConfiguration(result);
        return new object[] {
                retVal};
    }
    
    /// <summary>
    /// Posted completion handler for the analytics add. It converts the base args into the
    /// operation's typed args.
    /// </summary>
    private void OnAddVideoAnalyticsConfigurationCompleted(object state) {
        if ((this.AddVideoAnalyticsConfigurationCompleted != null)) {
            System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
            this.AddVideoAnalyticsConfigurationCompleted(this, new AddVideoAnalyticsConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
        }
    }
    /// <summary>
    /// Null-token overload of the analytics add.
    /// </summary>
    public void AddVideoAnalyticsConfigurationAsync(Renmevik.Network.Onvif.WebService.AddVideoAnalyticsConfigurationRequest request) {
        this.AddVideoAnalyticsConfigurationAsync(request, null);
    }
    
    /// <summary>
    /// Event-based analytics add. The adapter delegates are cached in fields after the first call.
    /// </summary>
    public void AddVideoAnalyticsConfigurationAsync(Renmevik.Network.Onvif.WebService.AddVideoAnalyticsConfigurationRequest request, object userState) {
        if ((this.onBeginAddVideoAnalyticsConfigurationDelegate == null)) {
            this.onBeginAddVideoAnalyticsConfigurationDelegate = new BeginOperationDelegate(this.OnBeginAddVideoAnalyticsConfiguration);
        }
        if ((this.onEndAddVideoAnalyticsConfigurationDelegate == null)) {
            this.onEndAddVideoAnalyticsConfigurationDelegate = new EndOperationDelegate(this.OnEndAddVideoAnalyticsConfiguration);
        }
        if ((this.onAddVideoAnalyticsConfigurationCompletedDelegate == null)) {
            this.onAddVideoAnalyticsConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddVideoAnalyticsConfigurationCompleted);
        }
        // The base receives the packed request, both adapters, the completion callback and
        // userState, in that order.
        base.InvokeAsync(this.onBeginAddVideoAnalyticsConfigurationDelegate, new object[] {
                    request}, this.onEndAddVideoAnalyticsConfigurationDelegate, this.onAddVideoAnalyticsConfigurationCompletedDelegate, userState);
    }
    
    /// <summary>
    /// Blocking removal of a video analytics configuration through the channel.
    /// </summary>
    public Renmevik.Network.Onvif.WebService.RemoveVideoAnalyticsConfigurationResponse RemoveVideoAnalyticsConfiguration(Renmevik.Network.Onvif.WebService.RemoveVideoAnalyticsConfigurationRequest request) {
        return base.Channel.RemoveVideoAnalyticsConfiguration(request);
    }
    
    /// <summary>
    /// Starts the analytics removal asynchronously. The returned IAsyncResult must be passed to
    /// EndRemoveVideoAnalyticsConfiguration.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public System.IAsyncResult BeginRemoveVideoAnalyticsConfiguration(Renmevik.Network.Onvif.WebService.RemoveVideoAnalyticsConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
        return base.Channel.BeginRemoveVideoAnalyticsConfiguration(request, callback, asyncState);
    }
    
    /// <summary>
    /// Ends the analytics removal and returns its response, blocking if the call has not yet
    /// completed.
    /// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public RemoveVideoAnalyticsConfigurationResponse EndRemoveVideoAnalyticsConfiguration(System.IAsyncResult result) {
        return base.Channel.EndRemoveVideoAnalyticsConfiguration(result);
    }
    
    /// <summary>
    /// Input adapter for InvokeAsync. The request is expected at slot 0 of the input array, and it
    /// is forwarded to the public Begin method.
    /// </summary>
    private System.IAsyncResult OnBeginRemoveVideoAnalyticsConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
        Renmevik.Network.Onvif.WebService.RemoveVideoAnalyticsConfigurationRequest request = ((Renmevik.Network.Onvif.WebService.RemoveVideoAnalyticsConfigurationRequest)(inValues[0]));
        return this.BeginRemoveVideoAnalyticsConfiguration(request, callback, asyncState);
    }
}
