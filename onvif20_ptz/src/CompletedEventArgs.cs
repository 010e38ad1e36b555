namespace onvif20_ptz {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetServiceCapabilitiesPtzCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetServiceCapabilitiesPtzResponse> {
        
        public GetServiceCapabilitiesPtzCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetNodesCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetNodesResponse> {
        
        public GetNodesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetNodeCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetNodeResponse> {
        
        public GetNodeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetConfigurationCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetConfigurationResponse> {
        
        public GetConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetConfigurationsCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetConfigurationsResponse> {
        
        public GetConfigurationsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetConfigurationCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<SetConfigurationResponse> {
        
        public SetConfigurationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetConfigurationOptionsCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetConfigurationOptionsResponse> {
        
        public GetConfigurationOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SendAuxiliaryCommandCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<SendAuxiliaryCommandResponse> {
        
        public SendAuxiliaryCommandCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetPresetsCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetPresetsResponse> {
        
        public GetPresetsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetPresetCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<SetPresetResponse> {
        
        public SetPresetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RemovePresetCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<RemovePresetResponse> {
        
        public RemovePresetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GotoPresetCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GotoPresetResponse> {
        
        public GotoPresetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GotoHomePositionCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GotoHomePositionResponse> {
        
        public GotoHomePositionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SetHomePositionCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<SetHomePositionResponse> {
        
        public SetHomePositionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class ContinuousMoveCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<ContinuousMoveResponse> {
        
        public ContinuousMoveCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RelativeMoveCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<RelativeMoveResponse> {
        
        public RelativeMoveCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class GetStatusCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<GetStatusResponse> {
        
        public GetStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class AbsoluteMoveCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<AbsoluteMoveResponse> {
        
        public AbsoluteMoveCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class StopCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<StopResponse> {
        
        public StopCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
}
