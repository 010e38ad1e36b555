namespace Renmevik.Network.Onvif.WebService {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetNetworkInterfacesCompletedEventArgs : OnvifCompletedEventArgs<SetNetworkInterfacesResponse> {
        
        public SetNetworkInterfacesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetNetworkProtocolsCompletedEventArgs : OnvifCompletedEventArgs<GetNetworkProtocolsResponse> {
        
        public GetNetworkProtocolsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetNetworkProtocolsCompletedEventArgs : OnvifCompletedEventArgs<SetNetworkProtocolsResponse> {
        
        public SetNetworkProtocolsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetNetworkDefaultGatewayCompletedEventArgs : OnvifCompletedEventArgs<GetNetworkDefaultGatewayResponse> {
        
        public GetNetworkDefaultGatewayCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetNetworkDefaultGatewayCompletedEventArgs : OnvifCompletedEventArgs<SetNetworkDefaultGatewayResponse> {
        
        public SetNetworkDefaultGatewayCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetZeroConfigurationCompletedEventArgs : OnvifCompletedEventArgs<GetZeroConfigurationResponse> {
        
        public GetZeroConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetZeroConfigurationCompletedEventArgs : OnvifCompletedEventArgs<SetZeroConfigurationResponse> {
        
        public SetZeroConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetIPAddressFilterCompletedEventArgs : OnvifCompletedEventArgs<GetIPAddressFilterResponse> {
        
        public GetIPAddressFilterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetIPAddressFilterCompletedEventArgs : OnvifCompletedEventArgs<SetIPAddressFilterResponse> {
        
        public SetIPAddressFilterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class AddIPAddressFilterCompletedEventArgs : OnvifCompletedEventArgs<AddIPAddressFilterResponse> {
        
        public AddIPAddressFilterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RemoveIPAddressFilterCompletedEventArgs : OnvifCompletedEventArgs<RemoveIPAddressFilterResponse> {
        
        public RemoveIPAddressFilterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAccessPolicyCompletedEventArgs : OnvifCompletedEventArgs<GetAccessPolicyResponse> {
        
        public GetAccessPolicyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetAccessPolicyCompletedEventArgs : OnvifCompletedEventArgs<SetAccessPolicyResponse> {
        
        public SetAccessPolicyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class CreateCertificateCompletedEventArgs : OnvifCompletedEventArgs<CreateCertificateResponse> {
        
        public CreateCertificateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCertificatesCompletedEventArgs : OnvifCompletedEventArgs<GetCertificatesResponse> {
        
        public GetCertificatesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCertificatesStatusCompletedEventArgs : OnvifCompletedEventArgs<GetCertificatesStatusResponse> {
        
        public GetCertificatesStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetCertificatesStatusCompletedEventArgs : OnvifCompletedEventArgs<SetCertificatesStatusResponse> {
        
        public SetCertificatesStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class DeleteCertificatesCompletedEventArgs : OnvifCompletedEventArgs<DeleteCertificatesResponse> {
        
        public DeleteCertificatesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetPkcs10RequestCompletedEventArgs : OnvifCompletedEventArgs<GetPkcs10RequestResponse> {
        
        public GetPkcs10RequestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class LoadCertificatesCompletedEventArgs : OnvifCompletedEventArgs<LoadCertificatesResponse> {
        
        public LoadCertificatesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetClientCertificateModeCompletedEventArgs : OnvifCompletedEventArgs<GetClientCertificateModeResponse> {
        
        public GetClientCertificateModeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetClientCertificateModeCompletedEventArgs : OnvifCompletedEventArgs<SetClientCertificateModeResponse> {
        
        public SetClientCertificateModeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetRelayOutputsDeviceCompletedEventArgs : OnvifCompletedEventArgs<GetRelayOutputsDeviceResponse> {
        
        public GetRelayOutputsDeviceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetRelayOutputSettingsDeviceCompletedEventArgs : OnvifCompletedEventArgs<SetRelayOutputSettingsDeviceResponse> {
        
        public SetRelayOutputSettingsDeviceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetRelayOutputStateDeviceCompletedEventArgs : OnvifCompletedEventArgs<SetRelayOutputStateDeviceResponse> {
        
        public SetRelayOutputStateDeviceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SendAuxiliaryCommandCompletedEventArgs : OnvifCompletedEventArgs<SendAuxiliaryCommandResponse> {
        
        public SendAuxiliaryCommandCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCACertificatesCompletedEventArgs : OnvifCompletedEventArgs<GetCACertificatesResponse> {
        
        public GetCACertificatesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class LoadCertificateWithPrivateKeyCompletedEventArgs : OnvifCompletedEventArgs<LoadCertificateWithPrivateKeyResponse> {
        
        public LoadCertificateWithPrivateKeyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCertificateInformationCompletedEventArgs : OnvifCompletedEventArgs<GetCertificateInformationResponse> {
        
        public GetCertificateInformationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class LoadCACertificatesCompletedEventArgs : OnvifCompletedEventArgs<LoadCACertificatesResponse> {
        
        public LoadCACertificatesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class CreateDot1XConfigurationCompletedEventArgs : OnvifCompletedEventArgs<CreateDot1XConfigurationResponse> {
        
        public CreateDot1XConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetDot1XConfigurationCompletedEventArgs : OnvifCompletedEventArgs<SetDot1XConfigurationResponse> {
        
        public SetDot1XConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetDot1XConfigurationCompletedEventArgs : OnvifCompletedEventArgs<GetDot1XConfigurationResponse> {
        
        public GetDot1XConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetDot1XConfigurationsCompletedEventArgs : OnvifCompletedEventArgs<GetDot1XConfigurationsResponse> {
        
        public GetDot1XConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class DeleteDot1XConfigurationCompletedEventArgs : OnvifCompletedEventArgs<DeleteDot1XConfigurationResponse> {
        
        public DeleteDot1XConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetDot11CapabilitiesCompletedEventArgs : OnvifCompletedEventArgs<GetDot11CapabilitiesResponse> {
        
        public GetDot11CapabilitiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetDot11StatusCompletedEventArgs : OnvifCompletedEventArgs<GetDot11StatusResponse> {
        
        public GetDot11StatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class ScanAvailableDot11NetworksCompletedEventArgs : OnvifCompletedEventArgs<ScanAvailableDot11NetworksResponse> {
        
        public ScanAvailableDot11NetworksCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetSystemUrisCompletedEventArgs : OnvifCompletedEventArgs<GetSystemUrisResponse> {
        
        public GetSystemUrisCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class StartFirmwareUpgradeCompletedEventArgs : OnvifCompletedEventArgs<StartFirmwareUpgradeResponse> {
        
        public StartFirmwareUpgradeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class StartSystemRestoreCompletedEventArgs : OnvifCompletedEventArgs<StartSystemRestoreResponse> {
        
        public StartSystemRestoreCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCapabilitiesCompletedEventArgs : OnvifCompletedEventArgs<GetCapabilitiesResponse> {
        
        public GetCapabilitiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetEndpointReferenceCompletedEventArgs : OnvifCompletedEventArgs<GetEndpointReferenceResponse> {
        
        public GetEndpointReferenceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetScopesCompletedEventArgs : OnvifCompletedEventArgs<GetScopesResponse> {
        
        public GetScopesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetDeviceInformationCompletedEventArgs : OnvifCompletedEventArgs<GetDeviceInformationResponse> {
        
        public GetDeviceInformationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetSystemDateAndTimeCompletedEventArgs : OnvifCompletedEventArgs<GetSystemDateAndTimeResponse> {
        
        public GetSystemDateAndTimeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetRemoteDiscoveryModeCompletedEventArgs : OnvifCompletedEventArgs<SetRemoteDiscoveryModeResponse> {
        
        public SetRemoteDiscoveryModeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetDPAddressesCompletedEventArgs : OnvifCompletedEventArgs<GetDPAddressesResponse> {
        
        public GetDPAddressesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetDPAddressesCompletedEventArgs : OnvifCompletedEventArgs<SetDPAddressesResponse> {
        
        public SetDPAddressesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetRemoteUserCompletedEventArgs : OnvifCompletedEventArgs<GetRemoteUserResponse> {
        
        public GetRemoteUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetRemoteUserCompletedEventArgs : OnvifCompletedEventArgs<SetRemoteUserResponse> {
        
        public SetRemoteUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetUsersCompletedEventArgs : OnvifCompletedEventArgs<GetUsersResponse> {
        
        public GetUsersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class CreateUsersCompletedEventArgs : OnvifCompletedEventArgs<CreateUsersResponse> {
        
        public CreateUsersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class DeleteUsersCompletedEventArgs : OnvifCompletedEventArgs<DeleteUsersResponse> {
        
        public DeleteUsersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetUserCompletedEventArgs : OnvifCompletedEventArgs<SetUserResponse> {
        
        public SetUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetWsdlUrlCompletedEventArgs : OnvifCompletedEventArgs<GetWsdlUrlResponse> {
        
        public GetWsdlUrlCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RestoreSystemCompletedEventArgs : OnvifCompletedEventArgs<RestoreSystemResponse> {
        
        public RestoreSystemCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetSystemBackupCompletedEventArgs : OnvifCompletedEventArgs<GetSystemBackupResponse> {
        
        public GetSystemBackupCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetSystemLogCompletedEventArgs : OnvifCompletedEventArgs<GetSystemLogResponse> {
        
        public GetSystemLogCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetSystemSupportInformationCompletedEventArgs : OnvifCompletedEventArgs<GetSystemSupportInformationResponse> {
        
        public GetSystemSupportInformationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetScopesCompletedEventArgs : OnvifCompletedEventArgs<SetScopesResponse> {
        
        public SetScopesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class AddScopesCompletedEventArgs : OnvifCompletedEventArgs<AddScopesResponse> {
        
        public AddScopesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RemoveScopesCompletedEventArgs : OnvifCompletedEventArgs<RemoveScopesResponse> {
        
        public RemoveScopesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetDiscoveryModeCompletedEventArgs : OnvifCompletedEventArgs<GetDiscoveryModeResponse> {
        
        public GetDiscoveryModeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetDiscoveryModeCompletedEventArgs : OnvifCompletedEventArgs<SetDiscoveryModeResponse> {
        
        public SetDiscoveryModeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetRemoteDiscoveryModeCompletedEventArgs : OnvifCompletedEventArgs<GetRemoteDiscoveryModeResponse> {
        
        public GetRemoteDiscoveryModeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetHostnameCompletedEventArgs : OnvifCompletedEventArgs<GetHostnameResponse> {
        
        public GetHostnameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetHostnameCompletedEventArgs : OnvifCompletedEventArgs<SetHostnameResponse> {
        
        public SetHostnameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetHostnameFromDHCPCompletedEventArgs : OnvifCompletedEventArgs<SetHostnameFromDHCPResponse> {
        
        public SetHostnameFromDHCPCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetDNSCompletedEventArgs : OnvifCompletedEventArgs<GetDNSResponse> {
        
        public GetDNSCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetDNSCompletedEventArgs : OnvifCompletedEventArgs<SetDNSResponse> {
        
        public SetDNSCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetNTPCompletedEventArgs : OnvifCompletedEventArgs<GetNTPResponse> {
        
        public GetNTPCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetNTPCompletedEventArgs : OnvifCompletedEventArgs<SetNTPResponse> {
        
        public SetNTPCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetDynamicDNSCompletedEventArgs : OnvifCompletedEventArgs<GetDynamicDNSResponse> {
        
        public GetDynamicDNSCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetDynamicDNSCompletedEventArgs : OnvifCompletedEventArgs<SetDynamicDNSResponse> {
        
        public SetDynamicDNSCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetNetworkInterfacesCompletedEventArgs : OnvifCompletedEventArgs<GetNetworkInterfacesResponse> {
        
        public GetNetworkInterfacesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RemoveVideoAnalyticsConfigurationCompletedEventArgs : OnvifCompletedEventArgs<RemoveVideoAnalyticsConfigurationResponse> {
        
        public RemoveVideoAnalyticsConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class AddMetadataConfigurationCompletedEventArgs : OnvifCompletedEventArgs<AddMetadataConfigurationResponse> {
        
        public AddMetadataConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RemoveMetadataConfigurationCompletedEventArgs : OnvifCompletedEventArgs<RemoveMetadataConfigurationResponse> {
        
        public RemoveMetadataConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class AddAudioOutputConfigurationCompletedEventArgs : OnvifCompletedEventArgs<AddAudioOutputConfigurationResponse> {
        
        public AddAudioOutputConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RemoveAudioOutputConfigurationCompletedEventArgs : OnvifCompletedEventArgs<RemoveAudioOutputConfigurationResponse> {
        
        public RemoveAudioOutputConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class AddAudioDecoderConfigurationCompletedEventArgs : OnvifCompletedEventArgs<AddAudioDecoderConfigurationResponse> {
        
        public AddAudioDecoderConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RemoveAudioDecoderConfigurationCompletedEventArgs : OnvifCompletedEventArgs<RemoveAudioDecoderConfigurationResponse> {
        
        public RemoveAudioDecoderConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class DeleteProfileCompletedEventArgs : OnvifCompletedEventArgs<DeleteProfileResponse> {
        
        public DeleteProfileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetVideoSourceConfigurationsMediaCompletedEventArgs : OnvifCompletedEventArgs<GetVideoSourceConfigurationsMediaResponse> {
        
        public GetVideoSourceConfigurationsMediaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetVideoEncoderConfigurationsCompletedEventArgs : OnvifCompletedEventArgs<GetVideoEncoderConfigurationsResponse> {
        
        public GetVideoEncoderConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioSourceConfigurationsMediaCompletedEventArgs : OnvifCompletedEventArgs<GetAudioSourceConfigurationsMediaResponse> {
        
        public GetAudioSourceConfigurationsMediaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioEncoderConfigurationsCompletedEventArgs : OnvifCompletedEventArgs<GetAudioEncoderConfigurationsResponse> {
        
        public GetAudioEncoderConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetVideoAnalyticsConfigurationsCompletedEventArgs : OnvifCompletedEventArgs<GetVideoAnalyticsConfigurationsResponse> {
        
        public GetVideoAnalyticsConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetMetadataConfigurationsCompletedEventArgs : OnvifCompletedEventArgs<GetMetadataConfigurationsResponse> {
        
        public GetMetadataConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioOutputConfigurationsMediaCompletedEventArgs : OnvifCompletedEventArgs<GetAudioOutputConfigurationsMediaResponse> {
        
        public GetAudioOutputConfigurationsMediaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioDecoderConfigurationsCompletedEventArgs : OnvifCompletedEventArgs<GetAudioDecoderConfigurationsResponse> {
        
        public GetAudioDecoderConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetVideoSourceConfigurationMediaCompletedEventArgs : OnvifCompletedEventArgs<GetVideoSourceConfigurationMediaResponse> {
        
        public GetVideoSourceConfigurationMediaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetVideoEncoderConfigurationCompletedEventArgs : OnvifCompletedEventArgs<GetVideoEncoderConfigurationResponse> {
        
        public GetVideoEncoderConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioSourceConfigurationMediaCompletedEventArgs : OnvifCompletedEventArgs<GetAudioSourceConfigurationMediaResponse> {
        
        public GetAudioSourceConfigurationMediaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioEncoderConfigurationCompletedEventArgs : OnvifCompletedEventArgs<GetAudioEncoderConfigurationResponse> {
        
        public GetAudioEncoderConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetVideoAnalyticsConfigurationCompletedEventArgs : OnvifCompletedEventArgs<GetVideoAnalyticsConfigurationResponse> {
        
        public GetVideoAnalyticsConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetMetadataConfigurationCompletedEventArgs : OnvifCompletedEventArgs<GetMetadataConfigurationResponse> {
        
        public GetMetadataConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioOutputConfigurationMediaCompletedEventArgs : OnvifCompletedEventArgs<GetAudioOutputConfigurationMediaResponse> {
        
        public GetAudioOutputConfigurationMediaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioDecoderConfigurationCompletedEventArgs : OnvifCompletedEventArgs<GetAudioDecoderConfigurationResponse> {
        
        public GetAudioDecoderConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCompatibleVideoEncoderConfigurationsCompletedEventArgs : OnvifCompletedEventArgs<GetCompatibleVideoEncoderConfigurationsResponse> {
        
        public GetCompatibleVideoEncoderConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCompatibleVideoSourceConfigurationsCompletedEventArgs : OnvifCompletedEventArgs<GetCompatibleVideoSourceConfigurationsResponse> {
        
        public GetCompatibleVideoSourceConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCompatibleAudioEncoderConfigurationsCompletedEventArgs : OnvifCompletedEventArgs<GetCompatibleAudioEncoderConfigurationsResponse> {
        
        public GetCompatibleAudioEncoderConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCompatibleAudioSourceConfigurationsCompletedEventArgs : OnvifCompletedEventArgs<GetCompatibleAudioSourceConfigurationsResponse> {
        
        public GetCompatibleAudioSourceConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCompatibleVideoAnalyticsConfigurationsCompletedEventArgs : OnvifCompletedEventArgs<GetCompatibleVideoAnalyticsConfigurationsResponse> {
        
        public GetCompatibleVideoAnalyticsConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCompatibleMetadataConfigurationsCompletedEventArgs : OnvifCompletedEventArgs<GetCompatibleMetadataConfigurationsResponse> {
        
        public GetCompatibleMetadataConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCompatibleAudioOutputConfigurationsCompletedEventArgs : OnvifCompletedEventArgs<GetCompatibleAudioOutputConfigurationsResponse> {
        
        public GetCompatibleAudioOutputConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetCompatibleAudioDecoderConfigurationsCompletedEventArgs : OnvifCompletedEventArgs<GetCompatibleAudioDecoderConfigurationsResponse> {
        
        public GetCompatibleAudioDecoderConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetVideoSourceConfigurationMediaCompletedEventArgs : OnvifCompletedEventArgs<SetVideoSourceConfigurationMediaResponse> {
        
        public SetVideoSourceConfigurationMediaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetVideoEncoderConfigurationCompletedEventArgs : OnvifCompletedEventArgs<SetVideoEncoderConfigurationResponse> {
        
        public SetVideoEncoderConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetAudioSourceConfigurationMediaCompletedEventArgs : OnvifCompletedEventArgs<SetAudioSourceConfigurationMediaResponse> {
        
        public SetAudioSourceConfigurationMediaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetAudioEncoderConfigurationCompletedEventArgs : OnvifCompletedEventArgs<SetAudioEncoderConfigurationResponse> {
        
        public SetAudioEncoderConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetVideoAnalyticsConfigurationCompletedEventArgs : OnvifCompletedEventArgs<SetVideoAnalyticsConfigurationResponse> {
        
        public SetVideoAnalyticsConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetMetadataConfigurationCompletedEventArgs : OnvifCompletedEventArgs<SetMetadataConfigurationResponse> {
        
        public SetMetadataConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetAudioOutputConfigurationCompletedEventArgs : OnvifCompletedEventArgs<SetAudioOutputConfigurationResponse> {
        
        public SetAudioOutputConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetAudioDecoderConfigurationCompletedEventArgs : OnvifCompletedEventArgs<SetAudioDecoderConfigurationResponse> {
        
        public SetAudioDecoderConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetVideoSourceConfigurationOptionsMediaCompletedEventArgs : OnvifCompletedEventArgs<GetVideoSourceConfigurationOptionsMediaResponse> {
        
        public GetVideoSourceConfigurationOptionsMediaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetVideoEncoderConfigurationOptionsCompletedEventArgs : OnvifCompletedEventArgs<GetVideoEncoderConfigurationOptionsResponse> {
        
        public GetVideoEncoderConfigurationOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioSourceConfigurationOptionsMediaCompletedEventArgs : OnvifCompletedEventArgs<GetAudioSourceConfigurationOptionsMediaResponse> {
        
        public GetAudioSourceConfigurationOptionsMediaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioEncoderConfigurationOptionsCompletedEventArgs : OnvifCompletedEventArgs<GetAudioEncoderConfigurationOptionsResponse> {
        
        public GetAudioEncoderConfigurationOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetMetadataConfigurationOptionsCompletedEventArgs : OnvifCompletedEventArgs<GetMetadataConfigurationOptionsResponse> {
        
        public GetMetadataConfigurationOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioOutputConfigurationOptionsMediaCompletedEventArgs : OnvifCompletedEventArgs<GetAudioOutputConfigurationOptionsMediaResponse> {
        
        public GetAudioOutputConfigurationOptionsMediaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioDecoderConfigurationOptionsCompletedEventArgs : OnvifCompletedEventArgs<GetAudioDecoderConfigurationOptionsResponse> {
        
        public GetAudioDecoderConfigurationOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetGuaranteedNumberOfVideoEncoderInstancesCompletedEventArgs : OnvifCompletedEventArgs<GetGuaranteedNumberOfVideoEncoderInstancesResponse> {
        
        public GetGuaranteedNumberOfVideoEncoderInstancesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetStreamUriCompletedEventArgs : OnvifCompletedEventArgs<GetStreamUriResponse> {
        
        public GetStreamUriCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class StartMulticastStreamingCompletedEventArgs : OnvifCompletedEventArgs<StartMulticastStreamingResponse> {
        
        public StartMulticastStreamingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class StopMulticastStreamingCompletedEventArgs : OnvifCompletedEventArgs<StopMulticastStreamingResponse> {
        
        public StopMulticastStreamingCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetSynchronizationPointCompletedEventArgs : OnvifCompletedEventArgs<SetSynchronizationPointResponse> {
        
        public SetSynchronizationPointCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetSnapshotUriCompletedEventArgs : OnvifCompletedEventArgs<GetSnapshotUriResponse> {
        
        public GetSnapshotUriCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetProfilesCompletedEventArgs : OnvifCompletedEventArgs<GetProfilesResponse> {
        
        public GetProfilesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class AddVideoSourceConfigurationCompletedEventArgs : OnvifCompletedEventArgs<AddVideoSourceConfigurationResponse> {
        
        public AddVideoSourceConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RemoveVideoSourceConfigurationCompletedEventArgs : OnvifCompletedEventArgs<RemoveVideoSourceConfigurationResponse> {
        
        public RemoveVideoSourceConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class AddAudioEncoderConfigurationCompletedEventArgs : OnvifCompletedEventArgs<AddAudioEncoderConfigurationResponse> {
        
        public AddAudioEncoderConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RemoveAudioEncoderConfigurationCompletedEventArgs : OnvifCompletedEventArgs<RemoveAudioEncoderConfigurationResponse> {
        
        public RemoveAudioEncoderConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class AddAudioSourceConfigurationCompletedEventArgs : OnvifCompletedEventArgs<AddAudioSourceConfigurationResponse> {
        
        public AddAudioSourceConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RemoveAudioSourceConfigurationCompletedEventArgs : OnvifCompletedEventArgs<RemoveAudioSourceConfigurationResponse> {
        
        public RemoveAudioSourceConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class AddPTZConfigurationCompletedEventArgs : OnvifCompletedEventArgs<AddPTZConfigurationResponse> {
        
        public AddPTZConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RemovePTZConfigurationCompletedEventArgs : OnvifCompletedEventArgs<RemovePTZConfigurationResponse> {
        
        public RemovePTZConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class AddVideoAnalyticsConfigurationCompletedEventArgs : OnvifCompletedEventArgs<AddVideoAnalyticsConfigurationResponse> {
        
        public AddVideoAnalyticsConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
}
