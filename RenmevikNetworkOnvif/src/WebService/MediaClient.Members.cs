/*
 * Wraps the Media service contract in three call styles: blocking calls, Begin/End pairs, and
 * event-based Async calls. Every style ends at the nested MediaClientChannel, which CreateChannel
 * installs as base.Channel. Each explicit Media member there puts the request in a one-element
 * object array, passes it with the operation's name to ChannelBase.BeginInvoke, and casts what
 * EndInvoke returns to the typed response. For the event-based style, each operation has three
 * delegate fields. GetProfilesAsync shows how they are used: it creates them on first use and
 * hands them to ClientBase.InvokeAsync, which later raises GetProfilesCompleted. One instance owns
 * one channel, so all its calls share the binding, the endpoint and the open or closed state.
 */
namespace Renmevik.Network.Onvif.WebService {
    
    public partial class MediaClient : System.ServiceModel.ClientBase<Media>, Media {
        
        /// <summary>
        /// Starts null, since no initializer sets it. A BeginOperationDelegate stored here is what
        /// ClientBase.InvokeAsync calls to start RemoveVideoAnalyticsConfiguration from the
        /// object[] of inputs it was given. The GetProfiles trio further down shows the
        /// create-once, reuse-afterwards pattern these slots follow.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginRemoveVideoAnalyticsConfigurationDelegate;
        
        /// <summary>
        /// An EndOperationDelegate turns the finished IAsyncResult into an object[]. InvokeAsync
        /// stores that array as InvokeAsyncCompletedEventArgs.Results, so index 0 must hold the
        /// RemoveVideoAnalyticsConfigurationResponse a handler expects.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndRemoveVideoAnalyticsConfigurationDelegate;
        
        /// <summary>
        /// A SendOrPostCallback receives the InvokeAsyncCompletedEventArgs as its untyped state. It
        /// is posted to the SynchronizationContext that InvokeAsync captured, so a handler it
        /// raises can touch UI objects owned by that context.
        /// </summary>
        private System.Threading.SendOrPostCallback onRemoveVideoAnalyticsConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for AddMetadataConfiguration. Element 0 of the inputs must be an
        /// AddMetadataConfigurationRequest, the only parameter the channel member accepts.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginAddMetadataConfigurationDelegate;
        
        /// <summary>
        /// End slot for AddMetadataConfiguration. The array it returns must put the
        /// AddMetadataConfigurationResponse first, because completed-event args read Results by
        /// position.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndAddMetadataConfigurationDelegate;
        
        /// <summary>
        /// Completion slot for AddMetadataConfiguration. Its target must cast the posted state to
        /// InvokeAsyncCompletedEventArgs before copying Results, Error, Cancelled and UserState.
        /// </summary>
        private System.Threading.SendOrPostCallback onAddMetadataConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for RemoveMetadataConfiguration; the channel member behind it takes a
        /// RemoveMetadataConfigurationRequest.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginRemoveMetadataConfigurationDelegate;
        
        /// <summary>
        /// End slot for RemoveMetadataConfiguration; a RemoveMetadataConfigurationResponse goes at
        /// index 0 of the result array.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndRemoveMetadataConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveMetadataConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for AddAudioOutputConfiguration; an AddAudioOutputConfigurationRequest is the
        /// single input expected at index 0.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginAddAudioOutputConfigurationDelegate;
        
        /// <summary>
        /// End slot for AddAudioOutputConfiguration; it wraps an
        /// AddAudioOutputConfigurationResponse in a one-element array.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndAddAudioOutputConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onAddAudioOutputConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for RemoveAudioOutputConfiguration. The request type carries no Media suffix,
        /// matching the channel member's signature.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginRemoveAudioOutputConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndRemoveAudioOutputConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveAudioOutputConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for AddAudioDecoderConfiguration; the channel member it leads to sends the
        /// action name "AddAudioDecoderConfiguration".
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginAddAudioDecoderConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndAddAudioDecoderConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onAddAudioDecoderConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for RemoveAudioDecoderConfiguration; its input is a
        /// RemoveAudioDecoderConfigurationRequest at index 0.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginRemoveAudioDecoderConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndRemoveAudioDecoderConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveAudioDecoderConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for DeleteProfile. The channel member takes a DeleteProfileRequest and
        /// replies with a DeleteProfileResponse.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginDeleteProfileDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndDeleteProfileDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteProfileCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetVideoSourceConfigurations. Here the request type is
        /// GetVideoSourceConfigurationsMediaRequest, while the operation name sent on the wire
        /// drops the Media suffix.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetVideoSourceConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetVideoSourceConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetVideoSourceConfigurationsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetVideoEncoderConfigurations; its request and response types use plain
        /// names without a Media suffix.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetVideoEncoderConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetVideoEncoderConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetVideoEncoderConfigurationsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetAudioSourceConfigurations; the input at index 0 must be a
        /// GetAudioSourceConfigurationsMediaRequest, not a plain-named request.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetAudioSourceConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetAudioSourceConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioSourceConfigurationsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetAudioEncoderConfigurations; it pairs with the
        /// GetAudioEncoderConfigurationsCompleted event declared below.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetAudioEncoderConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetAudioEncoderConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioEncoderConfigurationsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetVideoAnalyticsConfigurations; the channel member casts the reply to
        /// GetVideoAnalyticsConfigurationsResponse.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetVideoAnalyticsConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetVideoAnalyticsConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetVideoAnalyticsConfigurationsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetMetadataConfigurations, the plural list call; the singular
        /// GetMetadataConfiguration has its own trio further down.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetMetadataConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetMetadataConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetMetadataConfigurationsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetAudioOutputConfigurations; its request is
        /// GetAudioOutputConfigurationsMediaRequest and its response is
        /// GetAudioOutputConfigurationsMediaResponse.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetAudioOutputConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetAudioOutputConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioOutputConfigurationsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetAudioDecoderConfigurations; the types are plain-named, unlike the
        /// audio output list call just above.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetAudioDecoderConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetAudioDecoderConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioDecoderConfigurationsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetVideoSourceConfiguration, the singular call; it takes a
        /// GetVideoSourceConfigurationMediaRequest.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetVideoSourceConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetVideoSourceConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetVideoSourceConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetVideoEncoderConfiguration, singular; it is kept apart from the plural
        /// GetVideoEncoderConfigurations slot so each has its own delegate instance.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetVideoEncoderConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetVideoEncoderConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetVideoEncoderConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetAudioSourceConfiguration; the singular request type also carries the
        /// Media suffix.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetAudioSourceConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetAudioSourceConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioSourceConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetAudioEncoderConfiguration; the channel member replies with a
        /// GetAudioEncoderConfigurationResponse.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetAudioEncoderConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetAudioEncoderConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioEncoderConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetVideoAnalyticsConfiguration, singular; its input is a
        /// GetVideoAnalyticsConfigurationRequest.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetVideoAnalyticsConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetVideoAnalyticsConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetVideoAnalyticsConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetMetadataConfiguration, singular, matching the
        /// GetMetadataConfigurationCompleted event.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetMetadataConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetMetadataConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetMetadataConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetAudioOutputConfiguration; the singular request is
        /// GetAudioOutputConfigurationMediaRequest.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetAudioOutputConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetAudioOutputConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioOutputConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetAudioDecoderConfiguration; the singular request and response types are
        /// plain-named.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetAudioDecoderConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetAudioDecoderConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioDecoderConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetCompatibleVideoEncoderConfigurations, the first of eight GetCompatible
        /// operations with their own slots.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetCompatibleVideoEncoderConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetCompatibleVideoEncoderConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetCompatibleVideoEncoderConfigurationsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetCompatibleVideoSourceConfigurations; none of the GetCompatible request
        /// types carries a Media suffix.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetCompatibleVideoSourceConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetCompatibleVideoSourceConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetCompatibleVideoSourceConfigurationsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetCompatibleAudioEncoderConfigurations; its input is a
        /// GetCompatibleAudioEncoderConfigurationsRequest.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetCompatibleAudioEncoderConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetCompatibleAudioEncoderConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetCompatibleAudioEncoderConfigurationsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetCompatibleAudioSourceConfigurations; the channel member sends that
        /// exact operation name.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetCompatibleAudioSourceConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetCompatibleAudioSourceConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetCompatibleAudioSourceConfigurationsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetCompatibleVideoAnalyticsConfigurations; its reply type is
        /// GetCompatibleVideoAnalyticsConfigurationsResponse.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetCompatibleVideoAnalyticsConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetCompatibleVideoAnalyticsConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetCompatibleVideoAnalyticsConfigurationsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetCompatibleMetadataConfigurations; it is distinct from the plain
        /// GetMetadataConfigurations slot.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetCompatibleMetadataConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetCompatibleMetadataConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetCompatibleMetadataConfigurationsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetCompatibleAudioOutputConfigurations; unlike
        /// GetAudioOutputConfigurations, its types are plain-named.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetCompatibleAudioOutputConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetCompatibleAudioOutputConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetCompatibleAudioOutputConfigurationsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetCompatibleAudioDecoderConfigurations, the last of the GetCompatible
        /// group.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetCompatibleAudioDecoderConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetCompatibleAudioDecoderConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetCompatibleAudioDecoderConfigurationsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for SetVideoSourceConfiguration. Its request and response both carry the
        /// Media suffix, as does the completed-event args type.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginSetVideoSourceConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndSetVideoSourceConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onSetVideoSourceConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for SetVideoEncoderConfiguration; its input is a
        /// SetVideoEncoderConfigurationRequest.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginSetVideoEncoderConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndSetVideoEncoderConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onSetVideoEncoderConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for SetAudioSourceConfiguration; it uses
        /// SetAudioSourceConfigurationMediaRequest and SetAudioSourceConfigurationMediaResponse.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginSetAudioSourceConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndSetAudioSourceConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onSetAudioSourceConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for SetAudioEncoderConfiguration; the channel member casts its reply to
        /// SetAudioEncoderConfigurationResponse.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginSetAudioEncoderConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndSetAudioEncoderConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onSetAudioEncoderConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for SetVideoAnalyticsConfiguration; its types are plain-named.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginSetVideoAnalyticsConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndSetVideoAnalyticsConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onSetVideoAnalyticsConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for SetMetadataConfiguration; it pairs with the
        /// SetMetadataConfigurationCompleted event.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginSetMetadataConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndSetMetadataConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onSetMetadataConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for SetAudioOutputConfiguration. Here the request is plain-named
        /// SetAudioOutputConfigurationRequest, unlike the audio output getters.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginSetAudioOutputConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndSetAudioOutputConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onSetAudioOutputConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for SetAudioDecoderConfiguration. Its request is
        /// SetAudioDecoderConfigurationMediaRequest, but the channel member returns the plain
        /// SetAudioDecoderConfigurationResponse.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginSetAudioDecoderConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndSetAudioDecoderConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onSetAudioDecoderConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetVideoSourceConfigurationOptions; its request and response carry the
        /// Media suffix.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetVideoSourceConfigurationOptionsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetVideoSourceConfigurationOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetVideoSourceConfigurationOptionsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetVideoEncoderConfigurationOptions; its input is a
        /// GetVideoEncoderConfigurationOptionsRequest.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetVideoEncoderConfigurationOptionsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetVideoEncoderConfigurationOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetVideoEncoderConfigurationOptionsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetAudioSourceConfigurationOptions; it uses the Media-suffixed request
        /// and response types.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetAudioSourceConfigurationOptionsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetAudioSourceConfigurationOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioSourceConfigurationOptionsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetAudioEncoderConfigurationOptions; its types are plain-named.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetAudioEncoderConfigurationOptionsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetAudioEncoderConfigurationOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioEncoderConfigurationOptionsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetMetadataConfigurationOptions; the channel member replies with
        /// GetMetadataConfigurationOptionsResponse.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetMetadataConfigurationOptionsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetMetadataConfigurationOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetMetadataConfigurationOptionsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetAudioOutputConfigurationOptions; it uses
        /// GetAudioOutputConfigurationOptionsMediaRequest.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetAudioOutputConfigurationOptionsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetAudioOutputConfigurationOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioOutputConfigurationOptionsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetAudioDecoderConfigurationOptions, the last of the seven Options slots.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetAudioDecoderConfigurationOptionsDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetAudioDecoderConfigurationOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioDecoderConfigurationOptionsCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetGuaranteedNumberOfVideoEncoderInstances; its input is the matching
        /// plain-named request.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetGuaranteedNumberOfVideoEncoderInstancesDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetGuaranteedNumberOfVideoEncoderInstancesDelegate;
        
        private System.Threading.SendOrPostCallback onGetGuaranteedNumberOfVideoEncoderInstancesCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetStreamUri; it pairs with the GetStreamUriCompleted event declared
        /// below.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetStreamUriDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetStreamUriDelegate;
        
        private System.Threading.SendOrPostCallback onGetStreamUriCompletedDelegate;
        
        /// <summary>
        /// Begin slot for StartMulticastStreaming; the channel member sends a
        /// StartMulticastStreamingRequest.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginStartMulticastStreamingDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndStartMulticastStreamingDelegate;
        
        private System.Threading.SendOrPostCallback onStartMulticastStreamingCompletedDelegate;
        
        /// <summary>
        /// Begin slot for StopMulticastStreaming; the reply is cast to
        /// StopMulticastStreamingResponse.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginStopMulticastStreamingDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndStopMulticastStreamingDelegate;
        
        private System.Threading.SendOrPostCallback onStopMulticastStreamingCompletedDelegate;
        
        /// <summary>
        /// Begin slot for SetSynchronizationPoint; its input is a SetSynchronizationPointRequest.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginSetSynchronizationPointDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndSetSynchronizationPointDelegate;
        
        private System.Threading.SendOrPostCallback onSetSynchronizationPointCompletedDelegate;
        
        /// <summary>
        /// Begin slot for GetSnapshotUri; it pairs with the GetSnapshotUriCompleted event.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetSnapshotUriDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetSnapshotUriDelegate;
        
        private System.Threading.SendOrPostCallback onGetSnapshotUriCompletedDelegate;
        
        /// <summary>
        /// Filled by GetProfilesAsync on its first call with a delegate to OnBeginGetProfiles.
        /// Every later call reuses that instance, so repeated async calls allocate no new begin
        /// adapter.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginGetProfilesDelegate;
        
        /// <summary>
        /// Filled alongside the begin slot with a delegate to OnEndGetProfiles. InvokeAsync calls
        /// it after the exchange finishes to get the one-element result array.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndGetProfilesDelegate;
        
        /// <summary>
        /// Holds the delegate to OnGetProfilesCompleted. InvokeAsync posts it with the
        /// completed-event state once the end adapter has run or the call has failed.
        /// </summary>
        private System.Threading.SendOrPostCallback onGetProfilesCompletedDelegate;
        
        /// <summary>
        /// Begin slot for AddVideoSourceConfiguration; the same operation also has the public
        /// blocking wrapper near the end of MediaClient.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginAddVideoSourceConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndAddVideoSourceConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onAddVideoSourceConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for RemoveVideoSourceConfiguration; its input is a
        /// RemoveVideoSourceConfigurationRequest.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginRemoveVideoSourceConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndRemoveVideoSourceConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveVideoSourceConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for AddAudioEncoderConfiguration; the reply type is
        /// AddAudioEncoderConfigurationResponse.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginAddAudioEncoderConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndAddAudioEncoderConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onAddAudioEncoderConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for RemoveAudioEncoderConfiguration; it pairs with the
        /// RemoveAudioEncoderConfigurationCompleted event.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginRemoveAudioEncoderConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndRemoveAudioEncoderConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveAudioEncoderConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for AddAudioSourceConfiguration; the request here is plain-named even though
        /// the audio source getters use Media-suffixed types.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginAddAudioSourceConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndAddAudioSourceConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onAddAudioSourceConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for RemoveAudioSourceConfiguration; its input is a
        /// RemoveAudioSourceConfigurationRequest.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginRemoveAudioSourceConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndRemoveAudioSourceConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveAudioSourceConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for AddPTZConfiguration; the channel member sends the operation name
        /// "AddPTZConfiguration".
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginAddPTZConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndAddPTZConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onAddPTZConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for RemovePTZConfiguration; its reply is cast to
        /// RemovePTZConfigurationResponse.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginRemovePTZConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndRemovePTZConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onRemovePTZConfigurationCompletedDelegate;
        
        /// <summary>
        /// Begin slot for AddVideoAnalyticsConfiguration; its Remove counterpart's slots are the
        /// first fields of the class.
        /// </summary>
        private System.ServiceModel.ClientBase<Media>.BeginOperationDelegate onBeginAddVideoAnalyticsConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Media>.EndOperationDelegate onEndAddVideoAnalyticsConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onAddVideoAnalyticsConfigurationCompletedDelegate;
        
        /// <summary>
        /// Gives no binding or address, so ClientBase looks up the endpoint for the Media contract
        /// in the application configuration. Construction fails if that configuration does not name
        /// one usable endpoint.
        /// </summary>
        public MediaClient() {
        }
        
        /// <summary>
        /// Takes the binding and address from the caller, so no configuration entry is needed.
        /// ClientBase stores them, and the channel built later through CreateChannel uses them for
        /// every operation.
        /// </summary>
        public MediaClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Handlers receive typed args. For the operation whose raising code is shown
        /// (GetProfiles), those args carry Results, Error, Cancelled and UserState copied from
        /// InvokeAsync, so a handler should check Error before reading any result.
        /// </summary>
        public event System.EventHandler<RemoveVideoAnalyticsConfigurationCompletedEventArgs> RemoveVideoAnalyticsConfigurationCompleted;
        
        /// <summary>
        /// Event for AddMetadataConfiguration; handlers get
        /// AddMetadataConfigurationCompletedEventArgs.
        /// </summary>
        public event System.EventHandler<AddMetadataConfigurationCompletedEventArgs> AddMetadataConfigurationCompleted;
        
        public event System.EventHandler<RemoveMetadataConfigurationCompletedEventArgs> RemoveMetadataConfigurationCompleted;
        
        public event System.EventHandler<AddAudioOutputConfigurationCompletedEventArgs> AddAudioOutputConfigurationCompleted;
        
        public event System.EventHandler<RemoveAudioOutputConfigurationCompletedEventArgs> RemoveAudioOutputConfigurationCompleted;
        
        public event System.EventHandler<AddAudioDecoderConfigurationCompletedEventArgs> AddAudioDecoderConfigurationCompleted;
        
        public event System.EventHandler<RemoveAudioDecoderConfigurationCompletedEventArgs> RemoveAudioDecoderConfigurationCompleted;
        
        /// <summary>
        /// Event for DeleteProfile; its args type is DeleteProfileCompletedEventArgs.
        /// </summary>
        public event System.EventHandler<DeleteProfileCompletedEventArgs> DeleteProfileCompleted;
        
        /// <summary>
        /// The event name drops the Media suffix, but its args type keeps it, in line with the
        /// GetVideoSourceConfigurationsMediaRequest and GetVideoSourceConfigurationsMediaResponse
        /// types the channel uses.
        /// </summary>
        public event System.EventHandler<GetVideoSourceConfigurationsMediaCompletedEventArgs> GetVideoSourceConfigurationsCompleted;
        
        public event System.EventHandler<GetVideoEncoderConfigurationsCompletedEventArgs> GetVideoEncoderConfigurationsCompleted;
        
        /// <summary>
        /// Here too the args type keeps the Media suffix that the event name drops, matching the
        /// Media-suffixed audio source list types.
        /// </summary>
        public event System.EventHandler<GetAudioSourceConfigurationsMediaCompletedEventArgs> GetAudioSourceConfigurationsCompleted;
        
        public event System.EventHandler<GetAudioEncoderConfigurationsCompletedEventArgs> GetAudioEncoderConfigurationsCompleted;
        
        public event System.EventHandler<GetVideoAnalyticsConfigurationsCompletedEventArgs> GetVideoAnalyticsConfigurationsCompleted;
        
        public event System.EventHandler<GetMetadataConfigurationsCompletedEventArgs> GetMetadataConfigurationsCompleted;
        
        /// <summary>
        /// The args type keeps the Media suffix, in line with
        /// GetAudioOutputConfigurationsMediaResponse from the channel.
        /// </summary>
        public event System.EventHandler<GetAudioOutputConfigurationsMediaCompletedEventArgs> GetAudioOutputConfigurationsCompleted;
        
        public event System.EventHandler<GetAudioDecoderConfigurationsCompletedEventArgs> GetAudioDecoderConfigurationsCompleted;
        
        /// <summary>
        /// The singular video source getter's args also keep the Media suffix.
        /// </summary>
        public event System.EventHandler<GetVideoSourceConfigurationMediaCompletedEventArgs> GetVideoSourceConfigurationCompleted;
        
        public event System.EventHandler<GetVideoEncoderConfigurationCompletedEventArgs> GetVideoEncoderConfigurationCompleted;
        
        /// <summary>
        /// The singular audio source getter's args carry the Media suffix like its request and
        /// response.
        /// </summary>
        public event System.EventHandler<GetAudioSourceConfigurationMediaCompletedEventArgs> GetAudioSourceConfigurationCompleted;
        
        public event System.EventHandler<GetAudioEncoderConfigurationCompletedEventArgs> GetAudioEncoderConfigurationCompleted;
        
        public event System.EventHandler<GetVideoAnalyticsConfigurationCompletedEventArgs> GetVideoAnalyticsConfigurationCompleted;
        
        public event System.EventHandler<GetMetadataConfigurationCompletedEventArgs> GetMetadataConfigurationCompleted;
        
        /// <summary>
        /// The singular audio output getter's args keep the Media suffix like its channel types.
        /// </summary>
        public event System.EventHandler<GetAudioOutputConfigurationMediaCompletedEventArgs> GetAudioOutputConfigurationCompleted;
        
        public event System.EventHandler<GetAudioDecoderConfigurationCompletedEventArgs> GetAudioDecoderConfigurationCompleted;
        
        /// <summary>
        /// First of the eight GetCompatible events; none of their args types carries a Media
        /// suffix.
        /// </summary>
        public event System.EventHandler<GetCompatibleVideoEncoderConfigurationsCompletedEventArgs> GetCompatibleVideoEncoderConfigurationsCompleted;
        
        public event System.EventHandler<GetCompatibleVideoSourceConfigurationsCompletedEventArgs> GetCompatibleVideoSourceConfigurationsCompleted;
        
        public event System.EventHandler<GetCompatibleAudioEncoderConfigurationsCompletedEventArgs> GetCompatibleAudioEncoderConfigurationsCompleted;
        
        public event System.EventHandler<GetCompatibleAudioSourceConfigurationsCompletedEventArgs> GetCompatibleAudioSourceConfigurationsCompleted;
        
        public event System.EventHandler<GetCompatibleVideoAnalyticsConfigurationsCompletedEventArgs> GetCompatibleVideoAnalyticsConfigurationsCompleted;
        
        public event System.EventHandler<GetCompatibleMetadataConfigurationsCompletedEventArgs> GetCompatibleMetadataConfigurationsCompleted;
        
        public event System.EventHandler<GetCompatibleAudioOutputConfigurationsCompletedEventArgs> GetCompatibleAudioOutputConfigurationsCompleted;
        
        public event System.EventHandler<GetCompatibleAudioDecoderConfigurationsCompletedEventArgs> GetCompatibleAudioDecoderConfigurationsCompleted;
        
        /// <summary>
        /// The args type is SetVideoSourceConfigurationMediaCompletedEventArgs, matching the
        /// Media-suffixed set request.
        /// </summary>
        public event System.EventHandler<SetVideoSourceConfigurationMediaCompletedEventArgs> SetVideoSourceConfigurationCompleted;
        
        public event System.EventHandler<SetVideoEncoderConfigurationCompletedEventArgs> SetVideoEncoderConfigurationCompleted;
        
        /// <summary>
        /// The args type keeps the Media suffix, as the audio source set request and response do.
        /// </summary>
        public event System.EventHandler<SetAudioSourceConfigurationMediaCompletedEventArgs> SetAudioSourceConfigurationCompleted;
        
        public event System.EventHandler<SetAudioEncoderConfigurationCompletedEventArgs> SetAudioEncoderConfigurationCompleted;
        
        public event System.EventHandler<SetVideoAnalyticsConfigurationCompletedEventArgs> SetVideoAnalyticsConfigurationCompleted;
        
        public event System.EventHandler<SetMetadataConfigurationCompletedEventArgs> SetMetadataConfigurationCompleted;
        
        public event System.EventHandler<SetAudioOutputConfigurationCompletedEventArgs> SetAudioOutputConfigurationCompleted;
        
        /// <summary>
        /// The args type is plain-named even though the matching channel request is
        /// SetAudioDecoderConfigurationMediaRequest.
        /// </summary>
        public event System.EventHandler<SetAudioDecoderConfigurationCompletedEventArgs> SetAudioDecoderConfigurationCompleted;
        
        /// <summary>
        /// The options args type keeps the Media suffix for video source.
        /// </summary>
        public event System.EventHandler<GetVideoSourceConfigurationOptionsMediaCompletedEventArgs> GetVideoSourceConfigurationOptionsCompleted;
        
        public event System.EventHandler<GetVideoEncoderConfigurationOptionsCompletedEventArgs> GetVideoEncoderConfigurationOptionsCompleted;
        
        /// <summary>
        /// The options args type keeps the Media suffix for audio source.
        /// </summary>
        public event System.EventHandler<GetAudioSourceConfigurationOptionsMediaCompletedEventArgs> GetAudioSourceConfigurationOptionsCompleted;
        
        public event System.EventHandler<GetAudioEncoderConfigurationOptionsCompletedEventArgs> GetAudioEncoderConfigurationOptionsCompleted;
        
        public event System.EventHandler<GetMetadataConfigurationOptionsCompletedEventArgs> GetMetadataConfigurationOptionsCompleted;
        
        /// <summary>
        /// The options args type keeps the Media suffix for audio output.
        /// </summary>
        public event System.EventHandler<GetAudioOutputConfigurationOptionsMediaCompletedEventArgs> GetAudioOutputConfigurationOptionsCompleted;
        
        public event System.EventHandler<GetAudioDecoderConfigurationOptionsCompletedEventArgs> GetAudioDecoderConfigurationOptionsCompleted;
        
        public event System.EventHandler<GetGuaranteedNumberOfVideoEncoderInstancesCompletedEventArgs> GetGuaranteedNumberOfVideoEncoderInstancesCompleted;
        
        /// <summary>
        /// Event for GetStreamUri; handlers get GetStreamUriCompletedEventArgs.
        /// </summary>
        public event System.EventHandler<GetStreamUriCompletedEventArgs> GetStreamUriCompleted;
        
        public event System.EventHandler<StartMulticastStreamingCompletedEventArgs> StartMulticastStreamingCompleted;
        
        public event System.EventHandler<StopMulticastStreamingCompletedEventArgs> StopMulticastStreamingCompleted;
        
        public event System.EventHandler<SetSynchronizationPointCompletedEventArgs> SetSynchronizationPointCompleted;
        
        public event System.EventHandler<GetSnapshotUriCompletedEventArgs> GetSnapshotUriCompleted;
        
        /// <summary>
        /// OnGetProfilesCompleted raises this event with a GetProfilesCompletedEventArgs built from
        /// InvokeAsync's completion state. If nobody has subscribed when the call finishes, the
        /// result and any error are dropped.
        /// </summary>
        public event System.EventHandler<GetProfilesCompletedEventArgs> GetProfilesCompleted;
        
        public event System.EventHandler<AddVideoSourceConfigurationCompletedEventArgs> AddVideoSourceConfigurationCompleted;
        
        public event System.EventHandler<RemoveVideoSourceConfigurationCompletedEventArgs> RemoveVideoSourceConfigurationCompleted;
        
        public event System.EventHandler<AddAudioEncoderConfigurationCompletedEventArgs> AddAudioEncoderConfigurationCompleted;
        
        public event System.EventHandler<RemoveAudioEncoderConfigurationCompletedEventArgs> RemoveAudioEncoderConfigurationCompleted;
        
        public event System.EventHandler<AddAudioSourceConfigurationCompletedEventArgs> AddAudioSourceConfigurationCompleted;
        
        public event System.EventHandler<RemoveAudioSourceConfigurationCompletedEventArgs> RemoveAudioSourceConfigurationCompleted;
        
        public event System.EventHandler<AddPTZConfigurationCompletedEventArgs> AddPTZConfigurationCompleted;
        
        public event System.EventHandler<RemovePTZConfigurationCompletedEventArgs> RemovePTZConfigurationCompleted;
        
        public event System.EventHandler<AddVideoAnalyticsConfigurationCompletedEventArgs> AddVideoAnalyticsConfigurationCompleted;
        
        /// <summary>
        /// Blocks the calling thread until the reply or a failure arrives. base.Channel is built
        /// through CreateChannel on first access, so this reaches the Media member of
        /// MediaClientChannel; faults and transport errors surface as exceptions from this call.
        /// </summary>
        public GetProfilesResponse GetProfiles(GetProfilesRequest request) {
            // This goes through the Media interface because MediaClientChannel implements it
            // explicitly, so its members are not reachable as class members.
            return base.Channel.GetProfiles(request);
        }
        
        /// <summary>
        /// Returns at once with an IAsyncResult. The callback runs when the exchange ends, and
        /// asyncState comes back on the IAsyncResult. Each Begin call must be paired with exactly
        /// one EndGetProfiles call on the same result.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetProfiles(GetProfilesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProfiles(request, callback, asyncState);
        }
        
        /// <summary>
        /// Yields the GetProfilesResponse, or throws whatever failed during the exchange. Called
        /// before completion, it blocks until the exchange ends.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetProfilesResponse EndGetProfiles(System.IAsyncResult result) {
            return base.Channel.EndGetProfiles(result);
        }
        
        /// <summary>
        /// Adapter whose signature is fixed by ClientBase.BeginOperationDelegate. InvokeAsync hands
        /// back the array built in GetProfilesAsync, so element 0 is the request; any other shape
        /// would fail the cast.
        /// </summary>
        private System.IAsyncResult OnBeginGetProfiles(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetProfilesRequest request = ((GetProfilesRequest)(inValues[0]));
            return this.BeginGetProfiles(request, callback, asyncState);
        }
        
        /// <summary>
        /// Adapter for EndOperationDelegate. It puts the response at index 0 of a new array, which
        /// InvokeAsync stores as Results; GetProfilesCompletedEventArgs receives that array
        /// unchanged. If EndGetProfiles throws, InvokeAsync reports the exception as Error instead.
        /// </summary>
        private object[] OnEndGetProfiles(System.IAsyncResult result) {
            GetProfilesResponse retVal = this.EndGetProfiles(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs on the synchronization context that InvokeAsync captured, through the cached
        /// SendOrPostCallback. The state is the InvokeAsyncCompletedEventArgs that InvokeAsync
        /// built after the end adapter ran.
        /// </summary>
        private void OnGetProfilesCompleted(object state) {
            // Without subscribers the state is not inspected and nothing is raised, so an error
            // from the call goes unnoticed.
            if ((this.GetProfilesCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                // Copies all four completion values across unchanged. A handler that reads the
                // result while Error is set gets whatever GetProfilesCompletedEventArgs does in
                // that case, not a response.
                this.GetProfilesCompleted(this, new GetProfilesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Passes null as userState, so handlers of this call see a null UserState and cannot tell
        /// overlapping calls apart.
        /// </summary>
        public void GetProfilesAsync(GetProfilesRequest request) {
            this.GetProfilesAsync(request, null);
        }
        
        /// <summary>
        /// userState travels through InvokeAsync and returns as UserState in the event args.
        /// Passing a distinct value per call lets one handler match replies to overlapping
        /// requests.
        /// </summary>
        public void GetProfilesAsync(GetProfilesRequest request, object userState) {
            // Each of the three delegates is created once and cached in its field. The null checks
            // let the first call of any thread fill them; later calls reuse the same instances.
            if ((this.onBeginGetProfilesDelegate == null)) {
                this.onBeginGetProfilesDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetProfiles);
            }
            if ((this.onEndGetProfilesDelegate == null)) {
                this.onEndGetProfilesDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetProfiles);
            }
            if ((this.onGetProfilesCompletedDelegate == null)) {
                this.onGetProfilesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProfilesCompleted);
            }
            // InvokeAsync calls the begin adapter with the one-element array and, on completion,
            // the end adapter. It then posts the completion callback with an
            // InvokeAsyncCompletedEventArgs that carries userState.
            base.InvokeAsync(this.onBeginGetProfilesDelegate, new object[] {
                        request}, this.onEndGetProfilesDelegate, this.onGetProfilesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking call for AddVideoSourceConfiguration. Like GetProfiles, it forwards the request
        /// unchanged to the channel's explicit Media member and returns its typed reply or throws.
        /// </summary>
        public AddVideoSourceConfigurationResponse AddVideoSourceConfiguration(AddVideoSourceConfigurationRequest request) {
            return base.Channel.AddVideoSourceConfiguration(request);
        }
        
        /// <summary>
        /// Calls go through MediaClientChannel, the channel the pieces of this client implement.
        /// </summary>
        protected override Media CreateChannel() {
            // Passing this client ties the channel to the client's endpoint and inner channel.
            // ClientBase calls this override when base.Channel is first needed and keeps the
            // instance it returns.
            return new MediaClientChannel(this);
        }
        
        private partial class MediaClientChannel : System.ServiceModel.ClientBase<Media>.ChannelBase<Media>, Media {
            
            /// <summary>
            /// The blocking form is built from the async pair: BeginInvoke starts the exchange with
            /// no callback or state, and EndInvoke then waits for it to finish. The string must be
            /// the Media operation's method name for ChannelBase to find the operation.
            /// </summary>
            RemoveVideoAnalyticsConfigurationResponse Media.RemoveVideoAnalyticsConfiguration(RemoveVideoAnalyticsConfigurationRequest request) {
                // One element because the operation takes a single request object; ChannelBase
                // maps array positions onto the operation's input parameters.
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("RemoveVideoAnalyticsConfiguration", _args, null, null);
                // The empty array is the slot for out parameters, and this operation has none.
                // EndInvoke returns the reply as object, so the cast throws InvalidCastException
                // on any other type; SOAP faults come out of EndInvoke as exceptions.
                return ((RemoveVideoAnalyticsConfigurationResponse)(base.EndInvoke("RemoveVideoAnalyticsConfiguration", new object[0], _result)));
            }
            
            /// <summary>
            /// Returns as soon as the exchange is under way. The callback fires once the reply or
            /// an error is ready, and asyncState is handed back on the IAsyncResult.
            /// </summary>
            System.IAsyncResult Media.BeginRemoveVideoAnalyticsConfiguration(RemoveVideoAnalyticsConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("RemoveVideoAnalyticsConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Must receive the IAsyncResult from the matching Begin call for the same operation
            /// name. A failure recorded during the exchange is rethrown here, not in the Begin
            /// call.
            /// </summary>
            RemoveVideoAnalyticsConfigurationResponse Media.EndRemoveVideoAnalyticsConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((RemoveVideoAnalyticsConfigurationResponse)(base.EndInvoke("RemoveVideoAnalyticsConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking AddMetadataConfiguration. The operation name string and the cast target
            /// AddMetadataConfigurationResponse must change together if the contract changes.
            /// </summary>
            AddMetadataConfigurationResponse Media.AddMetadataConfiguration(AddMetadataConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("AddMetadataConfiguration", _args, null, null);
                return ((AddMetadataConfigurationResponse)(base.EndInvoke("AddMetadataConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginAddMetadataConfiguration(AddMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("AddMetadataConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends AddMetadataConfiguration. The name passed here must match the one used in
            /// BeginAddMetadataConfiguration, or ChannelBase resolves a different operation.
            /// </summary>
            AddMetadataConfigurationResponse Media.EndAddMetadataConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((AddMetadataConfigurationResponse)(base.EndInvoke("AddMetadataConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking RemoveMetadataConfiguration; a RemoveMetadataConfigurationRequest goes out
            /// and the reply is cast to RemoveMetadataConfigurationResponse.
            /// </summary>
            RemoveMetadataConfigurationResponse Media.RemoveMetadataConfiguration(RemoveMetadataConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("RemoveMetadataConfiguration", _args, null, null);
                return ((RemoveMetadataConfigurationResponse)(base.EndInvoke("RemoveMetadataConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginRemoveMetadataConfiguration(RemoveMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("RemoveMetadataConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends RemoveMetadataConfiguration; an empty out-parameter array because the reply
            /// comes back whole as the return value.
            /// </summary>
            RemoveMetadataConfigurationResponse Media.EndRemoveMetadataConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((RemoveMetadataConfigurationResponse)(base.EndInvoke("RemoveMetadataConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking AddAudioOutputConfiguration. The calling thread waits inside EndInvoke
            /// until the reply arrives or the binding's timeout ends the exchange.
            /// </summary>
            AddAudioOutputConfigurationResponse Media.AddAudioOutputConfiguration(AddAudioOutputConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("AddAudioOutputConfiguration", _args, null, null);
                return ((AddAudioOutputConfigurationResponse)(base.EndInvoke("AddAudioOutputConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginAddAudioOutputConfiguration(AddAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("AddAudioOutputConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends AddAudioOutputConfiguration and casts the returned object to
            /// AddAudioOutputConfigurationResponse.
            /// </summary>
            AddAudioOutputConfigurationResponse Media.EndAddAudioOutputConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((AddAudioOutputConfigurationResponse)(base.EndInvoke("AddAudioOutputConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking RemoveAudioOutputConfiguration; its request and reply types are
            /// plain-named.
            /// </summary>
            RemoveAudioOutputConfigurationResponse Media.RemoveAudioOutputConfiguration(RemoveAudioOutputConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("RemoveAudioOutputConfiguration", _args, null, null);
                return ((RemoveAudioOutputConfigurationResponse)(base.EndInvoke("RemoveAudioOutputConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginRemoveAudioOutputConfiguration(RemoveAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("RemoveAudioOutputConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends RemoveAudioOutputConfiguration; calling it twice on the same IAsyncResult is
            /// not a valid use of the Begin/End pattern.
            /// </summary>
            RemoveAudioOutputConfigurationResponse Media.EndRemoveAudioOutputConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((RemoveAudioOutputConfigurationResponse)(base.EndInvoke("RemoveAudioOutputConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking AddAudioDecoderConfiguration; the operation name string is passed to both
            /// BeginInvoke and EndInvoke and must be the same in both.
            /// </summary>
            AddAudioDecoderConfigurationResponse Media.AddAudioDecoderConfiguration(AddAudioDecoderConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("AddAudioDecoderConfiguration", _args, null, null);
                return ((AddAudioDecoderConfigurationResponse)(base.EndInvoke("AddAudioDecoderConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginAddAudioDecoderConfiguration(AddAudioDecoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("AddAudioDecoderConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends AddAudioDecoderConfiguration, rethrowing any fault recorded during the
            /// exchange.
            /// </summary>
            AddAudioDecoderConfigurationResponse Media.EndAddAudioDecoderConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((AddAudioDecoderConfigurationResponse)(base.EndInvoke("AddAudioDecoderConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking RemoveAudioDecoderConfiguration; a RemoveAudioDecoderConfigurationRequest
            /// in, a RemoveAudioDecoderConfigurationResponse out.
            /// </summary>
            RemoveAudioDecoderConfigurationResponse Media.RemoveAudioDecoderConfiguration(RemoveAudioDecoderConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("RemoveAudioDecoderConfiguration", _args, null, null);
                return ((RemoveAudioDecoderConfigurationResponse)(base.EndInvoke("RemoveAudioDecoderConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginRemoveAudioDecoderConfiguration(RemoveAudioDecoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("RemoveAudioDecoderConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends RemoveAudioDecoderConfiguration; the cast fails if the reply deserializes to
            /// another type.
            /// </summary>
            RemoveAudioDecoderConfigurationResponse Media.EndRemoveAudioDecoderConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((RemoveAudioDecoderConfigurationResponse)(base.EndInvoke("RemoveAudioDecoderConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking DeleteProfile; the request is sent as the single argument and the typed
            /// DeleteProfileResponse is returned.
            /// </summary>
            DeleteProfileResponse Media.DeleteProfile(DeleteProfileRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("DeleteProfile", _args, null, null);
                return ((DeleteProfileResponse)(base.EndInvoke("DeleteProfile", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginDeleteProfile(DeleteProfileRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("DeleteProfile", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends DeleteProfile; it blocks if the exchange is still running when called.
            /// </summary>
            DeleteProfileResponse Media.EndDeleteProfile(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((DeleteProfileResponse)(base.EndInvoke("DeleteProfile", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetVideoSourceConfigurations. The types carry the Media suffix but the
            /// operation name does not, so the string here cannot be derived from the type name.
            /// </summary>
            GetVideoSourceConfigurationsMediaResponse Media.GetVideoSourceConfigurations(GetVideoSourceConfigurationsMediaRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetVideoSourceConfigurations", _args, null, null);
                return ((GetVideoSourceConfigurationsMediaResponse)(base.EndInvoke("GetVideoSourceConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetVideoSourceConfigurations(GetVideoSourceConfigurationsMediaRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetVideoSourceConfigurations", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetVideoSourceConfigurations and casts to
            /// GetVideoSourceConfigurationsMediaResponse, the same type the blocking form returns.
            /// </summary>
            GetVideoSourceConfigurationsMediaResponse Media.EndGetVideoSourceConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetVideoSourceConfigurationsMediaResponse)(base.EndInvoke("GetVideoSourceConfigurations", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetVideoEncoderConfigurations; a plain-named request and response, with the
            /// reply cast as GetVideoEncoderConfigurationsResponse.
            /// </summary>
            GetVideoEncoderConfigurationsResponse Media.GetVideoEncoderConfigurations(GetVideoEncoderConfigurationsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetVideoEncoderConfigurations", _args, null, null);
                return ((GetVideoEncoderConfigurationsResponse)(base.EndInvoke("GetVideoEncoderConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetVideoEncoderConfigurations(GetVideoEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetVideoEncoderConfigurations", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetVideoEncoderConfigurations; the name string must match the Begin call that
            /// produced the result.
            /// </summary>
            GetVideoEncoderConfigurationsResponse Media.EndGetVideoEncoderConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetVideoEncoderConfigurationsResponse)(base.EndInvoke("GetVideoEncoderConfigurations", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetAudioSourceConfigurations; a Media-suffixed request is sent under an
            /// operation name without the suffix.
            /// </summary>
            GetAudioSourceConfigurationsMediaResponse Media.GetAudioSourceConfigurations(GetAudioSourceConfigurationsMediaRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetAudioSourceConfigurations", _args, null, null);
                return ((GetAudioSourceConfigurationsMediaResponse)(base.EndInvoke("GetAudioSourceConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetAudioSourceConfigurations(GetAudioSourceConfigurationsMediaRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetAudioSourceConfigurations", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetAudioSourceConfigurations, returning a
            /// GetAudioSourceConfigurationsMediaResponse.
            /// </summary>
            GetAudioSourceConfigurationsMediaResponse Media.EndGetAudioSourceConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetAudioSourceConfigurationsMediaResponse)(base.EndInvoke("GetAudioSourceConfigurations", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetAudioEncoderConfigurations; the reply is cast to
            /// GetAudioEncoderConfigurationsResponse.
            /// </summary>
            GetAudioEncoderConfigurationsResponse Media.GetAudioEncoderConfigurations(GetAudioEncoderConfigurationsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetAudioEncoderConfigurations", _args, null, null);
                return ((GetAudioEncoderConfigurationsResponse)(base.EndInvoke("GetAudioEncoderConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetAudioEncoderConfigurations(GetAudioEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetAudioEncoderConfigurations", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetAudioEncoderConfigurations; failures from the exchange are thrown here.
            /// </summary>
            GetAudioEncoderConfigurationsResponse Media.EndGetAudioEncoderConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetAudioEncoderConfigurationsResponse)(base.EndInvoke("GetAudioEncoderConfigurations", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetVideoAnalyticsConfigurations; the single request argument is a
            /// GetVideoAnalyticsConfigurationsRequest.
            /// </summary>
            GetVideoAnalyticsConfigurationsResponse Media.GetVideoAnalyticsConfigurations(GetVideoAnalyticsConfigurationsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetVideoAnalyticsConfigurations", _args, null, null);
                return ((GetVideoAnalyticsConfigurationsResponse)(base.EndInvoke("GetVideoAnalyticsConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetVideoAnalyticsConfigurations(GetVideoAnalyticsConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetVideoAnalyticsConfigurations", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetVideoAnalyticsConfigurations and casts the returned object to its response
            /// type.
            /// </summary>
            GetVideoAnalyticsConfigurationsResponse Media.EndGetVideoAnalyticsConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetVideoAnalyticsConfigurationsResponse)(base.EndInvoke("GetVideoAnalyticsConfigurations", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetMetadataConfigurations, the plural list call, distinct from the singular
            /// operation further down.
            /// </summary>
            GetMetadataConfigurationsResponse Media.GetMetadataConfigurations(GetMetadataConfigurationsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetMetadataConfigurations", _args, null, null);
                return ((GetMetadataConfigurationsResponse)(base.EndInvoke("GetMetadataConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetMetadataConfigurations(GetMetadataConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetMetadataConfigurations", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetMetadataConfigurations; it uses an empty out-parameter array, as every End
            /// member here does.
            /// </summary>
            GetMetadataConfigurationsResponse Media.EndGetMetadataConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetMetadataConfigurationsResponse)(base.EndInvoke("GetMetadataConfigurations", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetAudioOutputConfigurations; both request and response carry the Media
            /// suffix, while the operation name does not.
            /// </summary>
            GetAudioOutputConfigurationsMediaResponse Media.GetAudioOutputConfigurations(GetAudioOutputConfigurationsMediaRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetAudioOutputConfigurations", _args, null, null);
                return ((GetAudioOutputConfigurationsMediaResponse)(base.EndInvoke("GetAudioOutputConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetAudioOutputConfigurations(GetAudioOutputConfigurationsMediaRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetAudioOutputConfigurations", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetAudioOutputConfigurations, casting to
            /// GetAudioOutputConfigurationsMediaResponse.
            /// </summary>
            GetAudioOutputConfigurationsMediaResponse Media.EndGetAudioOutputConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetAudioOutputConfigurationsMediaResponse)(base.EndInvoke("GetAudioOutputConfigurations", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetAudioDecoderConfigurations; its types are plain-named, unlike the audio
            /// output list call.
            /// </summary>
            GetAudioDecoderConfigurationsResponse Media.GetAudioDecoderConfigurations(GetAudioDecoderConfigurationsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetAudioDecoderConfigurations", _args, null, null);
                return ((GetAudioDecoderConfigurationsResponse)(base.EndInvoke("GetAudioDecoderConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetAudioDecoderConfigurations(GetAudioDecoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetAudioDecoderConfigurations", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetAudioDecoderConfigurations; it throws if the IAsyncResult came from another
            /// operation's Begin call.
            /// </summary>
            GetAudioDecoderConfigurationsResponse Media.EndGetAudioDecoderConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetAudioDecoderConfigurationsResponse)(base.EndInvoke("GetAudioDecoderConfigurations", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetVideoSourceConfiguration, singular; a
            /// GetVideoSourceConfigurationMediaRequest goes out under the name without the Media
            /// suffix.
            /// </summary>
            GetVideoSourceConfigurationMediaResponse Media.GetVideoSourceConfiguration(GetVideoSourceConfigurationMediaRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetVideoSourceConfiguration", _args, null, null);
                return ((GetVideoSourceConfigurationMediaResponse)(base.EndInvoke("GetVideoSourceConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetVideoSourceConfiguration(GetVideoSourceConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetVideoSourceConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetVideoSourceConfiguration, returning
            /// GetVideoSourceConfigurationMediaResponse.
            /// </summary>
            GetVideoSourceConfigurationMediaResponse Media.EndGetVideoSourceConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetVideoSourceConfigurationMediaResponse)(base.EndInvoke("GetVideoSourceConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetVideoEncoderConfiguration, singular; its operation name differs from the
            /// plural one only by the trailing s, so the two strings are easy to swap by mistake.
            /// </summary>
            GetVideoEncoderConfigurationResponse Media.GetVideoEncoderConfiguration(GetVideoEncoderConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetVideoEncoderConfiguration", _args, null, null);
                return ((GetVideoEncoderConfigurationResponse)(base.EndInvoke("GetVideoEncoderConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetVideoEncoderConfiguration(GetVideoEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetVideoEncoderConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetVideoEncoderConfiguration and casts to the singular response type.
            /// </summary>
            GetVideoEncoderConfigurationResponse Media.EndGetVideoEncoderConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetVideoEncoderConfigurationResponse)(base.EndInvoke("GetVideoEncoderConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetAudioSourceConfiguration, singular; its request and response keep the
            /// Media suffix.
            /// </summary>
            GetAudioSourceConfigurationMediaResponse Media.GetAudioSourceConfiguration(GetAudioSourceConfigurationMediaRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetAudioSourceConfiguration", _args, null, null);
                return ((GetAudioSourceConfigurationMediaResponse)(base.EndInvoke("GetAudioSourceConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetAudioSourceConfiguration(GetAudioSourceConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetAudioSourceConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetAudioSourceConfiguration, returning
            /// GetAudioSourceConfigurationMediaResponse.
            /// </summary>
            GetAudioSourceConfigurationMediaResponse Media.EndGetAudioSourceConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetAudioSourceConfigurationMediaResponse)(base.EndInvoke("GetAudioSourceConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetAudioEncoderConfiguration, singular; the reply is cast to
            /// GetAudioEncoderConfigurationResponse.
            /// </summary>
            GetAudioEncoderConfigurationResponse Media.GetAudioEncoderConfiguration(GetAudioEncoderConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetAudioEncoderConfiguration", _args, null, null);
                return ((GetAudioEncoderConfigurationResponse)(base.EndInvoke("GetAudioEncoderConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetAudioEncoderConfiguration(GetAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetAudioEncoderConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetAudioEncoderConfiguration; a fault from the exchange surfaces here.
            /// </summary>
            GetAudioEncoderConfigurationResponse Media.EndGetAudioEncoderConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetAudioEncoderConfigurationResponse)(base.EndInvoke("GetAudioEncoderConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetVideoAnalyticsConfiguration, singular; the single request argument is
            /// wrapped in a new array.
            /// </summary>
            GetVideoAnalyticsConfigurationResponse Media.GetVideoAnalyticsConfiguration(GetVideoAnalyticsConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetVideoAnalyticsConfiguration", _args, null, null);
                return ((GetVideoAnalyticsConfigurationResponse)(base.EndInvoke("GetVideoAnalyticsConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetVideoAnalyticsConfiguration(GetVideoAnalyticsConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetVideoAnalyticsConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetVideoAnalyticsConfiguration, casting to
            /// GetVideoAnalyticsConfigurationResponse.
            /// </summary>
            GetVideoAnalyticsConfigurationResponse Media.EndGetVideoAnalyticsConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetVideoAnalyticsConfigurationResponse)(base.EndInvoke("GetVideoAnalyticsConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetMetadataConfiguration, singular; the name string has no trailing s.
            /// </summary>
            GetMetadataConfigurationResponse Media.GetMetadataConfiguration(GetMetadataConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetMetadataConfiguration", _args, null, null);
                return ((GetMetadataConfigurationResponse)(base.EndInvoke("GetMetadataConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetMetadataConfiguration(GetMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetMetadataConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetMetadataConfiguration; it blocks until the exchange is done if called early.
            /// </summary>
            GetMetadataConfigurationResponse Media.EndGetMetadataConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetMetadataConfigurationResponse)(base.EndInvoke("GetMetadataConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetAudioOutputConfiguration, singular; it uses Media-suffixed request and
            /// response types.
            /// </summary>
            GetAudioOutputConfigurationMediaResponse Media.GetAudioOutputConfiguration(GetAudioOutputConfigurationMediaRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetAudioOutputConfiguration", _args, null, null);
                return ((GetAudioOutputConfigurationMediaResponse)(base.EndInvoke("GetAudioOutputConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetAudioOutputConfiguration(GetAudioOutputConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetAudioOutputConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetAudioOutputConfiguration, returning
            /// GetAudioOutputConfigurationMediaResponse.
            /// </summary>
            GetAudioOutputConfigurationMediaResponse Media.EndGetAudioOutputConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetAudioOutputConfigurationMediaResponse)(base.EndInvoke("GetAudioOutputConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetAudioDecoderConfiguration, singular; its types are plain-named.
            /// </summary>
            GetAudioDecoderConfigurationResponse Media.GetAudioDecoderConfiguration(GetAudioDecoderConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetAudioDecoderConfiguration", _args, null, null);
                return ((GetAudioDecoderConfigurationResponse)(base.EndInvoke("GetAudioDecoderConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetAudioDecoderConfiguration(GetAudioDecoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetAudioDecoderConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetAudioDecoderConfiguration; the cast fails on any other reply type.
            /// </summary>
            GetAudioDecoderConfigurationResponse Media.EndGetAudioDecoderConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetAudioDecoderConfigurationResponse)(base.EndInvoke("GetAudioDecoderConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetCompatibleVideoEncoderConfigurations; the request and reply use the full
            /// GetCompatible names.
            /// </summary>
            GetCompatibleVideoEncoderConfigurationsResponse Media.GetCompatibleVideoEncoderConfigurations(GetCompatibleVideoEncoderConfigurationsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetCompatibleVideoEncoderConfigurations", _args, null, null);
                return ((GetCompatibleVideoEncoderConfigurationsResponse)(base.EndInvoke("GetCompatibleVideoEncoderConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetCompatibleVideoEncoderConfigurations(GetCompatibleVideoEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetCompatibleVideoEncoderConfigurations", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetCompatibleVideoEncoderConfigurations; its name string must match
            /// BeginGetCompatibleVideoEncoderConfigurations.
            /// </summary>
            GetCompatibleVideoEncoderConfigurationsResponse Media.EndGetCompatibleVideoEncoderConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetCompatibleVideoEncoderConfigurationsResponse)(base.EndInvoke("GetCompatibleVideoEncoderConfigurations", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetCompatibleVideoSourceConfigurations; its request type has no Media
            /// suffix, unlike GetVideoSourceConfigurations.
            /// </summary>
            GetCompatibleVideoSourceConfigurationsResponse Media.GetCompatibleVideoSourceConfigurations(GetCompatibleVideoSourceConfigurationsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetCompatibleVideoSourceConfigurations", _args, null, null);
                return ((GetCompatibleVideoSourceConfigurationsResponse)(base.EndInvoke("GetCompatibleVideoSourceConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetCompatibleVideoSourceConfigurations(GetCompatibleVideoSourceConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetCompatibleVideoSourceConfigurations", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetCompatibleVideoSourceConfigurations and casts to its response type.
            /// </summary>
            GetCompatibleVideoSourceConfigurationsResponse Media.EndGetCompatibleVideoSourceConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetCompatibleVideoSourceConfigurationsResponse)(base.EndInvoke("GetCompatibleVideoSourceConfigurations", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetCompatibleAudioEncoderConfigurations; the reply is cast to
            /// GetCompatibleAudioEncoderConfigurationsResponse.
            /// </summary>
            GetCompatibleAudioEncoderConfigurationsResponse Media.GetCompatibleAudioEncoderConfigurations(GetCompatibleAudioEncoderConfigurationsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetCompatibleAudioEncoderConfigurations", _args, null, null);
                return ((GetCompatibleAudioEncoderConfigurationsResponse)(base.EndInvoke("GetCompatibleAudioEncoderConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetCompatibleAudioEncoderConfigurations(GetCompatibleAudioEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetCompatibleAudioEncoderConfigurations", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetCompatibleAudioEncoderConfigurations; errors from the exchange are rethrown
            /// here.
            /// </summary>
            GetCompatibleAudioEncoderConfigurationsResponse Media.EndGetCompatibleAudioEncoderConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetCompatibleAudioEncoderConfigurationsResponse)(base.EndInvoke("GetCompatibleAudioEncoderConfigurations", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetCompatibleAudioSourceConfigurations; it takes a plain-named request.
            /// </summary>
            GetCompatibleAudioSourceConfigurationsResponse Media.GetCompatibleAudioSourceConfigurations(GetCompatibleAudioSourceConfigurationsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetCompatibleAudioSourceConfigurations", _args, null, null);
                return ((GetCompatibleAudioSourceConfigurationsResponse)(base.EndInvoke("GetCompatibleAudioSourceConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetCompatibleAudioSourceConfigurations(GetCompatibleAudioSourceConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetCompatibleAudioSourceConfigurations", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetCompatibleAudioSourceConfigurations, returning the typed response.
            /// </summary>
            GetCompatibleAudioSourceConfigurationsResponse Media.EndGetCompatibleAudioSourceConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetCompatibleAudioSourceConfigurationsResponse)(base.EndInvoke("GetCompatibleAudioSourceConfigurations", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetCompatibleVideoAnalyticsConfigurations; the request goes out as the
            /// single element of the argument array.
            /// </summary>
            GetCompatibleVideoAnalyticsConfigurationsResponse Media.GetCompatibleVideoAnalyticsConfigurations(GetCompatibleVideoAnalyticsConfigurationsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetCompatibleVideoAnalyticsConfigurations", _args, null, null);
                return ((GetCompatibleVideoAnalyticsConfigurationsResponse)(base.EndInvoke("GetCompatibleVideoAnalyticsConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetCompatibleVideoAnalyticsConfigurations(GetCompatibleVideoAnalyticsConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetCompatibleVideoAnalyticsConfigurations", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetCompatibleVideoAnalyticsConfigurations; the result must come from the
            /// matching Begin call.
            /// </summary>
            GetCompatibleVideoAnalyticsConfigurationsResponse Media.EndGetCompatibleVideoAnalyticsConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetCompatibleVideoAnalyticsConfigurationsResponse)(base.EndInvoke("GetCompatibleVideoAnalyticsConfigurations", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetCompatibleMetadataConfigurations; it sends the full GetCompatible
            /// operation name, not GetMetadataConfigurations.
            /// </summary>
            GetCompatibleMetadataConfigurationsResponse Media.GetCompatibleMetadataConfigurations(GetCompatibleMetadataConfigurationsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetCompatibleMetadataConfigurations", _args, null, null);
                return ((GetCompatibleMetadataConfigurationsResponse)(base.EndInvoke("GetCompatibleMetadataConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetCompatibleMetadataConfigurations(GetCompatibleMetadataConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetCompatibleMetadataConfigurations", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetCompatibleMetadataConfigurations and casts the reply.
            /// </summary>
            GetCompatibleMetadataConfigurationsResponse Media.EndGetCompatibleMetadataConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetCompatibleMetadataConfigurationsResponse)(base.EndInvoke("GetCompatibleMetadataConfigurations", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetCompatibleAudioOutputConfigurations; its types are plain-named, unlike
            /// the Media-suffixed audio output getters.
            /// </summary>
            GetCompatibleAudioOutputConfigurationsResponse Media.GetCompatibleAudioOutputConfigurations(GetCompatibleAudioOutputConfigurationsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetCompatibleAudioOutputConfigurations", _args, null, null);
                return ((GetCompatibleAudioOutputConfigurationsResponse)(base.EndInvoke("GetCompatibleAudioOutputConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetCompatibleAudioOutputConfigurations(GetCompatibleAudioOutputConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetCompatibleAudioOutputConfigurations", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetCompatibleAudioOutputConfigurations, returning
            /// GetCompatibleAudioOutputConfigurationsResponse.
            /// </summary>
            GetCompatibleAudioOutputConfigurationsResponse Media.EndGetCompatibleAudioOutputConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetCompatibleAudioOutputConfigurationsResponse)(base.EndInvoke("GetCompatibleAudioOutputConfigurations", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetCompatibleAudioDecoderConfigurations; the reply is cast to the matching
            /// response type.
            /// </summary>
            GetCompatibleAudioDecoderConfigurationsResponse Media.GetCompatibleAudioDecoderConfigurations(GetCompatibleAudioDecoderConfigurationsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetCompatibleAudioDecoderConfigurations", _args, null, null);
                return ((GetCompatibleAudioDecoderConfigurationsResponse)(base.EndInvoke("GetCompatibleAudioDecoderConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetCompatibleAudioDecoderConfigurations(GetCompatibleAudioDecoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetCompatibleAudioDecoderConfigurations", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetCompatibleAudioDecoderConfigurations; a fault recorded during the exchange
            /// is thrown here.
            /// </summary>
            GetCompatibleAudioDecoderConfigurationsResponse Media.EndGetCompatibleAudioDecoderConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetCompatibleAudioDecoderConfigurationsResponse)(base.EndInvoke("GetCompatibleAudioDecoderConfigurations", _args, result)));
            }
            
            /// <summary>
            /// Blocking SetVideoSourceConfiguration; it sends
            /// SetVideoSourceConfigurationMediaRequest and expects
            /// SetVideoSourceConfigurationMediaResponse back.
            /// </summary>
            SetVideoSourceConfigurationMediaResponse Media.SetVideoSourceConfiguration(SetVideoSourceConfigurationMediaRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetVideoSourceConfiguration", _args, null, null);
                return ((SetVideoSourceConfigurationMediaResponse)(base.EndInvoke("SetVideoSourceConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginSetVideoSourceConfiguration(SetVideoSourceConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetVideoSourceConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends SetVideoSourceConfiguration, casting to the Media-suffixed response.
            /// </summary>
            SetVideoSourceConfigurationMediaResponse Media.EndSetVideoSourceConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetVideoSourceConfigurationMediaResponse)(base.EndInvoke("SetVideoSourceConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking SetVideoEncoderConfiguration; its request and response are plain-named.
            /// </summary>
            SetVideoEncoderConfigurationResponse Media.SetVideoEncoderConfiguration(SetVideoEncoderConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetVideoEncoderConfiguration", _args, null, null);
                return ((SetVideoEncoderConfigurationResponse)(base.EndInvoke("SetVideoEncoderConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginSetVideoEncoderConfiguration(SetVideoEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetVideoEncoderConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends SetVideoEncoderConfiguration; the string must match the Begin call's operation
            /// name.
            /// </summary>
            SetVideoEncoderConfigurationResponse Media.EndSetVideoEncoderConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetVideoEncoderConfigurationResponse)(base.EndInvoke("SetVideoEncoderConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking SetAudioSourceConfiguration; both types carry the Media suffix and the name
            /// string does not.
            /// </summary>
            SetAudioSourceConfigurationMediaResponse Media.SetAudioSourceConfiguration(SetAudioSourceConfigurationMediaRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetAudioSourceConfiguration", _args, null, null);
                return ((SetAudioSourceConfigurationMediaResponse)(base.EndInvoke("SetAudioSourceConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginSetAudioSourceConfiguration(SetAudioSourceConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetAudioSourceConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends SetAudioSourceConfiguration, returning
            /// SetAudioSourceConfigurationMediaResponse.
            /// </summary>
            SetAudioSourceConfigurationMediaResponse Media.EndSetAudioSourceConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetAudioSourceConfigurationMediaResponse)(base.EndInvoke("SetAudioSourceConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking SetAudioEncoderConfiguration; the reply is cast to
            /// SetAudioEncoderConfigurationResponse.
            /// </summary>
            SetAudioEncoderConfigurationResponse Media.SetAudioEncoderConfiguration(SetAudioEncoderConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetAudioEncoderConfiguration", _args, null, null);
                return ((SetAudioEncoderConfigurationResponse)(base.EndInvoke("SetAudioEncoderConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginSetAudioEncoderConfiguration(SetAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetAudioEncoderConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends SetAudioEncoderConfiguration; it blocks if the exchange has not finished.
            /// </summary>
            SetAudioEncoderConfigurationResponse Media.EndSetAudioEncoderConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetAudioEncoderConfigurationResponse)(base.EndInvoke("SetAudioEncoderConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking SetVideoAnalyticsConfiguration; it takes a plain-named request.
            /// </summary>
            SetVideoAnalyticsConfigurationResponse Media.SetVideoAnalyticsConfiguration(SetVideoAnalyticsConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetVideoAnalyticsConfiguration", _args, null, null);
                return ((SetVideoAnalyticsConfigurationResponse)(base.EndInvoke("SetVideoAnalyticsConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginSetVideoAnalyticsConfiguration(SetVideoAnalyticsConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetVideoAnalyticsConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends SetVideoAnalyticsConfiguration and casts the reply.
            /// </summary>
            SetVideoAnalyticsConfigurationResponse Media.EndSetVideoAnalyticsConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetVideoAnalyticsConfigurationResponse)(base.EndInvoke("SetVideoAnalyticsConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking SetMetadataConfiguration; the request goes out as the single argument.
            /// </summary>
            SetMetadataConfigurationResponse Media.SetMetadataConfiguration(SetMetadataConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetMetadataConfiguration", _args, null, null);
                return ((SetMetadataConfigurationResponse)(base.EndInvoke("SetMetadataConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginSetMetadataConfiguration(SetMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetMetadataConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends SetMetadataConfiguration, returning SetMetadataConfigurationResponse.
            /// </summary>
            SetMetadataConfigurationResponse Media.EndSetMetadataConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetMetadataConfigurationResponse)(base.EndInvoke("SetMetadataConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking SetAudioOutputConfiguration; here the types are plain-named, unlike the
            /// audio output getters.
            /// </summary>
            SetAudioOutputConfigurationResponse Media.SetAudioOutputConfiguration(SetAudioOutputConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetAudioOutputConfiguration", _args, null, null);
                return ((SetAudioOutputConfigurationResponse)(base.EndInvoke("SetAudioOutputConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginSetAudioOutputConfiguration(SetAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetAudioOutputConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends SetAudioOutputConfiguration; a fault from the exchange surfaces here.
            /// </summary>
            SetAudioOutputConfigurationResponse Media.EndSetAudioOutputConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetAudioOutputConfigurationResponse)(base.EndInvoke("SetAudioOutputConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking SetAudioDecoderConfiguration. The request is
            /// SetAudioDecoderConfigurationMediaRequest but the reply is cast to the plain
            /// SetAudioDecoderConfigurationResponse, so the two type names do not follow one
            /// pattern.
            /// </summary>
            SetAudioDecoderConfigurationResponse Media.SetAudioDecoderConfiguration(SetAudioDecoderConfigurationMediaRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetAudioDecoderConfiguration", _args, null, null);
                return ((SetAudioDecoderConfigurationResponse)(base.EndInvoke("SetAudioDecoderConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginSetAudioDecoderConfiguration(SetAudioDecoderConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetAudioDecoderConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends SetAudioDecoderConfiguration with the plain-named response type, matching the
            /// blocking form above.
            /// </summary>
            SetAudioDecoderConfigurationResponse Media.EndSetAudioDecoderConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetAudioDecoderConfigurationResponse)(base.EndInvoke("SetAudioDecoderConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetVideoSourceConfigurationOptions; its request and response keep the Media
            /// suffix.
            /// </summary>
            GetVideoSourceConfigurationOptionsMediaResponse Media.GetVideoSourceConfigurationOptions(GetVideoSourceConfigurationOptionsMediaRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetVideoSourceConfigurationOptions", _args, null, null);
                return ((GetVideoSourceConfigurationOptionsMediaResponse)(base.EndInvoke("GetVideoSourceConfigurationOptions", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetVideoSourceConfigurationOptions(GetVideoSourceConfigurationOptionsMediaRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetVideoSourceConfigurationOptions", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetVideoSourceConfigurationOptions, returning
            /// GetVideoSourceConfigurationOptionsMediaResponse.
            /// </summary>
            GetVideoSourceConfigurationOptionsMediaResponse Media.EndGetVideoSourceConfigurationOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetVideoSourceConfigurationOptionsMediaResponse)(base.EndInvoke("GetVideoSourceConfigurationOptions", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetVideoEncoderConfigurationOptions; its types are plain-named.
            /// </summary>
            GetVideoEncoderConfigurationOptionsResponse Media.GetVideoEncoderConfigurationOptions(GetVideoEncoderConfigurationOptionsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetVideoEncoderConfigurationOptions", _args, null, null);
                return ((GetVideoEncoderConfigurationOptionsResponse)(base.EndInvoke("GetVideoEncoderConfigurationOptions", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetVideoEncoderConfigurationOptions(GetVideoEncoderConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetVideoEncoderConfigurationOptions", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetVideoEncoderConfigurationOptions; the cast fails if the reply has another
            /// type.
            /// </summary>
            GetVideoEncoderConfigurationOptionsResponse Media.EndGetVideoEncoderConfigurationOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetVideoEncoderConfigurationOptionsResponse)(base.EndInvoke("GetVideoEncoderConfigurationOptions", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetAudioSourceConfigurationOptions; it sends a Media-suffixed request under
            /// the plain operation name.
            /// </summary>
            GetAudioSourceConfigurationOptionsMediaResponse Media.GetAudioSourceConfigurationOptions(GetAudioSourceConfigurationOptionsMediaRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetAudioSourceConfigurationOptions", _args, null, null);
                return ((GetAudioSourceConfigurationOptionsMediaResponse)(base.EndInvoke("GetAudioSourceConfigurationOptions", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetAudioSourceConfigurationOptions(GetAudioSourceConfigurationOptionsMediaRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetAudioSourceConfigurationOptions", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetAudioSourceConfigurationOptions, returning the Media-suffixed response.
            /// </summary>
            GetAudioSourceConfigurationOptionsMediaResponse Media.EndGetAudioSourceConfigurationOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetAudioSourceConfigurationOptionsMediaResponse)(base.EndInvoke("GetAudioSourceConfigurationOptions", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetAudioEncoderConfigurationOptions; the reply is cast to
            /// GetAudioEncoderConfigurationOptionsResponse.
            /// </summary>
            GetAudioEncoderConfigurationOptionsResponse Media.GetAudioEncoderConfigurationOptions(GetAudioEncoderConfigurationOptionsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetAudioEncoderConfigurationOptions", _args, null, null);
                return ((GetAudioEncoderConfigurationOptionsResponse)(base.EndInvoke("GetAudioEncoderConfigurationOptions", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetAudioEncoderConfigurationOptions(GetAudioEncoderConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetAudioEncoderConfigurationOptions", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetAudioEncoderConfigurationOptions; its name string must match the Begin
            /// call's.
            /// </summary>
            GetAudioEncoderConfigurationOptionsResponse Media.EndGetAudioEncoderConfigurationOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetAudioEncoderConfigurationOptionsResponse)(base.EndInvoke("GetAudioEncoderConfigurationOptions", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetMetadataConfigurationOptions; it takes a plain-named request.
            /// </summary>
            GetMetadataConfigurationOptionsResponse Media.GetMetadataConfigurationOptions(GetMetadataConfigurationOptionsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetMetadataConfigurationOptions", _args, null, null);
                return ((GetMetadataConfigurationOptionsResponse)(base.EndInvoke("GetMetadataConfigurationOptions", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetMetadataConfigurationOptions(GetMetadataConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetMetadataConfigurationOptions", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetMetadataConfigurationOptions and returns its typed response.
            /// </summary>
            GetMetadataConfigurationOptionsResponse Media.EndGetMetadataConfigurationOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetMetadataConfigurationOptionsResponse)(base.EndInvoke("GetMetadataConfigurationOptions", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetAudioOutputConfigurationOptions; its request and response keep the Media
            /// suffix.
            /// </summary>
            GetAudioOutputConfigurationOptionsMediaResponse Media.GetAudioOutputConfigurationOptions(GetAudioOutputConfigurationOptionsMediaRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetAudioOutputConfigurationOptions", _args, null, null);
                return ((GetAudioOutputConfigurationOptionsMediaResponse)(base.EndInvoke("GetAudioOutputConfigurationOptions", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetAudioOutputConfigurationOptions(GetAudioOutputConfigurationOptionsMediaRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetAudioOutputConfigurationOptions", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetAudioOutputConfigurationOptions, returning
            /// GetAudioOutputConfigurationOptionsMediaResponse.
            /// </summary>
            GetAudioOutputConfigurationOptionsMediaResponse Media.EndGetAudioOutputConfigurationOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetAudioOutputConfigurationOptionsMediaResponse)(base.EndInvoke("GetAudioOutputConfigurationOptions", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetAudioDecoderConfigurationOptions; its types are plain-named.
            /// </summary>
            GetAudioDecoderConfigurationOptionsResponse Media.GetAudioDecoderConfigurationOptions(GetAudioDecoderConfigurationOptionsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetAudioDecoderConfigurationOptions", _args, null, null);
                return ((GetAudioDecoderConfigurationOptionsResponse)(base.EndInvoke("GetAudioDecoderConfigurationOptions", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetAudioDecoderConfigurationOptions(GetAudioDecoderConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetAudioDecoderConfigurationOptions", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetAudioDecoderConfigurationOptions; a fault from the exchange is thrown here.
            /// </summary>
            GetAudioDecoderConfigurationOptionsResponse Media.EndGetAudioDecoderConfigurationOptions(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetAudioDecoderConfigurationOptionsResponse)(base.EndInvoke("GetAudioDecoderConfigurationOptions", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetGuaranteedNumberOfVideoEncoderInstances; the request goes out as the
            /// single argument and the reply is cast to the matching response.
            /// </summary>
            GetGuaranteedNumberOfVideoEncoderInstancesResponse Media.GetGuaranteedNumberOfVideoEncoderInstances(GetGuaranteedNumberOfVideoEncoderInstancesRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetGuaranteedNumberOfVideoEncoderInstances", _args, null, null);
                return ((GetGuaranteedNumberOfVideoEncoderInstancesResponse)(base.EndInvoke("GetGuaranteedNumberOfVideoEncoderInstances", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetGuaranteedNumberOfVideoEncoderInstances(GetGuaranteedNumberOfVideoEncoderInstancesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetGuaranteedNumberOfVideoEncoderInstances", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetGuaranteedNumberOfVideoEncoderInstances; the IAsyncResult must come from the
            /// matching Begin call.
            /// </summary>
            GetGuaranteedNumberOfVideoEncoderInstancesResponse Media.EndGetGuaranteedNumberOfVideoEncoderInstances(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetGuaranteedNumberOfVideoEncoderInstancesResponse)(base.EndInvoke("GetGuaranteedNumberOfVideoEncoderInstances", _args, result)));
            }
            
            /// <summary>
            /// Blocking StartMulticastStreaming; it waits in EndInvoke for the
            /// StartMulticastStreamingResponse.
            /// </summary>
            StartMulticastStreamingResponse Media.StartMulticastStreaming(StartMulticastStreamingRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("StartMulticastStreaming", _args, null, null);
                return ((StartMulticastStreamingResponse)(base.EndInvoke("StartMulticastStreaming", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginStartMulticastStreaming(StartMulticastStreamingRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("StartMulticastStreaming", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends StartMulticastStreaming and casts the returned object.
            /// </summary>
            StartMulticastStreamingResponse Media.EndStartMulticastStreaming(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((StartMulticastStreamingResponse)(base.EndInvoke("StartMulticastStreaming", _args, result)));
            }
            
            /// <summary>
            /// Blocking StopMulticastStreaming; it sends a StopMulticastStreamingRequest.
            /// </summary>
            StopMulticastStreamingResponse Media.StopMulticastStreaming(StopMulticastStreamingRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("StopMulticastStreaming", _args, null, null);
                return ((StopMulticastStreamingResponse)(base.EndInvoke("StopMulticastStreaming", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginStopMulticastStreaming(StopMulticastStreamingRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("StopMulticastStreaming", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends StopMulticastStreaming, returning StopMulticastStreamingResponse.
            /// </summary>
            StopMulticastStreamingResponse Media.EndStopMulticastStreaming(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((StopMulticastStreamingResponse)(base.EndInvoke("StopMulticastStreaming", _args, result)));
            }
            
            /// <summary>
            /// Blocking SetSynchronizationPoint; the reply is cast to
            /// SetSynchronizationPointResponse.
            /// </summary>
            SetSynchronizationPointResponse Media.SetSynchronizationPoint(SetSynchronizationPointRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetSynchronizationPoint", _args, null, null);
                return ((SetSynchronizationPointResponse)(base.EndInvoke("SetSynchronizationPoint", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginSetSynchronizationPoint(SetSynchronizationPointRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetSynchronizationPoint", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends SetSynchronizationPoint; it blocks until the exchange finishes if called early.
            /// </summary>
            SetSynchronizationPointResponse Media.EndSetSynchronizationPoint(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetSynchronizationPointResponse)(base.EndInvoke("SetSynchronizationPoint", _args, result)));
            }
            
            /// <summary>
            /// Blocking GetSnapshotUri; it sends a GetSnapshotUriRequest and returns a
            /// GetSnapshotUriResponse.
            /// </summary>
            GetSnapshotUriResponse Media.GetSnapshotUri(GetSnapshotUriRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetSnapshotUri", _args, null, null);
                return ((GetSnapshotUriResponse)(base.EndInvoke("GetSnapshotUri", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginGetSnapshotUri(GetSnapshotUriRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetSnapshotUri", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends GetSnapshotUri; errors from the exchange surface here.
            /// </summary>
            GetSnapshotUriResponse Media.EndGetSnapshotUri(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetSnapshotUriResponse)(base.EndInvoke("GetSnapshotUri", _args, result)));
            }
            
            /// <summary>
            /// The member that MediaClient.AddVideoSourceConfiguration reaches through
            /// base.Channel; it blocks inside EndInvoke until the reply arrives.
            /// </summary>
            AddVideoSourceConfigurationResponse Media.AddVideoSourceConfiguration(AddVideoSourceConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("AddVideoSourceConfiguration", _args, null, null);
                return ((AddVideoSourceConfigurationResponse)(base.EndInvoke("AddVideoSourceConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginAddVideoSourceConfiguration(AddVideoSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("AddVideoSourceConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends AddVideoSourceConfiguration and casts to AddVideoSourceConfigurationResponse.
            /// </summary>
            AddVideoSourceConfigurationResponse Media.EndAddVideoSourceConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((AddVideoSourceConfigurationResponse)(base.EndInvoke("AddVideoSourceConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking RemoveVideoSourceConfiguration; it sends a plain-named request.
            /// </summary>
            RemoveVideoSourceConfigurationResponse Media.RemoveVideoSourceConfiguration(RemoveVideoSourceConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("RemoveVideoSourceConfiguration", _args, null, null);
                return ((RemoveVideoSourceConfigurationResponse)(base.EndInvoke("RemoveVideoSourceConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginRemoveVideoSourceConfiguration(RemoveVideoSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("RemoveVideoSourceConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends RemoveVideoSourceConfiguration; the name string must match the Begin call's.
            /// </summary>
            RemoveVideoSourceConfigurationResponse Media.EndRemoveVideoSourceConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((RemoveVideoSourceConfigurationResponse)(base.EndInvoke("RemoveVideoSourceConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking AddAudioEncoderConfiguration; the reply is cast to
            /// AddAudioEncoderConfigurationResponse.
            /// </summary>
            AddAudioEncoderConfigurationResponse Media.AddAudioEncoderConfiguration(AddAudioEncoderConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("AddAudioEncoderConfiguration", _args, null, null);
                return ((AddAudioEncoderConfigurationResponse)(base.EndInvoke("AddAudioEncoderConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginAddAudioEncoderConfiguration(AddAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("AddAudioEncoderConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends AddAudioEncoderConfiguration, rethrowing any failure from the exchange.
            /// </summary>
            AddAudioEncoderConfigurationResponse Media.EndAddAudioEncoderConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((AddAudioEncoderConfigurationResponse)(base.EndInvoke("AddAudioEncoderConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking RemoveAudioEncoderConfiguration; the request is wrapped in a one-element
            /// array.
            /// </summary>
            RemoveAudioEncoderConfigurationResponse Media.RemoveAudioEncoderConfiguration(RemoveAudioEncoderConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("RemoveAudioEncoderConfiguration", _args, null, null);
                return ((RemoveAudioEncoderConfigurationResponse)(base.EndInvoke("RemoveAudioEncoderConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginRemoveAudioEncoderConfiguration(RemoveAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("RemoveAudioEncoderConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends RemoveAudioEncoderConfiguration and returns the typed response.
            /// </summary>
            RemoveAudioEncoderConfigurationResponse Media.EndRemoveAudioEncoderConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((RemoveAudioEncoderConfigurationResponse)(base.EndInvoke("RemoveAudioEncoderConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking AddAudioSourceConfiguration; its request is plain-named, unlike the audio
            /// source getters and setter.
            /// </summary>
            AddAudioSourceConfigurationResponse Media.AddAudioSourceConfiguration(AddAudioSourceConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("AddAudioSourceConfiguration", _args, null, null);
                return ((AddAudioSourceConfigurationResponse)(base.EndInvoke("AddAudioSourceConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginAddAudioSourceConfiguration(AddAudioSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("AddAudioSourceConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends AddAudioSourceConfiguration; the cast fails on any other reply type.
            /// </summary>
            AddAudioSourceConfigurationResponse Media.EndAddAudioSourceConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((AddAudioSourceConfigurationResponse)(base.EndInvoke("AddAudioSourceConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking RemoveAudioSourceConfiguration; it returns
            /// RemoveAudioSourceConfigurationResponse.
            /// </summary>
            RemoveAudioSourceConfigurationResponse Media.RemoveAudioSourceConfiguration(RemoveAudioSourceConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("RemoveAudioSourceConfiguration", _args, null, null);
                return ((RemoveAudioSourceConfigurationResponse)(base.EndInvoke("RemoveAudioSourceConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginRemoveAudioSourceConfiguration(RemoveAudioSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("RemoveAudioSourceConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends RemoveAudioSourceConfiguration; the IAsyncResult must come from its Begin
            /// member.
            /// </summary>
            RemoveAudioSourceConfigurationResponse Media.EndRemoveAudioSourceConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((RemoveAudioSourceConfigurationResponse)(base.EndInvoke("RemoveAudioSourceConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking AddPTZConfiguration; it sends the operation name "AddPTZConfiguration" with
            /// an AddPTZConfigurationRequest.
            /// </summary>
            AddPTZConfigurationResponse Media.AddPTZConfiguration(AddPTZConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("AddPTZConfiguration", _args, null, null);
                return ((AddPTZConfigurationResponse)(base.EndInvoke("AddPTZConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginAddPTZConfiguration(AddPTZConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("AddPTZConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends AddPTZConfiguration and casts the returned object.
            /// </summary>
            AddPTZConfigurationResponse Media.EndAddPTZConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((AddPTZConfigurationResponse)(base.EndInvoke("AddPTZConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking RemovePTZConfiguration; the reply is cast to
            /// RemovePTZConfigurationResponse.
            /// </summary>
            RemovePTZConfigurationResponse Media.RemovePTZConfiguration(RemovePTZConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("RemovePTZConfiguration", _args, null, null);
                return ((RemovePTZConfigurationResponse)(base.EndInvoke("RemovePTZConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Media.BeginRemovePTZConfiguration(RemovePTZConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("RemovePTZConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends RemovePTZConfiguration; a fault from the exchange surfaces here.
            /// </summary>
            RemovePTZConfigurationResponse Media.EndRemovePTZConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((RemovePTZConfigurationResponse)(base.EndInvoke("RemovePTZConfiguration", _args, result)));
            }
            
            /// <summary>
            /// Blocking AddVideoAnalyticsConfiguration; it waits in EndInvoke for the
            /// AddVideoAnalyticsConfigurationResponse.
            /// </summary>
            AddVideoAnalyticsConfigurationResponse Media.AddVideoAnalyticsConfiguration(AddVideoAnalyticsConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("AddVideoAnalyticsConfiguration", _args, null, null);
                return ((AddVideoAnalyticsConfigurationResponse)(base.EndInvoke("AddVideoAnalyticsConfiguration", new object[0], _result)));
            }
            
            /// <summary>
            /// Starts AddVideoAnalyticsConfiguration without blocking; the callback and asyncState
            /// pass straight through to ChannelBase.
            /// </summary>
            System.IAsyncResult Media.BeginAddVideoAnalyticsConfiguration(AddVideoAnalyticsConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("AddVideoAnalyticsConfiguration", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends AddVideoAnalyticsConfiguration; it must get the IAsyncResult from the Begin
            /// member just above.
            /// </summary>
            AddVideoAnalyticsConfigurationResponse Media.EndAddVideoAnalyticsConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((AddVideoAnalyticsConfigurationResponse)(base.EndInvoke("AddVideoAnalyticsConfiguration", _args, result)));
            }
        }
    }
}
