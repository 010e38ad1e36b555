#pragma warning disable 1591

namespace wsn_bw_2 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class PausableSubscriptionManagerClient : System.ServiceModel.ClientBase<PausableSubscriptionManager>, PausableSubscriptionManager {
        
        private System.ServiceModel.ClientBase<PausableSubscriptionManager>.BeginOperationDelegate onBeginRenewDelegate;

        private System.ServiceModel.ClientBase<PausableSubscriptionManager>.EndOperationDelegate onEndRenewDelegate;

        private System.Threading.SendOrPostCallback onRenewCompletedDelegate;

        private System.ServiceModel.ClientBase<PausableSubscriptionManager>.BeginOperationDelegate onBeginUnsubscribeDelegate;

        private System.ServiceModel.ClientBase<PausableSubscriptionManager>.EndOperationDelegate onEndUnsubscribeDelegate;

        private System.Threading.SendOrPostCallback onUnsubscribeCompletedDelegate;

        private System.ServiceModel.ClientBase<PausableSubscriptionManager>.BeginOperationDelegate onBeginPauseSubscriptionDelegate;

        private System.ServiceModel.ClientBase<PausableSubscriptionManager>.EndOperationDelegate onEndPauseSubscriptionDelegate;

        private System.Threading.SendOrPostCallback onPauseSubscriptionCompletedDelegate;

        private System.ServiceModel.ClientBase<PausableSubscriptionManager>.BeginOperationDelegate onBeginResumeSubscriptionDelegate;

        private System.ServiceModel.ClientBase<PausableSubscriptionManager>.EndOperationDelegate onEndResumeSubscriptionDelegate;

        private System.Threading.SendOrPostCallback onResumeSubscriptionCompletedDelegate;

        /// <remarks/>
        public PausableSubscriptionManagerClient() {
        }

#if !NETCOREAPP
        // ClientBase on .NET has no endpoint-configuration constructors (there is no app.config), so
        // these three build only where it has them.
        /// <remarks/>
        public PausableSubscriptionManagerClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        /// <remarks/>
        public PausableSubscriptionManagerClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        /// <remarks/>
        public PausableSubscriptionManagerClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
#endif

        /// <remarks/>
        public PausableSubscriptionManagerClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        /// <remarks/>
        public event System.EventHandler<RenewCompletedEventArgs1> RenewCompleted;

        /// <remarks/>
        public event System.EventHandler<UnsubscribeCompletedEventArgs1> UnsubscribeCompleted;

        /// <remarks/>
        public event System.EventHandler<PauseSubscriptionCompletedEventArgs> PauseSubscriptionCompleted;

        /// <remarks/>
        public event System.EventHandler<ResumeSubscriptionCompletedEventArgs> ResumeSubscriptionCompleted;

        /// <remarks/>
        public RenewResponse Renew(RenewRequest request) {
            return base.Channel.Renew(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRenew(RenewRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRenew(request, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RenewResponse EndRenew(System.IAsyncResult result) {
            return base.Channel.EndRenew(result);
        }
        
        private System.IAsyncResult OnBeginRenew(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RenewRequest inValue0 = ((RenewRequest)(inValues[0]));
            return this.BeginRenew(inValue0, callback, asyncState);
        }
        
        private object[] OnEndRenew(System.IAsyncResult result) {
            RenewResponse retVal = this.EndRenew(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRenewCompleted(object state) {
            if ((this.RenewCompleted != null)) {
                System.ServiceModel.ClientBase<PausableSubscriptionManager>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PausableSubscriptionManager>.InvokeAsyncCompletedEventArgs)(state));
                this.RenewCompleted(this, new RenewCompletedEventArgs1(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void RenewAsync(RenewRequest request) {
            this.RenewAsync(request, null);
        }

        /// <remarks/>
        public void RenewAsync(RenewRequest request, object userState) {
            if ((this.onBeginRenewDelegate == null)) {
                this.onBeginRenewDelegate = new System.ServiceModel.ClientBase<PausableSubscriptionManager>.BeginOperationDelegate(this.OnBeginRenew);
            }
            if ((this.onEndRenewDelegate == null)) {
                this.onEndRenewDelegate = new System.ServiceModel.ClientBase<PausableSubscriptionManager>.EndOperationDelegate(this.OnEndRenew);
            }
            if ((this.onRenewCompletedDelegate == null)) {
                this.onRenewCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRenewCompleted);
            }
            base.InvokeAsync(this.onBeginRenewDelegate, new object[] {
                        request}, this.onEndRenewDelegate, this.onRenewCompletedDelegate, userState);
        }

        /// <remarks/>
        public UnsubscribeResponse Unsubscribe(UnsubscribeRequest request) {
            return base.Channel.Unsubscribe(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUnsubscribe(UnsubscribeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUnsubscribe(request, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public UnsubscribeResponse EndUnsubscribe(System.IAsyncResult result) {
            return base.Channel.EndUnsubscribe(result);
        }
        
        private System.IAsyncResult OnBeginUnsubscribe(object[] inValues, System.AsyncCallback callback, object asyncState) {
            UnsubscribeRequest inValue0 = ((UnsubscribeRequest)(inValues[0]));
            return this.BeginUnsubscribe(inValue0, callback, asyncState);
        }
        
        private object[] OnEndUnsubscribe(System.IAsyncResult result) {
            UnsubscribeResponse retVal = this.EndUnsubscribe(result);
            return new object[] {
                    retVal};
        }
        
        private void OnUnsubscribeCompleted(object state) {
            if ((this.UnsubscribeCompleted != null)) {
                System.ServiceModel.ClientBase<PausableSubscriptionManager>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PausableSubscriptionManager>.InvokeAsyncCompletedEventArgs)(state));
                this.UnsubscribeCompleted(this, new UnsubscribeCompletedEventArgs1(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void UnsubscribeAsync(UnsubscribeRequest request) {
            this.UnsubscribeAsync(request, null);
        }

        /// <remarks/>
        public void UnsubscribeAsync(UnsubscribeRequest request, object userState) {
            if ((this.onBeginUnsubscribeDelegate == null)) {
                this.onBeginUnsubscribeDelegate = new System.ServiceModel.ClientBase<PausableSubscriptionManager>.BeginOperationDelegate(this.OnBeginUnsubscribe);
            }
            if ((this.onEndUnsubscribeDelegate == null)) {
                this.onEndUnsubscribeDelegate = new System.ServiceModel.ClientBase<PausableSubscriptionManager>.EndOperationDelegate(this.OnEndUnsubscribe);
            }
            if ((this.onUnsubscribeCompletedDelegate == null)) {
                this.onUnsubscribeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUnsubscribeCompleted);
            }
            base.InvokeAsync(this.onBeginUnsubscribeDelegate, new object[] {
                        request}, this.onEndUnsubscribeDelegate, this.onUnsubscribeCompletedDelegate, userState);
        }

        /// <remarks/>
        public PauseSubscriptionResponse PauseSubscription(PauseSubscriptionRequest request) {
            return base.Channel.PauseSubscription(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginPauseSubscription(PauseSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPauseSubscription(request, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PauseSubscriptionResponse EndPauseSubscription(System.IAsyncResult result) {
            return base.Channel.EndPauseSubscription(result);
        }
        
        private System.IAsyncResult OnBeginPauseSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            PauseSubscriptionRequest inValue0 = ((PauseSubscriptionRequest)(inValues[0]));
            return this.BeginPauseSubscription(inValue0, callback, asyncState);
        }
        
        private object[] OnEndPauseSubscription(System.IAsyncResult result) {
            PauseSubscriptionResponse retVal = this.EndPauseSubscription(result);
            return new object[] {
                    retVal};
        }
        
        private void OnPauseSubscriptionCompleted(object state) {
            if ((this.PauseSubscriptionCompleted != null)) {
                System.ServiceModel.ClientBase<PausableSubscriptionManager>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PausableSubscriptionManager>.InvokeAsyncCompletedEventArgs)(state));
                this.PauseSubscriptionCompleted(this, new PauseSubscriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void PauseSubscriptionAsync(PauseSubscriptionRequest request) {
            this.PauseSubscriptionAsync(request, null);
        }

        /// <remarks/>
        public void PauseSubscriptionAsync(PauseSubscriptionRequest request, object userState) {
            if ((this.onBeginPauseSubscriptionDelegate == null)) {
                this.onBeginPauseSubscriptionDelegate = new System.ServiceModel.ClientBase<PausableSubscriptionManager>.BeginOperationDelegate(this.OnBeginPauseSubscription);
            }
            if ((this.onEndPauseSubscriptionDelegate == null)) {
                this.onEndPauseSubscriptionDelegate = new System.ServiceModel.ClientBase<PausableSubscriptionManager>.EndOperationDelegate(this.OnEndPauseSubscription);
            }
            if ((this.onPauseSubscriptionCompletedDelegate == null)) {
                this.onPauseSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPauseSubscriptionCompleted);
            }
            base.InvokeAsync(this.onBeginPauseSubscriptionDelegate, new object[] {
                        request}, this.onEndPauseSubscriptionDelegate, this.onPauseSubscriptionCompletedDelegate, userState);
        }

        /// <remarks/>
        public ResumeSubscriptionResponse ResumeSubscription(ResumeSubscriptionRequest request) {
            return base.Channel.ResumeSubscription(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginResumeSubscription(ResumeSubscriptionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginResumeSubscription(request, callback, asyncState);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ResumeSubscriptionResponse EndResumeSubscription(System.IAsyncResult result) {
            return base.Channel.EndResumeSubscription(result);
        }
        
        private System.IAsyncResult OnBeginResumeSubscription(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ResumeSubscriptionRequest inValue0 = ((ResumeSubscriptionRequest)(inValues[0]));
            return this.BeginResumeSubscription(inValue0, callback, asyncState);
        }
        
        private object[] OnEndResumeSubscription(System.IAsyncResult result) {
            ResumeSubscriptionResponse retVal = this.EndResumeSubscription(result);
            return new object[] {
                    retVal};
        }
        
        private void OnResumeSubscriptionCompleted(object state) {
            if ((this.ResumeSubscriptionCompleted != null)) {
                System.ServiceModel.ClientBase<PausableSubscriptionManager>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PausableSubscriptionManager>.InvokeAsyncCompletedEventArgs)(state));
                this.ResumeSubscriptionCompleted(this, new ResumeSubscriptionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void ResumeSubscriptionAsync(ResumeSubscriptionRequest request) {
            this.ResumeSubscriptionAsync(request, null);
        }

        /// <remarks/>
        public void ResumeSubscriptionAsync(ResumeSubscriptionRequest request, object userState) {
            if ((this.onBeginResumeSubscriptionDelegate == null)) {
                this.onBeginResumeSubscriptionDelegate = new System.ServiceModel.ClientBase<PausableSubscriptionManager>.BeginOperationDelegate(this.OnBeginResumeSubscription);
            }
            if ((this.onEndResumeSubscriptionDelegate == null)) {
                this.onEndResumeSubscriptionDelegate = new System.ServiceModel.ClientBase<PausableSubscriptionManager>.EndOperationDelegate(this.OnEndResumeSubscription);
            }
            if ((this.onResumeSubscriptionCompletedDelegate == null)) {
                this.onResumeSubscriptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResumeSubscriptionCompleted);
            }
            base.InvokeAsync(this.onBeginResumeSubscriptionDelegate, new object[] {
                        request}, this.onEndResumeSubscriptionDelegate, this.onResumeSubscriptionCompletedDelegate, userState);
        }
    }
}

#pragma warning restore 1591
