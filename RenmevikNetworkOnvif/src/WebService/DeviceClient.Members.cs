/*
 * Gives callers a client for the remote Device service contract, built on WCF's ClientBase and
 * reaching the service through the nested DeviceClientChannel. Each operation can be called three
 * ways on DeviceClient: a blocking method, a Begin/End pair that forwards straight to
 * base.Channel, and an event-based XxxAsync method. XxxAsync hands cached begin, end and
 * completion delegates to ClientBase.InvokeAsync and reports the outcome through an XxxCompleted
 * event. CreateChannel supplies DeviceClientChannel, whose explicit Device members turn every call
 * into ChannelBase.BeginInvoke and EndInvoke keyed by the operation's name string. State shared
 * across calls is limited to the lazily filled delegate fields and the channel that ClientBase
 * holds, and every Begin call must be closed by the End of the same operation using the
 * IAsyncResult it returned.
 */
namespace Renmevik.Network.Onvif.WebService {
    
    public partial class DeviceClient : System.ServiceModel.ClientBase<Device>, Device {
        
        /// <summary>
        /// Begin half of the event-based path for SetNetworkInterfaces. A BeginOperationDelegate
        /// takes the packed argument array, an AsyncCallback and a state object, and returns the
        /// IAsyncResult of the started call. All delegate fields here follow the shape shown in
        /// GetDeviceInformationAsync: each stays null until first needed, is then created once, and
        /// is reused by later calls.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetNetworkInterfacesDelegate;
        
        /// <summary>
        /// End half for SetNetworkInterfaces. An EndOperationDelegate takes the IAsyncResult
        /// produced by the begin half and returns the operation's outputs as an object array.
        /// InvokeAsync places that array in InvokeAsyncCompletedEventArgs.Results, so whatever
        /// order the end adapter uses is the order the completion handler must read.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetNetworkInterfacesDelegate;
        
        /// <summary>
        /// Completion half for SetNetworkInterfaces. InvokeAsync posts this SendOrPostCallback
        /// through the AsyncOperation it creates at the start of the call, so the callback runs on
        /// the SynchronizationContext that was current when the Async method was called. Its object
        /// argument is an InvokeAsyncCompletedEventArgs.
        /// </summary>
        private System.Threading.SendOrPostCallback onSetNetworkInterfacesCompletedDelegate;
        
        /// <summary>
        /// Delegate trio for GetNetworkProtocols. Each operation owns its own three fields, so a
        /// begin delegate bound to one operation is never handed to InvokeAsync together with
        /// another operation's end or completion delegate.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetNetworkProtocolsDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetNetworkProtocolsDelegate;
        
        private System.Threading.SendOrPostCallback onGetNetworkProtocolsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetNetworkProtocolsDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetNetworkProtocolsDelegate;
        
        private System.Threading.SendOrPostCallback onSetNetworkProtocolsCompletedDelegate;
        
        /// <summary>
        /// Trio for GetNetworkDefaultGateway. The delegates are bound to this instance's methods,
        /// so they hold a reference to this client while InvokeAsync keeps them during a call in
        /// flight.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetNetworkDefaultGatewayDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetNetworkDefaultGatewayDelegate;
        
        private System.Threading.SendOrPostCallback onGetNetworkDefaultGatewayCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetNetworkDefaultGatewayDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetNetworkDefaultGatewayDelegate;
        
        private System.Threading.SendOrPostCallback onSetNetworkDefaultGatewayCompletedDelegate;
        
        /// <summary>
        /// Trio for GetZeroConfiguration. The field types are nested in ClientBase&lt;Device&gt;,
        /// so they depend on the Device contract type argument that this class passes to its base.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetZeroConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetZeroConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetZeroConfigurationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetZeroConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetZeroConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onSetZeroConfigurationCompletedDelegate;
        
        /// <summary>
        /// Trio for GetIPAddressFilter. The fields are per instance, so two DeviceClient objects
        /// never share delegates and each caches its own set.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetIPAddressFilterDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetIPAddressFilterDelegate;
        
        private System.Threading.SendOrPostCallback onGetIPAddressFilterCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetIPAddressFilterDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetIPAddressFilterDelegate;
        
        private System.Threading.SendOrPostCallback onSetIPAddressFilterCompletedDelegate;
        
        /// <summary>
        /// Trio for AddIPAddressFilter. The begin, end and completion fields only work together
        /// when all three are bound to adapters of the same operation, because the end adapter must
        /// understand the IAsyncResult the begin adapter returned.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginAddIPAddressFilterDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndAddIPAddressFilterDelegate;
        
        private System.Threading.SendOrPostCallback onAddIPAddressFilterCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginRemoveIPAddressFilterDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndRemoveIPAddressFilterDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveIPAddressFilterCompletedDelegate;
        
        /// <summary>
        /// Trio for GetAccessPolicy, with the same begin/end/completion roles as the
        /// SetNetworkInterfaces fields at the top of the class.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetAccessPolicyDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetAccessPolicyDelegate;
        
        private System.Threading.SendOrPostCallback onGetAccessPolicyCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetAccessPolicyDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetAccessPolicyDelegate;
        
        private System.Threading.SendOrPostCallback onSetAccessPolicyCompletedDelegate;
        
        /// <summary>
        /// Trio for CreateCertificate. As with every trio, a null field simply means no event-based
        /// call of this operation has run yet on this client.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginCreateCertificateDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndCreateCertificateDelegate;
        
        private System.Threading.SendOrPostCallback onCreateCertificateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetCertificatesDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetCertificatesDelegate;
        
        private System.Threading.SendOrPostCallback onGetCertificatesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetCertificatesStatusDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetCertificatesStatusDelegate;
        
        private System.Threading.SendOrPostCallback onGetCertificatesStatusCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetCertificatesStatusDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetCertificatesStatusDelegate;
        
        private System.Threading.SendOrPostCallback onSetCertificatesStatusCompletedDelegate;
        
        /// <summary>
        /// Trio for DeleteCertificates. The completion callback type is the framework's
        /// SendOrPostCallback, whose single object parameter carries the completed-call arguments
        /// from InvokeAsync.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginDeleteCertificatesDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndDeleteCertificatesDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteCertificatesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetPkcs10RequestDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetPkcs10RequestDelegate;
        
        private System.Threading.SendOrPostCallback onGetPkcs10RequestCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginLoadCertificatesDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndLoadCertificatesDelegate;
        
        private System.Threading.SendOrPostCallback onLoadCertificatesCompletedDelegate;
        
        /// <summary>
        /// Trio for GetClientCertificateMode. The fields are private, so only code in this class
        /// can fill them or pass them to InvokeAsync.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetClientCertificateModeDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetClientCertificateModeDelegate;
        
        private System.Threading.SendOrPostCallback onGetClientCertificateModeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetClientCertificateModeDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetClientCertificateModeDelegate;
        
        private System.Threading.SendOrPostCallback onSetClientCertificateModeCompletedDelegate;
        
        /// <summary>
        /// Trio for GetRelayOutputs. The matching event further down is typed with the
        /// Device-suffixed GetRelayOutputsDeviceCompletedEventArgs.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetRelayOutputsDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetRelayOutputsDelegate;
        
        private System.Threading.SendOrPostCallback onGetRelayOutputsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetRelayOutputSettingsDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetRelayOutputSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onSetRelayOutputSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetRelayOutputStateDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetRelayOutputStateDelegate;
        
        private System.Threading.SendOrPostCallback onSetRelayOutputStateCompletedDelegate;
        
        /// <summary>
        /// Trio for SendAuxiliaryCommand, with the same caching shape as the other operations.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSendAuxiliaryCommandDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSendAuxiliaryCommandDelegate;
        
        private System.Threading.SendOrPostCallback onSendAuxiliaryCommandCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetCACertificatesDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetCACertificatesDelegate;
        
        private System.Threading.SendOrPostCallback onGetCACertificatesCompletedDelegate;
        
        /// <summary>
        /// Trio for LoadCertificateWithPrivateKey. The begin delegate receives the request only
        /// inside the object array, never as a typed parameter, so the adapter behind it has to
        /// cast.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginLoadCertificateWithPrivateKeyDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndLoadCertificateWithPrivateKeyDelegate;
        
        private System.Threading.SendOrPostCallback onLoadCertificateWithPrivateKeyCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetCertificateInformationDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetCertificateInformationDelegate;
        
        private System.Threading.SendOrPostCallback onGetCertificateInformationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginLoadCACertificatesDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndLoadCACertificatesDelegate;
        
        private System.Threading.SendOrPostCallback onLoadCACertificatesCompletedDelegate;
        
        /// <summary>
        /// Trio for CreateDot1XConfiguration. This block and the four after it each cover one Dot1X
        /// operation, one trio per operation.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginCreateDot1XConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndCreateDot1XConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onCreateDot1XConfigurationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetDot1XConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetDot1XConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onSetDot1XConfigurationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetDot1XConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetDot1XConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetDot1XConfigurationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetDot1XConfigurationsDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetDot1XConfigurationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetDot1XConfigurationsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginDeleteDot1XConfigurationDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndDeleteDot1XConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteDot1XConfigurationCompletedDelegate;
        
        /// <summary>
        /// Trio for GetDot11Capabilities. The Dot11 status and scan operations that follow each
        /// have their own trio as well.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetDot11CapabilitiesDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetDot11CapabilitiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetDot11CapabilitiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetDot11StatusDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetDot11StatusDelegate;
        
        private System.Threading.SendOrPostCallback onGetDot11StatusCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginScanAvailableDot11NetworksDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndScanAvailableDot11NetworksDelegate;
        
        private System.Threading.SendOrPostCallback onScanAvailableDot11NetworksCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetSystemUrisDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetSystemUrisDelegate;
        
        private System.Threading.SendOrPostCallback onGetSystemUrisCompletedDelegate;
        
        /// <summary>
        /// Trio for StartFirmwareUpgrade, again one begin, one end and one completion field.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginStartFirmwareUpgradeDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndStartFirmwareUpgradeDelegate;
        
        private System.Threading.SendOrPostCallback onStartFirmwareUpgradeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginStartSystemRestoreDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndStartSystemRestoreDelegate;
        
        private System.Threading.SendOrPostCallback onStartSystemRestoreCompletedDelegate;
        
        /// <summary>
        /// Trio for GetCapabilities, the per-operation delegate cache used when the event-based
        /// path runs.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetCapabilitiesDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetCapabilitiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetCapabilitiesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetEndpointReferenceDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetEndpointReferenceDelegate;
        
        private System.Threading.SendOrPostCallback onGetEndpointReferenceCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetScopesDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetScopesDelegate;
        
        private System.Threading.SendOrPostCallback onGetScopesCompletedDelegate;
        
        /// <summary>
        /// Trio for GetDeviceInformation. GetDeviceInformationAsync fills these three fields on its
        /// first call and hands the same objects to InvokeAsync on every later call.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetDeviceInformationDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetDeviceInformationDelegate;
        
        private System.Threading.SendOrPostCallback onGetDeviceInformationCompletedDelegate;
        
        /// <summary>
        /// Trio for GetSystemDateAndTime. GetSystemDateAndTimeAsync fills them lazily with the same
        /// null checks as GetDeviceInformationAsync.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetSystemDateAndTimeDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetSystemDateAndTimeDelegate;
        
        private System.Threading.SendOrPostCallback onGetSystemDateAndTimeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetRemoteDiscoveryModeDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetRemoteDiscoveryModeDelegate;
        
        private System.Threading.SendOrPostCallback onSetRemoteDiscoveryModeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetDPAddressesDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetDPAddressesDelegate;
        
        private System.Threading.SendOrPostCallback onGetDPAddressesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetDPAddressesDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetDPAddressesDelegate;
        
        private System.Threading.SendOrPostCallback onSetDPAddressesCompletedDelegate;
        
        /// <summary>
        /// Trio for GetRemoteUser. The remote-user and user-management trios that follow are
        /// separate fields, so each operation's cache fills independently.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetRemoteUserDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetRemoteUserDelegate;
        
        private System.Threading.SendOrPostCallback onGetRemoteUserCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetRemoteUserDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetRemoteUserDelegate;
        
        private System.Threading.SendOrPostCallback onSetRemoteUserCompletedDelegate;
        
        /// <summary>
        /// Trio for GetUsers. Filling one trio never fills another, so the first event-based call
        /// of each operation pays its own delegate allocation.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetUsersDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetUsersDelegate;
        
        private System.Threading.SendOrPostCallback onGetUsersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginCreateUsersDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndCreateUsersDelegate;
        
        private System.Threading.SendOrPostCallback onCreateUsersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginDeleteUsersDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndDeleteUsersDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteUsersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetUserDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetUserDelegate;
        
        private System.Threading.SendOrPostCallback onSetUserCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetWsdlUrlDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetWsdlUrlDelegate;
        
        private System.Threading.SendOrPostCallback onGetWsdlUrlCompletedDelegate;
        
        /// <summary>
        /// Trio for RestoreSystem. The RestoreSystemAsync overload below reaches the event-based
        /// path through the two-argument form by passing a null user state.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginRestoreSystemDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndRestoreSystemDelegate;
        
        private System.Threading.SendOrPostCallback onRestoreSystemCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetSystemBackupDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetSystemBackupDelegate;
        
        private System.Threading.SendOrPostCallback onGetSystemBackupCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetSystemLogDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetSystemLogDelegate;
        
        private System.Threading.SendOrPostCallback onGetSystemLogCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetSystemSupportInformationDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetSystemSupportInformationDelegate;
        
        private System.Threading.SendOrPostCallback onGetSystemSupportInformationCompletedDelegate;
        
        /// <summary>
        /// Trio for SetScopes. The AddScopes and RemoveScopes trios follow, one per scope
        /// operation.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetScopesDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetScopesDelegate;
        
        private System.Threading.SendOrPostCallback onSetScopesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginAddScopesDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndAddScopesDelegate;
        
        private System.Threading.SendOrPostCallback onAddScopesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginRemoveScopesDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndRemoveScopesDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveScopesCompletedDelegate;
        
        /// <summary>
        /// Trio for GetDiscoveryMode. The SetDiscoveryMode and GetRemoteDiscoveryMode trios come
        /// next.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetDiscoveryModeDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetDiscoveryModeDelegate;
        
        private System.Threading.SendOrPostCallback onGetDiscoveryModeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetDiscoveryModeDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetDiscoveryModeDelegate;
        
        private System.Threading.SendOrPostCallback onSetDiscoveryModeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetRemoteDiscoveryModeDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetRemoteDiscoveryModeDelegate;
        
        private System.Threading.SendOrPostCallback onGetRemoteDiscoveryModeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetHostnameDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetHostnameDelegate;
        
        private System.Threading.SendOrPostCallback onGetHostnameCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetHostnameDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetHostnameDelegate;
        
        private System.Threading.SendOrPostCallback onSetHostnameCompletedDelegate;
        
        /// <summary>
        /// Trio for SetHostnameFromDHCP, separate from the SetHostname trio just above it.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetHostnameFromDHCPDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetHostnameFromDHCPDelegate;
        
        private System.Threading.SendOrPostCallback onSetHostnameFromDHCPCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetDNSDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetDNSDelegate;
        
        private System.Threading.SendOrPostCallback onGetDNSCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetDNSDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetDNSDelegate;
        
        private System.Threading.SendOrPostCallback onSetDNSCompletedDelegate;
        
        /// <summary>
        /// Trio for GetNTP. The Set and DynamicDNS operations that follow each keep their own
        /// fields.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetNTPDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetNTPDelegate;
        
        private System.Threading.SendOrPostCallback onGetNTPCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetNTPDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetNTPDelegate;
        
        private System.Threading.SendOrPostCallback onSetNTPCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetDynamicDNSDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetDynamicDNSDelegate;
        
        private System.Threading.SendOrPostCallback onGetDynamicDNSCompletedDelegate;
        
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginSetDynamicDNSDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndSetDynamicDNSDelegate;
        
        private System.Threading.SendOrPostCallback onSetDynamicDNSCompletedDelegate;
        
        /// <summary>
        /// Trio for GetNetworkInterfaces, the last delegate cache in the class.
        /// </summary>
        private System.ServiceModel.ClientBase<Device>.BeginOperationDelegate onBeginGetNetworkInterfacesDelegate;
        
        private System.ServiceModel.ClientBase<Device>.EndOperationDelegate onEndGetNetworkInterfacesDelegate;
        
        private System.Threading.SendOrPostCallback onGetNetworkInterfacesCompletedDelegate;
        
        /// <summary>
        /// The parameterless form leaves the endpoint to ClientBase, which looks up a client
        /// endpoint for the Device contract in the application's configuration. It therefore only
        /// works where such an entry exists.
        /// </summary>
        public DeviceClient() {
        }
        
        /// <summary>
        /// Builds the client from a binding and an address given in code, so no configuration entry
        /// is needed. This constructor checks neither argument and passes both straight to
        /// ClientBase.
        /// </summary>
        public DeviceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// One completion event per operation, raised by the matching OnXxxCompleted handler after
        /// InvokeAsync finishes. Subscribe before calling XxxAsync. The handlers below check for
        /// subscribers, and when there are none the result and any error of the call are discarded
        /// without notice.
        /// </summary>
        public event System.EventHandler<SetNetworkInterfacesCompletedEventArgs> SetNetworkInterfacesCompleted;
        
        public event System.EventHandler<GetNetworkProtocolsCompletedEventArgs> GetNetworkProtocolsCompleted;
        
        public event System.EventHandler<SetNetworkProtocolsCompletedEventArgs> SetNetworkProtocolsCompleted;
        
        public event System.EventHandler<GetNetworkDefaultGatewayCompletedEventArgs> GetNetworkDefaultGatewayCompleted;
        
        public event System.EventHandler<SetNetworkDefaultGatewayCompletedEventArgs> SetNetworkDefaultGatewayCompleted;
        
        public event System.EventHandler<GetZeroConfigurationCompletedEventArgs> GetZeroConfigurationCompleted;
        
        public event System.EventHandler<SetZeroConfigurationCompletedEventArgs> SetZeroConfigurationCompleted;
        
        public event System.EventHandler<GetIPAddressFilterCompletedEventArgs> GetIPAddressFilterCompleted;
        
        public event System.EventHandler<SetIPAddressFilterCompletedEventArgs> SetIPAddressFilterCompleted;
        
        public event System.EventHandler<AddIPAddressFilterCompletedEventArgs> AddIPAddressFilterCompleted;
        
        public event System.EventHandler<RemoveIPAddressFilterCompletedEventArgs> RemoveIPAddressFilterCompleted;
        
        public event System.EventHandler<GetAccessPolicyCompletedEventArgs> GetAccessPolicyCompleted;
        
        public event System.EventHandler<SetAccessPolicyCompletedEventArgs> SetAccessPolicyCompleted;
        
        public event System.EventHandler<CreateCertificateCompletedEventArgs> CreateCertificateCompleted;
        
        public event System.EventHandler<GetCertificatesCompletedEventArgs> GetCertificatesCompleted;
        
        public event System.EventHandler<GetCertificatesStatusCompletedEventArgs> GetCertificatesStatusCompleted;
        
        public event System.EventHandler<SetCertificatesStatusCompletedEventArgs> SetCertificatesStatusCompleted;
        
        public event System.EventHandler<DeleteCertificatesCompletedEventArgs> DeleteCertificatesCompleted;
        
        public event System.EventHandler<GetPkcs10RequestCompletedEventArgs> GetPkcs10RequestCompleted;
        
        public event System.EventHandler<LoadCertificatesCompletedEventArgs> LoadCertificatesCompleted;
        
        public event System.EventHandler<GetClientCertificateModeCompletedEventArgs> GetClientCertificateModeCompleted;
        
        public event System.EventHandler<SetClientCertificateModeCompletedEventArgs> SetClientCertificateModeCompleted;
        
        /// <summary>
        /// The event is named GetRelayOutputsCompleted, but its argument type carries the Device
        /// suffix, as do the two relay-output events after it. Handlers must use the suffixed type.
        /// </summary>
        public event System.EventHandler<GetRelayOutputsDeviceCompletedEventArgs> GetRelayOutputsCompleted;
        
        public event System.EventHandler<SetRelayOutputSettingsDeviceCompletedEventArgs> SetRelayOutputSettingsCompleted;
        
        public event System.EventHandler<SetRelayOutputStateDeviceCompletedEventArgs> SetRelayOutputStateCompleted;
        
        public event System.EventHandler<SendAuxiliaryCommandCompletedEventArgs> SendAuxiliaryCommandCompleted;
        
        public event System.EventHandler<GetCACertificatesCompletedEventArgs> GetCACertificatesCompleted;
        
        public event System.EventHandler<LoadCertificateWithPrivateKeyCompletedEventArgs> LoadCertificateWithPrivateKeyCompleted;
        
        public event System.EventHandler<GetCertificateInformationCompletedEventArgs> GetCertificateInformationCompleted;
        
        public event System.EventHandler<LoadCACertificatesCompletedEventArgs> LoadCACertificatesCompleted;
        
        public event System.EventHandler<CreateDot1XConfigurationCompletedEventArgs> CreateDot1XConfigurationCompleted;
        
        public event System.EventHandler<SetDot1XConfigurationCompletedEventArgs> SetDot1XConfigurationCompleted;
        
        public event System.EventHandler<GetDot1XConfigurationCompletedEventArgs> GetDot1XConfigurationCompleted;
        
        public event System.EventHandler<GetDot1XConfigurationsCompletedEventArgs> GetDot1XConfigurationsCompleted;
        
        public event System.EventHandler<DeleteDot1XConfigurationCompletedEventArgs> DeleteDot1XConfigurationCompleted;
        
        public event System.EventHandler<GetDot11CapabilitiesCompletedEventArgs> GetDot11CapabilitiesCompleted;
        
        public event System.EventHandler<GetDot11StatusCompletedEventArgs> GetDot11StatusCompleted;
        
        public event System.EventHandler<ScanAvailableDot11NetworksCompletedEventArgs> ScanAvailableDot11NetworksCompleted;
        
        public event System.EventHandler<GetSystemUrisCompletedEventArgs> GetSystemUrisCompleted;
        
        public event System.EventHandler<StartFirmwareUpgradeCompletedEventArgs> StartFirmwareUpgradeCompleted;
        
        public event System.EventHandler<StartSystemRestoreCompletedEventArgs> StartSystemRestoreCompleted;
        
        /// <summary>
        /// Raised with the outcome of GetCapabilities calls made through the event-based path.
        /// </summary>
        public event System.EventHandler<GetCapabilitiesCompletedEventArgs> GetCapabilitiesCompleted;
        
        public event System.EventHandler<GetEndpointReferenceCompletedEventArgs> GetEndpointReferenceCompleted;
        
        public event System.EventHandler<GetScopesCompletedEventArgs> GetScopesCompleted;
        
        /// <summary>
        /// Raised by OnGetDeviceInformationCompleted with the results array, error, cancel flag and
        /// user state of a GetDeviceInformationAsync call.
        /// </summary>
        public event System.EventHandler<GetDeviceInformationCompletedEventArgs> GetDeviceInformationCompleted;
        
        /// <summary>
        /// Raised by OnGetSystemDateAndTimeCompleted, on the synchronization context that was
        /// captured when GetSystemDateAndTimeAsync started the call.
        /// </summary>
        public event System.EventHandler<GetSystemDateAndTimeCompletedEventArgs> GetSystemDateAndTimeCompleted;
        
        public event System.EventHandler<SetRemoteDiscoveryModeCompletedEventArgs> SetRemoteDiscoveryModeCompleted;
        
        public event System.EventHandler<GetDPAddressesCompletedEventArgs> GetDPAddressesCompleted;
        
        public event System.EventHandler<SetDPAddressesCompletedEventArgs> SetDPAddressesCompleted;
        
        public event System.EventHandler<GetRemoteUserCompletedEventArgs> GetRemoteUserCompleted;
        
        public event System.EventHandler<SetRemoteUserCompletedEventArgs> SetRemoteUserCompleted;
        
        public event System.EventHandler<GetUsersCompletedEventArgs> GetUsersCompleted;
        
        public event System.EventHandler<CreateUsersCompletedEventArgs> CreateUsersCompleted;
        
        public event System.EventHandler<DeleteUsersCompletedEventArgs> DeleteUsersCompleted;
        
        public event System.EventHandler<SetUserCompletedEventArgs> SetUserCompleted;
        
        public event System.EventHandler<GetWsdlUrlCompletedEventArgs> GetWsdlUrlCompleted;
        
        /// <summary>
        /// Raised by OnRestoreSystemCompleted. A failed restore request reaches subscribers as the
        /// Error passed into the event arguments, not as a thrown exception.
        /// </summary>
        public event System.EventHandler<RestoreSystemCompletedEventArgs> RestoreSystemCompleted;
        
        public event System.EventHandler<GetSystemBackupCompletedEventArgs> GetSystemBackupCompleted;
        
        public event System.EventHandler<GetSystemLogCompletedEventArgs> GetSystemLogCompleted;
        
        public event System.EventHandler<GetSystemSupportInformationCompletedEventArgs> GetSystemSupportInformationCompleted;
        
        public event System.EventHandler<SetScopesCompletedEventArgs> SetScopesCompleted;
        
        public event System.EventHandler<AddScopesCompletedEventArgs> AddScopesCompleted;
        
        public event System.EventHandler<RemoveScopesCompletedEventArgs> RemoveScopesCompleted;
        
        public event System.EventHandler<GetDiscoveryModeCompletedEventArgs> GetDiscoveryModeCompleted;
        
        public event System.EventHandler<SetDiscoveryModeCompletedEventArgs> SetDiscoveryModeCompleted;
        
        public event System.EventHandler<GetRemoteDiscoveryModeCompletedEventArgs> GetRemoteDiscoveryModeCompleted;
        
        public event System.EventHandler<GetHostnameCompletedEventArgs> GetHostnameCompleted;
        
        public event System.EventHandler<SetHostnameCompletedEventArgs> SetHostnameCompleted;
        
        public event System.EventHandler<SetHostnameFromDHCPCompletedEventArgs> SetHostnameFromDHCPCompleted;
        
        public event System.EventHandler<GetDNSCompletedEventArgs> GetDNSCompleted;
        
        public event System.EventHandler<SetDNSCompletedEventArgs> SetDNSCompleted;
        
        public event System.EventHandler<GetNTPCompletedEventArgs> GetNTPCompleted;
        
        public event System.EventHandler<SetNTPCompletedEventArgs> SetNTPCompleted;
        
        public event System.EventHandler<GetDynamicDNSCompletedEventArgs> GetDynamicDNSCompleted;
        
        public event System.EventHandler<SetDynamicDNSCompletedEventArgs> SetDynamicDNSCompleted;
        
        /// <summary>
        /// Completion event for GetNetworkInterfaces, the last event declared in the class.
        /// </summary>
        public event System.EventHandler<GetNetworkInterfacesCompletedEventArgs> GetNetworkInterfacesCompleted;
        
        /// <summary>
        /// Blocking call: forwards to base.Channel and returns only when the reply arrives. Faults
        /// and communication failures surface as exceptions from this call, not through
        /// GetDeviceInformationCompleted.
        /// </summary>
        public GetDeviceInformationResponse GetDeviceInformation(GetDeviceInformationRequest request) {
            // base.Channel is the Device channel that ClientBase obtains from CreateChannel.
            // Calling it rather than this class's own method avoids recursing into
            // DeviceClient.GetDeviceInformation.
            return base.Channel.GetDeviceInformation(request);
        }
        
        /// <summary>
        /// EditorBrowsable(Advanced) only hides the Begin/End pair from editors set to hide
        /// advanced members. It changes nothing at run time.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDeviceInformation(GetDeviceInformationRequest request, System.AsyncCallback callback, object asyncState) {
            // Starts the call and returns at once. The caller keeps the returned IAsyncResult,
            // later passes it to EndGetDeviceInformation, and finds asyncState again as that
            // result's AsyncState.
            return base.Channel.BeginGetDeviceInformation(request, callback, asyncState);
        }
        
        /// <summary>
        /// Expects the IAsyncResult from BeginGetDeviceInformation on this same client. If the
        /// reply has not arrived yet, ending the call waits for it, and any fault from the call is
        /// thrown here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetDeviceInformationResponse EndGetDeviceInformation(System.IAsyncResult result) {
            // Typically called from inside the callback given to Begin. It also serves
            // OnEndGetDeviceInformation, which InvokeAsync runs for the event-based path.
            return base.Channel.EndGetDeviceInformation(result);
        }
        
        /// <summary>
        /// Adapter with the BeginOperationDelegate shape. InvokeAsync calls it with the array built
        /// in GetDeviceInformationAsync, so inValues always has the request at index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetDeviceInformation(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The cast relies on GetDeviceInformationAsync having built the array. A different
            // type at index 0 would throw InvalidCastException, while a null request passes the
            // cast unchanged.
            GetDeviceInformationRequest request = ((GetDeviceInformationRequest)(inValues[0]));
            // callback and asyncState belong to InvokeAsync, which uses them to run the end
            // adapter and then post completion. They must reach the channel untouched, or the
            // completion event never fires.
            return this.BeginGetDeviceInformation(request, callback, asyncState);
        }
        
        /// <summary>
        /// Adapter with the EndOperationDelegate shape. InvokeAsync runs it once the begin half has
        /// completed, passing the same IAsyncResult.
        /// </summary>
        private object[] OnEndGetDeviceInformation(System.IAsyncResult result) {
            // A fault thrown here is caught by InvokeAsync and handed to the completion callback
            // as its Error, so it reaches GetDeviceInformationCompleted rather than escaping.
            GetDeviceInformationResponse retVal = this.EndGetDeviceInformation(result);
            // Wraps the response as a one-element array, which becomes Results in the completed
            // arguments, so the response sits at index 0. If EndGetDeviceInformation throws, no
            // array is built.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs as the SendOrPostCallback on the context InvokeAsync captured, so handlers of
        /// GetDeviceInformationCompleted run on that context too.
        /// </summary>
        private void OnGetDeviceInformationCompleted(object state) {
            // With no subscriber the method does nothing, and both the response and any error from
            // the call are lost.
            if ((this.GetDeviceInformationCompleted != null)) {
                // When this method runs as the completion callback, state is the
                // InvokeAsyncCompletedEventArgs built by InvokeAsync. Any other object would make
                // this cast throw.
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                // Copies results, error, cancel flag and user state into the operation-specific
                // argument type and raises the event with this client as sender. The userState
                // passed to GetDeviceInformationAsync travels through unchanged, so one handler
                // can tell overlapping calls apart.
                this.GetDeviceInformationCompleted(this, new GetDeviceInformationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Shorthand that passes a null user state. Overlapping calls made this way all report
        /// null, so a shared handler cannot tell them apart by user state.
        /// </summary>
        public void GetDeviceInformationAsync(GetDeviceInformationRequest request) {
            // Delegates to the two-argument form, which does all the work, so both overloads reach
            // the same event.
            this.GetDeviceInformationAsync(request, null);
        }
        
        /// <summary>
        /// Event-based entry point: it returns once the call has been started, and the outcome
        /// arrives later through GetDeviceInformationCompleted.
        /// </summary>
        public void GetDeviceInformationAsync(GetDeviceInformationRequest request, object userState) {
            // Each of the three null checks creates its delegate once per client and stores it, so
            // repeated calls reuse the same delegate objects instead of allocating new ones.
            if ((this.onBeginGetDeviceInformationDelegate == null)) {
                this.onBeginGetDeviceInformationDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetDeviceInformation);
            }
            // The end adapter is cached the same way. It must pair with
            // OnBeginGetDeviceInformation, since it ends the IAsyncResult that method returns.
            if ((this.onEndGetDeviceInformationDelegate == null)) {
                this.onEndGetDeviceInformationDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetDeviceInformation);
            }
            // The completion callback is cached last. InvokeAsync posts it on the captured context
            // with the completed-call arguments as its state.
            if ((this.onGetDeviceInformationCompletedDelegate == null)) {
                this.onGetDeviceInformationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDeviceInformationCompleted);
            }
            // Packs the request as the only element of inValues, which OnBeginGetDeviceInformation
            // unpacks from index 0. InvokeAsync then runs the begin, end and completion steps in
            // that order. Trace: with userState 7, inValues is {req}, OnEnd returns {resp}, and
            // the handler receives Results {resp} with UserState 7.
            base.InvokeAsync(this.onBeginGetDeviceInformationDelegate, new object[] {
                        request}, this.onEndGetDeviceInformationDelegate, this.onGetDeviceInformationCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking read of the device's date and time through base.Channel. The reply comes back
        /// inside the GetSystemDateAndTimeResponse wrapper.
        /// </summary>
        public GetSystemDateAndTimeResponse GetSystemDateAndTime(GetSystemDateAndTimeRequest request) {
            return base.Channel.GetSystemDateAndTime(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSystemDateAndTime(GetSystemDateAndTimeRequest request, System.AsyncCallback callback, object asyncState) {
            // Same forwarding as BeginGetDeviceInformation. The returned IAsyncResult is valid
            // only for EndGetSystemDateAndTime on this client.
            return base.Channel.BeginGetSystemDateAndTime(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetSystemDateAndTimeResponse EndGetSystemDateAndTime(System.IAsyncResult result) {
            // Ends the pending GetSystemDateAndTime call and throws any fault it produced.
            return base.Channel.EndGetSystemDateAndTime(result);
        }
        
        private System.IAsyncResult OnBeginGetSystemDateAndTime(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Index 0 holds the request because GetSystemDateAndTimeAsync builds a one-element
            // array.
            GetSystemDateAndTimeRequest request = ((GetSystemDateAndTimeRequest)(inValues[0]));
            return this.BeginGetSystemDateAndTime(request, callback, asyncState);
        }
        
        private object[] OnEndGetSystemDateAndTime(System.IAsyncResult result) {
            // Runs under InvokeAsync, so an exception here becomes the Error of
            // GetSystemDateAndTimeCompleted instead of being thrown to a caller.
            GetSystemDateAndTimeResponse retVal = this.EndGetSystemDateAndTime(result);
            // The one-element array puts the response at Results[0] for the completed arguments.
            return new object[] {
                    retVal};
        }
        
        private void OnGetSystemDateAndTimeCompleted(object state) {
            // Skips everything when no handler is attached, so an unobserved failure leaves no
            // trace.
            if ((this.GetSystemDateAndTimeCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                // The arguments are rebuilt with the operation's own type, so handlers receive
                // GetSystemDateAndTimeCompletedEventArgs rather than the generic ClientBase type.
                this.GetSystemDateAndTimeCompleted(this, new GetSystemDateAndTimeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSystemDateAndTimeAsync(GetSystemDateAndTimeRequest request) {
            // Passes a null user state to the two-argument form.
            this.GetSystemDateAndTimeAsync(request, null);
        }
        
        /// <summary>
        /// Starts GetSystemDateAndTime without blocking. The result arrives only through
        /// GetSystemDateAndTimeCompleted.
        /// </summary>
        public void GetSystemDateAndTimeAsync(GetSystemDateAndTimeRequest request, object userState) {
            // The begin, end and completion delegates are created on first use and reused
            // afterwards, as in GetDeviceInformationAsync.
            if ((this.onBeginGetSystemDateAndTimeDelegate == null)) {
                this.onBeginGetSystemDateAndTimeDelegate = new System.ServiceModel.ClientBase<Device>.BeginOperationDelegate(this.OnBeginGetSystemDateAndTime);
            }
            if ((this.onEndGetSystemDateAndTimeDelegate == null)) {
                this.onEndGetSystemDateAndTimeDelegate = new System.ServiceModel.ClientBase<Device>.EndOperationDelegate(this.OnEndGetSystemDateAndTime);
            }
            if ((this.onGetSystemDateAndTimeCompletedDelegate == null)) {
                this.onGetSystemDateAndTimeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSystemDateAndTimeCompleted);
            }
            // The begin adapter reads back the single-element inValues array from index 0, and
            // userState is returned unchanged to the handler.
            base.InvokeAsync(this.onBeginGetSystemDateAndTimeDelegate, new object[] {
                        request}, this.onEndGetSystemDateAndTimeDelegate, this.onGetSystemDateAndTimeCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Blocking RestoreSystem. Because CreateChannel returns DeviceClientChannel,
        /// base.Channel.RestoreSystem runs that class's explicit Device.RestoreSystem, which begins
        /// and ends the RestoreSystem call by name.
        /// </summary>
        public RestoreSystemResponse RestoreSystem(RestoreSystemRequest request) {
            return base.Channel.RestoreSystem(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRestoreSystem(RestoreSystemRequest request, System.AsyncCallback callback, object asyncState) {
            // Forwards to DeviceClientChannel's BeginRestoreSystem, which hands the request and
            // the caller's callback and state to ChannelBase.BeginInvoke.
            return base.Channel.BeginRestoreSystem(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RestoreSystemResponse EndRestoreSystem(System.IAsyncResult result) {
            // Lands in DeviceClientChannel's EndRestoreSystem, which ends the call by name and
            // casts the result to RestoreSystemResponse.
            return base.Channel.EndRestoreSystem(result);
        }
        
        private System.IAsyncResult OnBeginRestoreSystem(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The request sits at index 0 of inValues, which the Async path builds as a
            // one-element array.
            RestoreSystemRequest request = ((RestoreSystemRequest)(inValues[0]));
            return this.BeginRestoreSystem(request, callback, asyncState);
        }
        
        private object[] OnEndRestoreSystem(System.IAsyncResult result) {
            // A fault from the restore request is thrown here and, on the event-based path, caught
            // by InvokeAsync and delivered as the event's Error.
            RestoreSystemResponse retVal = this.EndRestoreSystem(result);
            // The response becomes Results[0] in the completed arguments passed to
            // RestoreSystemCompleted.
            return new object[] {
                    retVal};
        }
        
        private void OnRestoreSystemCompleted(object state) {
            // With no subscriber to RestoreSystemCompleted, the outcome is discarded.
            if ((this.RestoreSystemCompleted != null)) {
                System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Device>.InvokeAsyncCompletedEventArgs)(state));
                // Raises RestoreSystemCompleted with this client as sender, passing the user state
                // through unchanged.
                this.RestoreSystemCompleted(this, new RestoreSystemCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience form that supplies null as the user state.
        /// </summary>
        public void RestoreSystemAsync(RestoreSystemRequest request) {
            // The two-argument overload does the delegate setup and the InvokeAsync call.
            this.RestoreSystemAsync(request, null);
        }
        
        /// <summary>
        /// Calls go through DeviceClientChannel, the channel the pieces of this client implement.
        /// </summary>
        protected override Device CreateChannel() {
            // ClientBase calls this override when it builds the channel behind base.Channel. Every
            // forwarding method in DeviceClient therefore ends up in DeviceClientChannel's
            // explicit members.
            return new DeviceClientChannel(this);
        }
        
        private partial class DeviceClientChannel : System.ServiceModel.ClientBase<Device>.ChannelBase<Device>, Device {
            
            /// <summary>
            /// Synchronous path through the channel. ChannelBase offers no blocking invoke, so the
            /// operation is started with BeginInvoke and ended at once with EndInvoke on the same
            /// IAsyncResult, which holds this thread until the reply or a fault arrives. The same
            /// shape repeats for every operation below, changing only the name string and the
            /// types.
            /// </summary>
            SetNetworkInterfacesResponse Device.SetNetworkInterfaces(SetNetworkInterfacesRequest request) {
                // Inputs go in an object array in contract parameter order. Each operation takes
                // one request message object, so the array always has exactly one element.
                object[] _args = new object[] { request };
                // The string names the contract operation and is looked up at run time, so a
                // mistyped or renamed string is not caught by the compiler. Callback and state are
                // null because nothing waits on a callback here.
                System.IAsyncResult _result = base.BeginInvoke("SetNetworkInterfaces", _args, null, null);
                // The empty array is the slot for out and ref values, and these operations have
                // none. EndInvoke returns object, which is cast to the response type.
                return ((SetNetworkInterfacesResponse)(base.EndInvoke("SetNetworkInterfaces", new object[0], _result)));
            }
            
            /// <summary>
            /// Asynchronous start for SetNetworkInterfaces. The caller's callback and state pass
            /// straight to ChannelBase, and the returned IAsyncResult is what
            /// EndSetNetworkInterfaces needs later.
            /// </summary>
            System.IAsyncResult Device.BeginSetNetworkInterfaces(SetNetworkInterfacesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetNetworkInterfaces", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Completes a call started by BeginSetNetworkInterfaces. The name string must equal
            /// the one given to BeginInvoke, and result must be that call's IAsyncResult. It waits
            /// if the reply is still pending and throws any fault.
            /// </summary>
            SetNetworkInterfacesResponse Device.EndSetNetworkInterfaces(System.IAsyncResult result) {
                // Empty because the operation has no out or ref parameters to copy back.
                object[] _args = new object[0];
                // The cast fixes the return type. A reply that does not deserialize to
                // SetNetworkInterfacesResponse fails here rather than later in the caller.
                return ((SetNetworkInterfacesResponse)(base.EndInvoke("SetNetworkInterfaces", _args, result)));
            }
            
            /// <summary>
            /// GetNetworkProtocols follows the same begin-then-end pattern. The calling thread is
            /// held for the whole round trip.
            /// </summary>
            GetNetworkProtocolsResponse Device.GetNetworkProtocols(GetNetworkProtocolsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetNetworkProtocols", _args, null, null);
                return ((GetNetworkProtocolsResponse)(base.EndInvoke("GetNetworkProtocols", new object[0], _result)));
            }
            
            /// <summary>
            /// Each call allocates its own _args array, so overlapping Begin calls on one client
            /// never share argument storage.
            /// </summary>
            System.IAsyncResult Device.BeginGetNetworkProtocols(GetNetworkProtocolsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetNetworkProtocols", _args, callback, asyncState);
            }
            
            /// <summary>
            /// The operation name in EndInvoke matches the one in BeginInvoke, which keeps the pair
            /// tied to the same contract operation.
            /// </summary>
            GetNetworkProtocolsResponse Device.EndGetNetworkProtocols(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetNetworkProtocolsResponse)(base.EndInvoke("GetNetworkProtocols", _args, result)));
            }
            
            /// <summary>
            /// The settings to apply travel inside the request object. EndInvoke still has to run
            /// before the call is complete and any fault can surface.
            /// </summary>
            SetNetworkProtocolsResponse Device.SetNetworkProtocols(SetNetworkProtocolsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetNetworkProtocols", _args, null, null);
                return ((SetNetworkProtocolsResponse)(base.EndInvoke("SetNetworkProtocols", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetNetworkProtocols(SetNetworkProtocolsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetNetworkProtocols", _args, callback, asyncState);
            }
            
            SetNetworkProtocolsResponse Device.EndSetNetworkProtocols(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetNetworkProtocolsResponse)(base.EndInvoke("SetNetworkProtocols", _args, result)));
            }
            
            /// <summary>
            /// Reads the default gateway using the same begin-then-end shape. Only the name string
            /// and the types differ from the operations above.
            /// </summary>
            GetNetworkDefaultGatewayResponse Device.GetNetworkDefaultGateway(GetNetworkDefaultGatewayRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetNetworkDefaultGateway", _args, null, null);
                return ((GetNetworkDefaultGatewayResponse)(base.EndInvoke("GetNetworkDefaultGateway", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetNetworkDefaultGateway(GetNetworkDefaultGatewayRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetNetworkDefaultGateway", _args, callback, asyncState);
            }
            
            GetNetworkDefaultGatewayResponse Device.EndGetNetworkDefaultGateway(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetNetworkDefaultGatewayResponse)(base.EndInvoke("GetNetworkDefaultGateway", _args, result)));
            }
            
            /// <summary>
            /// Gateway change. A fault from the service is thrown from EndInvoke, so the caller of
            /// this method sees it as an exception.
            /// </summary>
            SetNetworkDefaultGatewayResponse Device.SetNetworkDefaultGateway(SetNetworkDefaultGatewayRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetNetworkDefaultGateway", _args, null, null);
                return ((SetNetworkDefaultGatewayResponse)(base.EndInvoke("SetNetworkDefaultGateway", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetNetworkDefaultGateway(SetNetworkDefaultGatewayRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetNetworkDefaultGateway", _args, callback, asyncState);
            }
            
            SetNetworkDefaultGatewayResponse Device.EndSetNetworkDefaultGateway(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetNetworkDefaultGatewayResponse)(base.EndInvoke("SetNetworkDefaultGateway", _args, result)));
            }
            
            /// <summary>
            /// GetZeroConfiguration, again one request in a one-element array and a typed response
            /// out.
            /// </summary>
            GetZeroConfigurationResponse Device.GetZeroConfiguration(GetZeroConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetZeroConfiguration", _args, null, null);
                return ((GetZeroConfigurationResponse)(base.EndInvoke("GetZeroConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetZeroConfiguration(GetZeroConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetZeroConfiguration", _args, callback, asyncState);
            }
            
            GetZeroConfigurationResponse Device.EndGetZeroConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetZeroConfigurationResponse)(base.EndInvoke("GetZeroConfiguration", _args, result)));
            }
            
            /// <summary>
            /// SetZeroConfiguration. The empty array passed to EndInvoke reflects that the
            /// operation has no out parameters.
            /// </summary>
            SetZeroConfigurationResponse Device.SetZeroConfiguration(SetZeroConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetZeroConfiguration", _args, null, null);
                return ((SetZeroConfigurationResponse)(base.EndInvoke("SetZeroConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetZeroConfiguration(SetZeroConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetZeroConfiguration", _args, callback, asyncState);
            }
            
            SetZeroConfigurationResponse Device.EndSetZeroConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetZeroConfigurationResponse)(base.EndInvoke("SetZeroConfiguration", _args, result)));
            }
            
            /// <summary>
            /// GetIPAddressFilter. The string must keep matching the operation name if either side
            /// is renamed.
            /// </summary>
            GetIPAddressFilterResponse Device.GetIPAddressFilter(GetIPAddressFilterRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetIPAddressFilter", _args, null, null);
                return ((GetIPAddressFilterResponse)(base.EndInvoke("GetIPAddressFilter", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetIPAddressFilter(GetIPAddressFilterRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetIPAddressFilter", _args, callback, asyncState);
            }
            
            GetIPAddressFilterResponse Device.EndGetIPAddressFilter(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetIPAddressFilterResponse)(base.EndInvoke("GetIPAddressFilter", _args, result)));
            }
            
            /// <summary>
            /// SetIPAddressFilter, followed by Add and Remove variants that use the same shape.
            /// </summary>
            SetIPAddressFilterResponse Device.SetIPAddressFilter(SetIPAddressFilterRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetIPAddressFilter", _args, null, null);
                return ((SetIPAddressFilterResponse)(base.EndInvoke("SetIPAddressFilter", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetIPAddressFilter(SetIPAddressFilterRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetIPAddressFilter", _args, callback, asyncState);
            }
            
            SetIPAddressFilterResponse Device.EndSetIPAddressFilter(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetIPAddressFilterResponse)(base.EndInvoke("SetIPAddressFilter", _args, result)));
            }
            
            /// <summary>
            /// AddIPAddressFilter. The request object alone carries the filter data, and nothing is
            /// added to the argument array beyond it.
            /// </summary>
            AddIPAddressFilterResponse Device.AddIPAddressFilter(AddIPAddressFilterRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("AddIPAddressFilter", _args, null, null);
                return ((AddIPAddressFilterResponse)(base.EndInvoke("AddIPAddressFilter", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginAddIPAddressFilter(AddIPAddressFilterRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("AddIPAddressFilter", _args, callback, asyncState);
            }
            
            AddIPAddressFilterResponse Device.EndAddIPAddressFilter(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((AddIPAddressFilterResponse)(base.EndInvoke("AddIPAddressFilter", _args, result)));
            }
            
            /// <summary>
            /// RemoveIPAddressFilter, with name strings for Begin and End identical, as in every
            /// operation here.
            /// </summary>
            RemoveIPAddressFilterResponse Device.RemoveIPAddressFilter(RemoveIPAddressFilterRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("RemoveIPAddressFilter", _args, null, null);
                return ((RemoveIPAddressFilterResponse)(base.EndInvoke("RemoveIPAddressFilter", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginRemoveIPAddressFilter(RemoveIPAddressFilterRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("RemoveIPAddressFilter", _args, callback, asyncState);
            }
            
            RemoveIPAddressFilterResponse Device.EndRemoveIPAddressFilter(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((RemoveIPAddressFilterResponse)(base.EndInvoke("RemoveIPAddressFilter", _args, result)));
            }
            
            /// <summary>
            /// GetAccessPolicy, using the blocking begin-then-end pattern.
            /// </summary>
            GetAccessPolicyResponse Device.GetAccessPolicy(GetAccessPolicyRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetAccessPolicy", _args, null, null);
                return ((GetAccessPolicyResponse)(base.EndInvoke("GetAccessPolicy", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetAccessPolicy(GetAccessPolicyRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetAccessPolicy", _args, callback, asyncState);
            }
            
            GetAccessPolicyResponse Device.EndGetAccessPolicy(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetAccessPolicyResponse)(base.EndInvoke("GetAccessPolicy", _args, result)));
            }
            
            /// <summary>
            /// SetAccessPolicy. The response is cast even where the caller ignores it, because the
            /// cast completes the typed return.
            /// </summary>
            SetAccessPolicyResponse Device.SetAccessPolicy(SetAccessPolicyRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetAccessPolicy", _args, null, null);
                return ((SetAccessPolicyResponse)(base.EndInvoke("SetAccessPolicy", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetAccessPolicy(SetAccessPolicyRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetAccessPolicy", _args, callback, asyncState);
            }
            
            SetAccessPolicyResponse Device.EndSetAccessPolicy(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetAccessPolicyResponse)(base.EndInvoke("SetAccessPolicy", _args, result)));
            }
            
            /// <summary>
            /// CreateCertificate opens the block of certificate operations. Each one is a separate
            /// contract operation with its own name string.
            /// </summary>
            CreateCertificateResponse Device.CreateCertificate(CreateCertificateRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("CreateCertificate", _args, null, null);
                return ((CreateCertificateResponse)(base.EndInvoke("CreateCertificate", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginCreateCertificate(CreateCertificateRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("CreateCertificate", _args, callback, asyncState);
            }
            
            CreateCertificateResponse Device.EndCreateCertificate(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CreateCertificateResponse)(base.EndInvoke("CreateCertificate", _args, result)));
            }
            
            /// <summary>
            /// GetCertificates. The returned response object is whatever EndInvoke deserialized,
            /// cast to GetCertificatesResponse.
            /// </summary>
            GetCertificatesResponse Device.GetCertificates(GetCertificatesRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetCertificates", _args, null, null);
                return ((GetCertificatesResponse)(base.EndInvoke("GetCertificates", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetCertificates(GetCertificatesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetCertificates", _args, callback, asyncState);
            }
            
            GetCertificatesResponse Device.EndGetCertificates(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetCertificatesResponse)(base.EndInvoke("GetCertificates", _args, result)));
            }
            
            /// <summary>
            /// GetCertificatesStatus. The Status operations are distinct names from
            /// GetCertificates, so the strings must not be shortened or merged.
            /// </summary>
            GetCertificatesStatusResponse Device.GetCertificatesStatus(GetCertificatesStatusRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetCertificatesStatus", _args, null, null);
                return ((GetCertificatesStatusResponse)(base.EndInvoke("GetCertificatesStatus", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetCertificatesStatus(GetCertificatesStatusRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetCertificatesStatus", _args, callback, asyncState);
            }
            
            GetCertificatesStatusResponse Device.EndGetCertificatesStatus(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetCertificatesStatusResponse)(base.EndInvoke("GetCertificatesStatus", _args, result)));
            }
            
            /// <summary>
            /// SetCertificatesStatus, same shape.
            /// </summary>
            SetCertificatesStatusResponse Device.SetCertificatesStatus(SetCertificatesStatusRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetCertificatesStatus", _args, null, null);
                return ((SetCertificatesStatusResponse)(base.EndInvoke("SetCertificatesStatus", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetCertificatesStatus(SetCertificatesStatusRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetCertificatesStatus", _args, callback, asyncState);
            }
            
            SetCertificatesStatusResponse Device.EndSetCertificatesStatus(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetCertificatesStatusResponse)(base.EndInvoke("SetCertificatesStatus", _args, result)));
            }
            
            /// <summary>
            /// DeleteCertificates. Like every synchronous member here, it blocks until the service
            /// replies.
            /// </summary>
            DeleteCertificatesResponse Device.DeleteCertificates(DeleteCertificatesRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("DeleteCertificates", _args, null, null);
                return ((DeleteCertificatesResponse)(base.EndInvoke("DeleteCertificates", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginDeleteCertificates(DeleteCertificatesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("DeleteCertificates", _args, callback, asyncState);
            }
            
            DeleteCertificatesResponse Device.EndDeleteCertificates(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((DeleteCertificatesResponse)(base.EndInvoke("DeleteCertificates", _args, result)));
            }
            
            /// <summary>
            /// GetPkcs10Request. Here the request type name is GetPkcs10RequestRequest, because the
            /// operation name itself ends in Request.
            /// </summary>
            GetPkcs10RequestResponse Device.GetPkcs10Request(GetPkcs10RequestRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetPkcs10Request", _args, null, null);
                return ((GetPkcs10RequestResponse)(base.EndInvoke("GetPkcs10Request", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetPkcs10Request(GetPkcs10RequestRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetPkcs10Request", _args, callback, asyncState);
            }
            
            GetPkcs10RequestResponse Device.EndGetPkcs10Request(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetPkcs10RequestResponse)(base.EndInvoke("GetPkcs10Request", _args, result)));
            }
            
            /// <summary>
            /// LoadCertificates. The certificate data rides inside the single request object.
            /// </summary>
            LoadCertificatesResponse Device.LoadCertificates(LoadCertificatesRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("LoadCertificates", _args, null, null);
                return ((LoadCertificatesResponse)(base.EndInvoke("LoadCertificates", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginLoadCertificates(LoadCertificatesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("LoadCertificates", _args, callback, asyncState);
            }
            
            LoadCertificatesResponse Device.EndLoadCertificates(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((LoadCertificatesResponse)(base.EndInvoke("LoadCertificates", _args, result)));
            }
            
            /// <summary>
            /// GetClientCertificateMode, followed by SetClientCertificateMode with the same shape.
            /// </summary>
            GetClientCertificateModeResponse Device.GetClientCertificateMode(GetClientCertificateModeRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetClientCertificateMode", _args, null, null);
                return ((GetClientCertificateModeResponse)(base.EndInvoke("GetClientCertificateMode", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetClientCertificateMode(GetClientCertificateModeRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetClientCertificateMode", _args, callback, asyncState);
            }
            
            GetClientCertificateModeResponse Device.EndGetClientCertificateMode(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetClientCertificateModeResponse)(base.EndInvoke("GetClientCertificateMode", _args, result)));
            }
            
            SetClientCertificateModeResponse Device.SetClientCertificateMode(SetClientCertificateModeRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetClientCertificateMode", _args, null, null);
                return ((SetClientCertificateModeResponse)(base.EndInvoke("SetClientCertificateMode", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetClientCertificateMode(SetClientCertificateModeRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetClientCertificateMode", _args, callback, asyncState);
            }
            
            SetClientCertificateModeResponse Device.EndSetClientCertificateMode(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetClientCertificateModeResponse)(base.EndInvoke("SetClientCertificateMode", _args, result)));
            }
            
            /// <summary>
            /// The request and response types carry a Device suffix while the string stays
            /// GetRelayOutputs. The name string follows the contract operation, not the CLR type
            /// names.
            /// </summary>
            GetRelayOutputsDeviceResponse Device.GetRelayOutputs(GetRelayOutputsDeviceRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetRelayOutputs", _args, null, null);
                return ((GetRelayOutputsDeviceResponse)(base.EndInvoke("GetRelayOutputs", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetRelayOutputs(GetRelayOutputsDeviceRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetRelayOutputs", _args, callback, asyncState);
            }
            
            GetRelayOutputsDeviceResponse Device.EndGetRelayOutputs(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetRelayOutputsDeviceResponse)(base.EndInvoke("GetRelayOutputs", _args, result)));
            }
            
            /// <summary>
            /// SetRelayOutputSettings, with the same Device-suffixed types and plain operation
            /// string.
            /// </summary>
            SetRelayOutputSettingsDeviceResponse Device.SetRelayOutputSettings(SetRelayOutputSettingsDeviceRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetRelayOutputSettings", _args, null, null);
                return ((SetRelayOutputSettingsDeviceResponse)(base.EndInvoke("SetRelayOutputSettings", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetRelayOutputSettings(SetRelayOutputSettingsDeviceRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetRelayOutputSettings", _args, callback, asyncState);
            }
            
            SetRelayOutputSettingsDeviceResponse Device.EndSetRelayOutputSettings(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetRelayOutputSettingsDeviceResponse)(base.EndInvoke("SetRelayOutputSettings", _args, result)));
            }
            
            /// <summary>
            /// SetRelayOutputState, the third relay operation using Device-suffixed types.
            /// </summary>
            SetRelayOutputStateDeviceResponse Device.SetRelayOutputState(SetRelayOutputStateDeviceRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetRelayOutputState", _args, null, null);
                return ((SetRelayOutputStateDeviceResponse)(base.EndInvoke("SetRelayOutputState", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetRelayOutputState(SetRelayOutputStateDeviceRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetRelayOutputState", _args, callback, asyncState);
            }
            
            SetRelayOutputStateDeviceResponse Device.EndSetRelayOutputState(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetRelayOutputStateDeviceResponse)(base.EndInvoke("SetRelayOutputState", _args, result)));
            }
            
            /// <summary>
            /// SendAuxiliaryCommand. The command content is carried in the request object.
            /// </summary>
            SendAuxiliaryCommandResponse Device.SendAuxiliaryCommand(SendAuxiliaryCommandRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SendAuxiliaryCommand", _args, null, null);
                return ((SendAuxiliaryCommandResponse)(base.EndInvoke("SendAuxiliaryCommand", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSendAuxiliaryCommand(SendAuxiliaryCommandRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SendAuxiliaryCommand", _args, callback, asyncState);
            }
            
            SendAuxiliaryCommandResponse Device.EndSendAuxiliaryCommand(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SendAuxiliaryCommandResponse)(base.EndInvoke("SendAuxiliaryCommand", _args, result)));
            }
            
            /// <summary>
            /// GetCACertificates, a distinct operation from GetCertificates, so its own name string
            /// is used throughout.
            /// </summary>
            GetCACertificatesResponse Device.GetCACertificates(GetCACertificatesRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetCACertificates", _args, null, null);
                return ((GetCACertificatesResponse)(base.EndInvoke("GetCACertificates", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetCACertificates(GetCACertificatesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetCACertificates", _args, callback, asyncState);
            }
            
            GetCACertificatesResponse Device.EndGetCACertificates(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetCACertificatesResponse)(base.EndInvoke("GetCACertificates", _args, result)));
            }
            
            /// <summary>
            /// LoadCertificateWithPrivateKey. The key material is inside the request object handed
            /// to BeginInvoke.
            /// </summary>
            LoadCertificateWithPrivateKeyResponse Device.LoadCertificateWithPrivateKey(LoadCertificateWithPrivateKeyRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("LoadCertificateWithPrivateKey", _args, null, null);
                return ((LoadCertificateWithPrivateKeyResponse)(base.EndInvoke("LoadCertificateWithPrivateKey", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginLoadCertificateWithPrivateKey(LoadCertificateWithPrivateKeyRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("LoadCertificateWithPrivateKey", _args, callback, asyncState);
            }
            
            LoadCertificateWithPrivateKeyResponse Device.EndLoadCertificateWithPrivateKey(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((LoadCertificateWithPrivateKeyResponse)(base.EndInvoke("LoadCertificateWithPrivateKey", _args, result)));
            }
            
            /// <summary>
            /// GetCertificateInformation, same begin-then-end shape.
            /// </summary>
            GetCertificateInformationResponse Device.GetCertificateInformation(GetCertificateInformationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetCertificateInformation", _args, null, null);
                return ((GetCertificateInformationResponse)(base.EndInvoke("GetCertificateInformation", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetCertificateInformation(GetCertificateInformationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetCertificateInformation", _args, callback, asyncState);
            }
            
            GetCertificateInformationResponse Device.EndGetCertificateInformation(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetCertificateInformationResponse)(base.EndInvoke("GetCertificateInformation", _args, result)));
            }
            
            /// <summary>
            /// LoadCACertificates.
            /// </summary>
            LoadCACertificatesResponse Device.LoadCACertificates(LoadCACertificatesRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("LoadCACertificates", _args, null, null);
                return ((LoadCACertificatesResponse)(base.EndInvoke("LoadCACertificates", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginLoadCACertificates(LoadCACertificatesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("LoadCACertificates", _args, callback, asyncState);
            }
            
            LoadCACertificatesResponse Device.EndLoadCACertificates(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((LoadCACertificatesResponse)(base.EndInvoke("LoadCACertificates", _args, result)));
            }
            
            /// <summary>
            /// CreateDot1XConfiguration opens the Dot1X block. Create, Set, Get, Get plural and
            /// Delete are five separate operation names.
            /// </summary>
            CreateDot1XConfigurationResponse Device.CreateDot1XConfiguration(CreateDot1XConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("CreateDot1XConfiguration", _args, null, null);
                return ((CreateDot1XConfigurationResponse)(base.EndInvoke("CreateDot1XConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginCreateDot1XConfiguration(CreateDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("CreateDot1XConfiguration", _args, callback, asyncState);
            }
            
            CreateDot1XConfigurationResponse Device.EndCreateDot1XConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CreateDot1XConfigurationResponse)(base.EndInvoke("CreateDot1XConfiguration", _args, result)));
            }
            
            SetDot1XConfigurationResponse Device.SetDot1XConfiguration(SetDot1XConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetDot1XConfiguration", _args, null, null);
                return ((SetDot1XConfigurationResponse)(base.EndInvoke("SetDot1XConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetDot1XConfiguration(SetDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetDot1XConfiguration", _args, callback, asyncState);
            }
            
            SetDot1XConfigurationResponse Device.EndSetDot1XConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetDot1XConfigurationResponse)(base.EndInvoke("SetDot1XConfiguration", _args, result)));
            }
            
            GetDot1XConfigurationResponse Device.GetDot1XConfiguration(GetDot1XConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetDot1XConfiguration", _args, null, null);
                return ((GetDot1XConfigurationResponse)(base.EndInvoke("GetDot1XConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetDot1XConfiguration(GetDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetDot1XConfiguration", _args, callback, asyncState);
            }
            
            GetDot1XConfigurationResponse Device.EndGetDot1XConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetDot1XConfigurationResponse)(base.EndInvoke("GetDot1XConfiguration", _args, result)));
            }
            
            /// <summary>
            /// GetDot1XConfigurations, plural, differs from GetDot1XConfiguration only by the final
            /// s. The two strings must be kept exact.
            /// </summary>
            GetDot1XConfigurationsResponse Device.GetDot1XConfigurations(GetDot1XConfigurationsRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetDot1XConfigurations", _args, null, null);
                return ((GetDot1XConfigurationsResponse)(base.EndInvoke("GetDot1XConfigurations", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetDot1XConfigurations(GetDot1XConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetDot1XConfigurations", _args, callback, asyncState);
            }
            
            GetDot1XConfigurationsResponse Device.EndGetDot1XConfigurations(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetDot1XConfigurationsResponse)(base.EndInvoke("GetDot1XConfigurations", _args, result)));
            }
            
            /// <summary>
            /// DeleteDot1XConfiguration.
            /// </summary>
            DeleteDot1XConfigurationResponse Device.DeleteDot1XConfiguration(DeleteDot1XConfigurationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("DeleteDot1XConfiguration", _args, null, null);
                return ((DeleteDot1XConfigurationResponse)(base.EndInvoke("DeleteDot1XConfiguration", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginDeleteDot1XConfiguration(DeleteDot1XConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("DeleteDot1XConfiguration", _args, callback, asyncState);
            }
            
            DeleteDot1XConfigurationResponse Device.EndDeleteDot1XConfiguration(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((DeleteDot1XConfigurationResponse)(base.EndInvoke("DeleteDot1XConfiguration", _args, result)));
            }
            
            /// <summary>
            /// GetDot11Capabilities, followed by GetDot11Status and ScanAvailableDot11Networks.
            /// </summary>
            GetDot11CapabilitiesResponse Device.GetDot11Capabilities(GetDot11CapabilitiesRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetDot11Capabilities", _args, null, null);
                return ((GetDot11CapabilitiesResponse)(base.EndInvoke("GetDot11Capabilities", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetDot11Capabilities(GetDot11CapabilitiesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetDot11Capabilities", _args, callback, asyncState);
            }
            
            GetDot11CapabilitiesResponse Device.EndGetDot11Capabilities(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetDot11CapabilitiesResponse)(base.EndInvoke("GetDot11Capabilities", _args, result)));
            }
            
            GetDot11StatusResponse Device.GetDot11Status(GetDot11StatusRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetDot11Status", _args, null, null);
                return ((GetDot11StatusResponse)(base.EndInvoke("GetDot11Status", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetDot11Status(GetDot11StatusRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetDot11Status", _args, callback, asyncState);
            }
            
            GetDot11StatusResponse Device.EndGetDot11Status(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetDot11StatusResponse)(base.EndInvoke("GetDot11Status", _args, result)));
            }
            
            /// <summary>
            /// ScanAvailableDot11Networks. Like the other synchronous members, it holds the calling
            /// thread until the reply arrives.
            /// </summary>
            ScanAvailableDot11NetworksResponse Device.ScanAvailableDot11Networks(ScanAvailableDot11NetworksRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("ScanAvailableDot11Networks", _args, null, null);
                return ((ScanAvailableDot11NetworksResponse)(base.EndInvoke("ScanAvailableDot11Networks", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginScanAvailableDot11Networks(ScanAvailableDot11NetworksRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("ScanAvailableDot11Networks", _args, callback, asyncState);
            }
            
            ScanAvailableDot11NetworksResponse Device.EndScanAvailableDot11Networks(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((ScanAvailableDot11NetworksResponse)(base.EndInvoke("ScanAvailableDot11Networks", _args, result)));
            }
            
            /// <summary>
            /// GetSystemUris, same shape.
            /// </summary>
            GetSystemUrisResponse Device.GetSystemUris(GetSystemUrisRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetSystemUris", _args, null, null);
                return ((GetSystemUrisResponse)(base.EndInvoke("GetSystemUris", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetSystemUris(GetSystemUrisRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetSystemUris", _args, callback, asyncState);
            }
            
            GetSystemUrisResponse Device.EndGetSystemUris(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetSystemUrisResponse)(base.EndInvoke("GetSystemUris", _args, result)));
            }
            
            /// <summary>
            /// StartFirmwareUpgrade. The response is returned once EndInvoke completes the call.
            /// </summary>
            StartFirmwareUpgradeResponse Device.StartFirmwareUpgrade(StartFirmwareUpgradeRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("StartFirmwareUpgrade", _args, null, null);
                return ((StartFirmwareUpgradeResponse)(base.EndInvoke("StartFirmwareUpgrade", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginStartFirmwareUpgrade(StartFirmwareUpgradeRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("StartFirmwareUpgrade", _args, callback, asyncState);
            }
            
            StartFirmwareUpgradeResponse Device.EndStartFirmwareUpgrade(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((StartFirmwareUpgradeResponse)(base.EndInvoke("StartFirmwareUpgrade", _args, result)));
            }
            
            /// <summary>
            /// StartSystemRestore, a separate operation name from RestoreSystem further down.
            /// </summary>
            StartSystemRestoreResponse Device.StartSystemRestore(StartSystemRestoreRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("StartSystemRestore", _args, null, null);
                return ((StartSystemRestoreResponse)(base.EndInvoke("StartSystemRestore", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginStartSystemRestore(StartSystemRestoreRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("StartSystemRestore", _args, callback, asyncState);
            }
            
            StartSystemRestoreResponse Device.EndStartSystemRestore(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((StartSystemRestoreResponse)(base.EndInvoke("StartSystemRestore", _args, result)));
            }
            
            /// <summary>
            /// SetRemoteDiscoveryMode.
            /// </summary>
            SetRemoteDiscoveryModeResponse Device.SetRemoteDiscoveryMode(SetRemoteDiscoveryModeRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetRemoteDiscoveryMode", _args, null, null);
                return ((SetRemoteDiscoveryModeResponse)(base.EndInvoke("SetRemoteDiscoveryMode", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetRemoteDiscoveryMode(SetRemoteDiscoveryModeRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetRemoteDiscoveryMode", _args, callback, asyncState);
            }
            
            SetRemoteDiscoveryModeResponse Device.EndSetRemoteDiscoveryMode(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetRemoteDiscoveryModeResponse)(base.EndInvoke("SetRemoteDiscoveryMode", _args, result)));
            }
            
            /// <summary>
            /// GetDPAddresses, paired with SetDPAddresses below.
            /// </summary>
            GetDPAddressesResponse Device.GetDPAddresses(GetDPAddressesRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetDPAddresses", _args, null, null);
                return ((GetDPAddressesResponse)(base.EndInvoke("GetDPAddresses", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetDPAddresses(GetDPAddressesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetDPAddresses", _args, callback, asyncState);
            }
            
            GetDPAddressesResponse Device.EndGetDPAddresses(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetDPAddressesResponse)(base.EndInvoke("GetDPAddresses", _args, result)));
            }
            
            SetDPAddressesResponse Device.SetDPAddresses(SetDPAddressesRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetDPAddresses", _args, null, null);
                return ((SetDPAddressesResponse)(base.EndInvoke("SetDPAddresses", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetDPAddresses(SetDPAddressesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetDPAddresses", _args, callback, asyncState);
            }
            
            SetDPAddressesResponse Device.EndSetDPAddresses(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetDPAddressesResponse)(base.EndInvoke("SetDPAddresses", _args, result)));
            }
            
            /// <summary>
            /// GetRemoteUser, paired with SetRemoteUser.
            /// </summary>
            GetRemoteUserResponse Device.GetRemoteUser(GetRemoteUserRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetRemoteUser", _args, null, null);
                return ((GetRemoteUserResponse)(base.EndInvoke("GetRemoteUser", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetRemoteUser(GetRemoteUserRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetRemoteUser", _args, callback, asyncState);
            }
            
            GetRemoteUserResponse Device.EndGetRemoteUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetRemoteUserResponse)(base.EndInvoke("GetRemoteUser", _args, result)));
            }
            
            SetRemoteUserResponse Device.SetRemoteUser(SetRemoteUserRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetRemoteUser", _args, null, null);
                return ((SetRemoteUserResponse)(base.EndInvoke("SetRemoteUser", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetRemoteUser(SetRemoteUserRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetRemoteUser", _args, callback, asyncState);
            }
            
            SetRemoteUserResponse Device.EndSetRemoteUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetRemoteUserResponse)(base.EndInvoke("SetRemoteUser", _args, result)));
            }
            
            /// <summary>
            /// GetUsers opens the user operations: CreateUsers, DeleteUsers and SetUser follow.
            /// </summary>
            GetUsersResponse Device.GetUsers(GetUsersRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetUsers", _args, null, null);
                return ((GetUsersResponse)(base.EndInvoke("GetUsers", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetUsers(GetUsersRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetUsers", _args, callback, asyncState);
            }
            
            GetUsersResponse Device.EndGetUsers(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetUsersResponse)(base.EndInvoke("GetUsers", _args, result)));
            }
            
            CreateUsersResponse Device.CreateUsers(CreateUsersRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("CreateUsers", _args, null, null);
                return ((CreateUsersResponse)(base.EndInvoke("CreateUsers", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginCreateUsers(CreateUsersRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("CreateUsers", _args, callback, asyncState);
            }
            
            CreateUsersResponse Device.EndCreateUsers(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((CreateUsersResponse)(base.EndInvoke("CreateUsers", _args, result)));
            }
            
            DeleteUsersResponse Device.DeleteUsers(DeleteUsersRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("DeleteUsers", _args, null, null);
                return ((DeleteUsersResponse)(base.EndInvoke("DeleteUsers", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginDeleteUsers(DeleteUsersRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("DeleteUsers", _args, callback, asyncState);
            }
            
            DeleteUsersResponse Device.EndDeleteUsers(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((DeleteUsersResponse)(base.EndInvoke("DeleteUsers", _args, result)));
            }
            
            /// <summary>
            /// SetUser, singular, is a different name string from the plural user operations.
            /// </summary>
            SetUserResponse Device.SetUser(SetUserRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetUser", _args, null, null);
                return ((SetUserResponse)(base.EndInvoke("SetUser", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetUser(SetUserRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetUser", _args, callback, asyncState);
            }
            
            SetUserResponse Device.EndSetUser(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetUserResponse)(base.EndInvoke("SetUser", _args, result)));
            }
            
            /// <summary>
            /// GetWsdlUrl.
            /// </summary>
            GetWsdlUrlResponse Device.GetWsdlUrl(GetWsdlUrlRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetWsdlUrl", _args, null, null);
                return ((GetWsdlUrlResponse)(base.EndInvoke("GetWsdlUrl", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetWsdlUrl(GetWsdlUrlRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetWsdlUrl", _args, callback, asyncState);
            }
            
            GetWsdlUrlResponse Device.EndGetWsdlUrl(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetWsdlUrlResponse)(base.EndInvoke("GetWsdlUrl", _args, result)));
            }
            
            /// <summary>
            /// DeviceClient.RestoreSystem reaches this member through base.Channel and blocks here
            /// until the reply arrives.
            /// </summary>
            RestoreSystemResponse Device.RestoreSystem(RestoreSystemRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("RestoreSystem", _args, null, null);
                return ((RestoreSystemResponse)(base.EndInvoke("RestoreSystem", new object[0], _result)));
            }
            
            /// <summary>
            /// Reached from DeviceClient.BeginRestoreSystem, and on the event-based path from
            /// OnBeginRestoreSystem via InvokeAsync. The callback passed in is then the one
            /// InvokeAsync supplied.
            /// </summary>
            System.IAsyncResult Device.BeginRestoreSystem(RestoreSystemRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("RestoreSystem", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Reached from EndRestoreSystem, and through OnEndRestoreSystem when the event-based
            /// path finishes the call.
            /// </summary>
            RestoreSystemResponse Device.EndRestoreSystem(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((RestoreSystemResponse)(base.EndInvoke("RestoreSystem", _args, result)));
            }
            
            /// <summary>
            /// GetSystemBackup, same begin-then-end shape.
            /// </summary>
            GetSystemBackupResponse Device.GetSystemBackup(GetSystemBackupRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetSystemBackup", _args, null, null);
                return ((GetSystemBackupResponse)(base.EndInvoke("GetSystemBackup", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetSystemBackup(GetSystemBackupRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetSystemBackup", _args, callback, asyncState);
            }
            
            GetSystemBackupResponse Device.EndGetSystemBackup(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetSystemBackupResponse)(base.EndInvoke("GetSystemBackup", _args, result)));
            }
            
            /// <summary>
            /// GetSystemLog.
            /// </summary>
            GetSystemLogResponse Device.GetSystemLog(GetSystemLogRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetSystemLog", _args, null, null);
                return ((GetSystemLogResponse)(base.EndInvoke("GetSystemLog", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetSystemLog(GetSystemLogRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetSystemLog", _args, callback, asyncState);
            }
            
            GetSystemLogResponse Device.EndGetSystemLog(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetSystemLogResponse)(base.EndInvoke("GetSystemLog", _args, result)));
            }
            
            /// <summary>
            /// GetSystemSupportInformation.
            /// </summary>
            GetSystemSupportInformationResponse Device.GetSystemSupportInformation(GetSystemSupportInformationRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetSystemSupportInformation", _args, null, null);
                return ((GetSystemSupportInformationResponse)(base.EndInvoke("GetSystemSupportInformation", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetSystemSupportInformation(GetSystemSupportInformationRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetSystemSupportInformation", _args, callback, asyncState);
            }
            
            GetSystemSupportInformationResponse Device.EndGetSystemSupportInformation(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetSystemSupportInformationResponse)(base.EndInvoke("GetSystemSupportInformation", _args, result)));
            }
            
            /// <summary>
            /// SetScopes, followed by AddScopes and RemoveScopes as separate operations.
            /// </summary>
            SetScopesResponse Device.SetScopes(SetScopesRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetScopes", _args, null, null);
                return ((SetScopesResponse)(base.EndInvoke("SetScopes", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetScopes(SetScopesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetScopes", _args, callback, asyncState);
            }
            
            SetScopesResponse Device.EndSetScopes(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetScopesResponse)(base.EndInvoke("SetScopes", _args, result)));
            }
            
            AddScopesResponse Device.AddScopes(AddScopesRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("AddScopes", _args, null, null);
                return ((AddScopesResponse)(base.EndInvoke("AddScopes", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginAddScopes(AddScopesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("AddScopes", _args, callback, asyncState);
            }
            
            AddScopesResponse Device.EndAddScopes(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((AddScopesResponse)(base.EndInvoke("AddScopes", _args, result)));
            }
            
            RemoveScopesResponse Device.RemoveScopes(RemoveScopesRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("RemoveScopes", _args, null, null);
                return ((RemoveScopesResponse)(base.EndInvoke("RemoveScopes", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginRemoveScopes(RemoveScopesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("RemoveScopes", _args, callback, asyncState);
            }
            
            RemoveScopesResponse Device.EndRemoveScopes(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((RemoveScopesResponse)(base.EndInvoke("RemoveScopes", _args, result)));
            }
            
            /// <summary>
            /// GetDiscoveryMode and SetDiscoveryMode are separate from the remote discovery-mode
            /// operations, with their own name strings.
            /// </summary>
            GetDiscoveryModeResponse Device.GetDiscoveryMode(GetDiscoveryModeRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetDiscoveryMode", _args, null, null);
                return ((GetDiscoveryModeResponse)(base.EndInvoke("GetDiscoveryMode", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetDiscoveryMode(GetDiscoveryModeRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetDiscoveryMode", _args, callback, asyncState);
            }
            
            GetDiscoveryModeResponse Device.EndGetDiscoveryMode(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetDiscoveryModeResponse)(base.EndInvoke("GetDiscoveryMode", _args, result)));
            }
            
            SetDiscoveryModeResponse Device.SetDiscoveryMode(SetDiscoveryModeRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetDiscoveryMode", _args, null, null);
                return ((SetDiscoveryModeResponse)(base.EndInvoke("SetDiscoveryMode", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetDiscoveryMode(SetDiscoveryModeRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetDiscoveryMode", _args, callback, asyncState);
            }
            
            SetDiscoveryModeResponse Device.EndSetDiscoveryMode(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetDiscoveryModeResponse)(base.EndInvoke("SetDiscoveryMode", _args, result)));
            }
            
            GetRemoteDiscoveryModeResponse Device.GetRemoteDiscoveryMode(GetRemoteDiscoveryModeRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetRemoteDiscoveryMode", _args, null, null);
                return ((GetRemoteDiscoveryModeResponse)(base.EndInvoke("GetRemoteDiscoveryMode", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetRemoteDiscoveryMode(GetRemoteDiscoveryModeRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetRemoteDiscoveryMode", _args, callback, asyncState);
            }
            
            GetRemoteDiscoveryModeResponse Device.EndGetRemoteDiscoveryMode(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetRemoteDiscoveryModeResponse)(base.EndInvoke("GetRemoteDiscoveryMode", _args, result)));
            }
            
            /// <summary>
            /// GetHostname, then SetHostname and SetHostnameFromDHCP.
            /// </summary>
            GetHostnameResponse Device.GetHostname(GetHostnameRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetHostname", _args, null, null);
                return ((GetHostnameResponse)(base.EndInvoke("GetHostname", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetHostname(GetHostnameRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetHostname", _args, callback, asyncState);
            }
            
            GetHostnameResponse Device.EndGetHostname(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetHostnameResponse)(base.EndInvoke("GetHostname", _args, result)));
            }
            
            SetHostnameResponse Device.SetHostname(SetHostnameRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetHostname", _args, null, null);
                return ((SetHostnameResponse)(base.EndInvoke("SetHostname", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetHostname(SetHostnameRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetHostname", _args, callback, asyncState);
            }
            
            SetHostnameResponse Device.EndSetHostname(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetHostnameResponse)(base.EndInvoke("SetHostname", _args, result)));
            }
            
            SetHostnameFromDHCPResponse Device.SetHostnameFromDHCP(SetHostnameFromDHCPRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetHostnameFromDHCP", _args, null, null);
                return ((SetHostnameFromDHCPResponse)(base.EndInvoke("SetHostnameFromDHCP", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetHostnameFromDHCP(SetHostnameFromDHCPRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetHostnameFromDHCP", _args, callback, asyncState);
            }
            
            SetHostnameFromDHCPResponse Device.EndSetHostnameFromDHCP(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetHostnameFromDHCPResponse)(base.EndInvoke("SetHostnameFromDHCP", _args, result)));
            }
            
            /// <summary>
            /// GetDNS and SetDNS, using the same shape.
            /// </summary>
            GetDNSResponse Device.GetDNS(GetDNSRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetDNS", _args, null, null);
                return ((GetDNSResponse)(base.EndInvoke("GetDNS", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetDNS(GetDNSRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetDNS", _args, callback, asyncState);
            }
            
            GetDNSResponse Device.EndGetDNS(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetDNSResponse)(base.EndInvoke("GetDNS", _args, result)));
            }
            
            SetDNSResponse Device.SetDNS(SetDNSRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetDNS", _args, null, null);
                return ((SetDNSResponse)(base.EndInvoke("SetDNS", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetDNS(SetDNSRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetDNS", _args, callback, asyncState);
            }
            
            SetDNSResponse Device.EndSetDNS(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetDNSResponse)(base.EndInvoke("SetDNS", _args, result)));
            }
            
            /// <summary>
            /// GetNTP and SetNTP.
            /// </summary>
            GetNTPResponse Device.GetNTP(GetNTPRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetNTP", _args, null, null);
                return ((GetNTPResponse)(base.EndInvoke("GetNTP", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetNTP(GetNTPRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetNTP", _args, callback, asyncState);
            }
            
            GetNTPResponse Device.EndGetNTP(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetNTPResponse)(base.EndInvoke("GetNTP", _args, result)));
            }
            
            SetNTPResponse Device.SetNTP(SetNTPRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetNTP", _args, null, null);
                return ((SetNTPResponse)(base.EndInvoke("SetNTP", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetNTP(SetNTPRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetNTP", _args, callback, asyncState);
            }
            
            SetNTPResponse Device.EndSetNTP(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetNTPResponse)(base.EndInvoke("SetNTP", _args, result)));
            }
            
            /// <summary>
            /// GetDynamicDNS and SetDynamicDNS.
            /// </summary>
            GetDynamicDNSResponse Device.GetDynamicDNS(GetDynamicDNSRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetDynamicDNS", _args, null, null);
                return ((GetDynamicDNSResponse)(base.EndInvoke("GetDynamicDNS", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetDynamicDNS(GetDynamicDNSRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetDynamicDNS", _args, callback, asyncState);
            }
            
            GetDynamicDNSResponse Device.EndGetDynamicDNS(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetDynamicDNSResponse)(base.EndInvoke("GetDynamicDNS", _args, result)));
            }
            
            SetDynamicDNSResponse Device.SetDynamicDNS(SetDynamicDNSRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("SetDynamicDNS", _args, null, null);
                return ((SetDynamicDNSResponse)(base.EndInvoke("SetDynamicDNS", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginSetDynamicDNS(SetDynamicDNSRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("SetDynamicDNS", _args, callback, asyncState);
            }
            
            SetDynamicDNSResponse Device.EndSetDynamicDNS(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((SetDynamicDNSResponse)(base.EndInvoke("SetDynamicDNS", _args, result)));
            }
            
            /// <summary>
            /// GetNetworkInterfaces, the last operation, with the same blocking begin-then-end
            /// pattern.
            /// </summary>
            GetNetworkInterfacesResponse Device.GetNetworkInterfaces(GetNetworkInterfacesRequest request) {
                object[] _args = new object[] { request };
                System.IAsyncResult _result = base.BeginInvoke("GetNetworkInterfaces", _args, null, null);
                return ((GetNetworkInterfacesResponse)(base.EndInvoke("GetNetworkInterfaces", new object[0], _result)));
            }
            
            System.IAsyncResult Device.BeginGetNetworkInterfaces(GetNetworkInterfacesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[] { request };
                return base.BeginInvoke("GetNetworkInterfaces", _args, callback, asyncState);
            }
            
            /// <summary>
            /// Ends the GetNetworkInterfaces call by name, with the empty array for out values, and
            /// casts the result to the response type.
            /// </summary>
            GetNetworkInterfacesResponse Device.EndGetNetworkInterfaces(System.IAsyncResult result) {
                object[] _args = new object[0];
                return ((GetNetworkInterfacesResponse)(base.EndInvoke("GetNetworkInterfaces", _args, result)));
            }
        }
    }
}
