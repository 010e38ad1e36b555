namespace onvif10_deviceio {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetServiceCapabilitiesDeviceIOCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetServiceCapabilitiesDeviceIOResponse> {
        
        public GetServiceCapabilitiesDeviceIOCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetRelayOutputOptionsCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetRelayOutputOptionsResponse> {
        
        public GetRelayOutputOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioSourcesDeviceIOCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetAudioSourcesDeviceIOResponse> {
        
        public GetAudioSourcesDeviceIOCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioOutputsDeviceIOCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetAudioOutputsDeviceIOResponse> {
        
        public GetAudioOutputsDeviceIOCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetVideoSourcesDeviceIOCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetVideoSourcesDeviceIOResponse> {
        
        public GetVideoSourcesDeviceIOCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetVideoOutputsCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetVideoOutputsResponse> {
        
        public GetVideoOutputsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetVideoSourceConfigurationDeviceIOCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetVideoSourceConfigurationDeviceIOResponse> {
        
        public GetVideoSourceConfigurationDeviceIOCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetVideoOutputConfigurationCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetVideoOutputConfigurationResponse> {
        
        public GetVideoOutputConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioSourceConfigurationDeviceIOCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetAudioSourceConfigurationDeviceIOResponse> {
        
        public GetAudioSourceConfigurationDeviceIOCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioOutputConfigurationDeviceIOCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetAudioOutputConfigurationDeviceIOResponse> {
        
        public GetAudioOutputConfigurationDeviceIOCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetVideoSourceConfigurationDeviceIOCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<SetVideoSourceConfigurationDeviceIOResponse> {
        
        public SetVideoSourceConfigurationDeviceIOCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetVideoOutputConfigurationCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<SetVideoOutputConfigurationResponse> {
        
        public SetVideoOutputConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetAudioSourceConfigurationDeviceIOCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<SetAudioSourceConfigurationDeviceIOResponse> {
        
        public SetAudioSourceConfigurationDeviceIOCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetAudioOutputConfigurationCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<SetAudioOutputConfigurationResponse> {
        
        public SetAudioOutputConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetVideoSourceConfigurationOptionsDeviceIOCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetVideoSourceConfigurationOptionsDeviceIOResponse> {
        
        public GetVideoSourceConfigurationOptionsDeviceIOCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetVideoOutputConfigurationOptionsCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetVideoOutputConfigurationOptionsResponse> {
        
        public GetVideoOutputConfigurationOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioSourceConfigurationOptionsDeviceIOCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetAudioSourceConfigurationOptionsDeviceIOResponse> {
        
        public GetAudioSourceConfigurationOptionsDeviceIOCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetAudioOutputConfigurationOptionsDeviceIOCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetAudioOutputConfigurationOptionsDeviceIOResponse> {
        
        public GetAudioOutputConfigurationOptionsDeviceIOCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetRelayOutputsDeviceIOCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetRelayOutputsDeviceIOResponse> {
        
        public GetRelayOutputsDeviceIOCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetRelayOutputSettingsDeviceIOCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<SetRelayOutputSettingsDeviceIOResponse> {
        
        public SetRelayOutputSettingsDeviceIOCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetRelayOutputStateDeviceIOCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<SetRelayOutputStateDeviceIOResponse> {
        
        public SetRelayOutputStateDeviceIOCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
}
