namespace wsn_bw_2 {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RenewCompletedEventArgs1 : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<RenewResponse> {
        
        public RenewCompletedEventArgs1(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class UnsubscribeCompletedEventArgs1 : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<UnsubscribeResponse> {
        
        public UnsubscribeCompletedEventArgs1(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class PauseSubscriptionCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<PauseSubscriptionResponse> {
        
        public PauseSubscriptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class ResumeSubscriptionCompletedEventArgs : Renmevik.Network.Onvif.WebService.OnvifCompletedEventArgs<ResumeSubscriptionResponse> {
        
        public ResumeSubscriptionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(results, exception, cancelled, userState) {
        }
    }
    
}
