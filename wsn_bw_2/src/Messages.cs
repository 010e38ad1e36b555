namespace wsn_bw_2 {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreatePullPoint", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class CreatePullPointRequest {
        
        public CreatePullPointRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CreatePullPointResponse", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class CreatePullPointResponse {
        
        public CreatePullPointResponse() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Subscribe", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class SubscribeRequest {
        
        public SubscribeRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SubscribeResponse", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class SubscribeResponse {
        
        public SubscribeResponse() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCurrentMessage", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class GetCurrentMessageRequest {
        
        public GetCurrentMessageRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetCurrentMessageResponse", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class GetCurrentMessageResponse {
        
        public GetCurrentMessageResponse() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Renew", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class RenewRequest {
        
        public RenewRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="RenewResponse", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class RenewResponse {
        
        public RenewResponse() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Unsubscribe", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class UnsubscribeRequest {
        
        public UnsubscribeRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UnsubscribeResponse", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class UnsubscribeResponse {
        
        public UnsubscribeResponse() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PauseSubscription", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class PauseSubscriptionRequest {
        
        public PauseSubscriptionRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PauseSubscriptionResponse", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class PauseSubscriptionResponse {
        
        public PauseSubscriptionResponse() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ResumeSubscription", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class ResumeSubscriptionRequest {
        
        public ResumeSubscriptionRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ResumeSubscriptionResponse", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class ResumeSubscriptionResponse {
        
        public ResumeSubscriptionResponse() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMessages", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class GetMessagesRequest {
        
        public GetMessagesRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetMessagesResponse", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class GetMessagesResponse {
        
        public GetMessagesResponse() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DestroyPullPoint", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class DestroyPullPointRequest {
        
        public DestroyPullPointRequest() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DestroyPullPointResponse", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class DestroyPullPointResponse {
        
        public DestroyPullPointResponse() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="Notify", WrapperNamespace="http://docs.oasis-open.org/wsn/b-2", IsWrapped=true)]
    public partial class Notify {
        
        public Notify() {
        }
    }
    
}
