namespace onvif20_ptz {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class PTZClient : System.ServiceModel.ClientBase<PTZ>, PTZ {
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginGetServiceCapabilitiesDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndGetServiceCapabilitiesDelegate;
        private System.Threading.SendOrPostCallback onGetServiceCapabilitiesCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginGetNodesDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndGetNodesDelegate;
        private System.Threading.SendOrPostCallback onGetNodesCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginGetNodeDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndGetNodeDelegate;
        private System.Threading.SendOrPostCallback onGetNodeCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginGetConfigurationDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndGetConfigurationDelegate;
        private System.Threading.SendOrPostCallback onGetConfigurationCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginGetConfigurationsDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndGetConfigurationsDelegate;
        private System.Threading.SendOrPostCallback onGetConfigurationsCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginSetConfigurationDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndSetConfigurationDelegate;
        private System.Threading.SendOrPostCallback onSetConfigurationCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginGetConfigurationOptionsDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndGetConfigurationOptionsDelegate;
        private System.Threading.SendOrPostCallback onGetConfigurationOptionsCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginSendAuxiliaryCommandDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndSendAuxiliaryCommandDelegate;
        private System.Threading.SendOrPostCallback onSendAuxiliaryCommandCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginGetPresetsDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndGetPresetsDelegate;
        private System.Threading.SendOrPostCallback onGetPresetsCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginSetPresetDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndSetPresetDelegate;
        private System.Threading.SendOrPostCallback onSetPresetCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginRemovePresetDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndRemovePresetDelegate;
        private System.Threading.SendOrPostCallback onRemovePresetCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginGotoPresetDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndGotoPresetDelegate;
        private System.Threading.SendOrPostCallback onGotoPresetCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginGotoHomePositionDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndGotoHomePositionDelegate;
        private System.Threading.SendOrPostCallback onGotoHomePositionCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginSetHomePositionDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndSetHomePositionDelegate;
        private System.Threading.SendOrPostCallback onSetHomePositionCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginContinuousMoveDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndContinuousMoveDelegate;
        private System.Threading.SendOrPostCallback onContinuousMoveCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginRelativeMoveDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndRelativeMoveDelegate;
        private System.Threading.SendOrPostCallback onRelativeMoveCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginGetStatusDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndGetStatusDelegate;
        private System.Threading.SendOrPostCallback onGetStatusCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginAbsoluteMoveDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndAbsoluteMoveDelegate;
        private System.Threading.SendOrPostCallback onAbsoluteMoveCompletedDelegate;
        private System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate onBeginStopDelegate;
        private System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate onEndStopDelegate;
        private System.Threading.SendOrPostCallback onStopCompletedDelegate;
        public PTZClient() {
        }
#if !NETCOREAPP
        // ClientBase on .NET has no endpoint-configuration constructors (there is no app.config), so
        // these three build only where it has them.
        public PTZClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        public PTZClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public PTZClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
#endif
        public PTZClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        public event System.EventHandler<GetServiceCapabilitiesPtzCompletedEventArgs> GetServiceCapabilitiesCompleted;

        public event System.EventHandler<GetNodesCompletedEventArgs> GetNodesCompleted;

        public event System.EventHandler<GetNodeCompletedEventArgs> GetNodeCompleted;

        public event System.EventHandler<GetConfigurationCompletedEventArgs> GetConfigurationCompleted;

        public event System.EventHandler<GetConfigurationsCompletedEventArgs> GetConfigurationsCompleted;

        public event System.EventHandler<SetConfigurationCompletedEventArgs> SetConfigurationCompleted;

        public event System.EventHandler<GetConfigurationOptionsCompletedEventArgs> GetConfigurationOptionsCompleted;

        public event System.EventHandler<SendAuxiliaryCommandCompletedEventArgs> SendAuxiliaryCommandCompleted;

        public event System.EventHandler<GetPresetsCompletedEventArgs> GetPresetsCompleted;

        public event System.EventHandler<SetPresetCompletedEventArgs> SetPresetCompleted;

        public event System.EventHandler<RemovePresetCompletedEventArgs> RemovePresetCompleted;

        public event System.EventHandler<GotoPresetCompletedEventArgs> GotoPresetCompleted;

        public event System.EventHandler<GotoHomePositionCompletedEventArgs> GotoHomePositionCompleted;

        public event System.EventHandler<SetHomePositionCompletedEventArgs> SetHomePositionCompleted;

        public event System.EventHandler<ContinuousMoveCompletedEventArgs> ContinuousMoveCompleted;

        public event System.EventHandler<RelativeMoveCompletedEventArgs> RelativeMoveCompleted;

        public event System.EventHandler<GetStatusCompletedEventArgs> GetStatusCompleted;

        public event System.EventHandler<AbsoluteMoveCompletedEventArgs> AbsoluteMoveCompleted;

        public event System.EventHandler<StopCompletedEventArgs> StopCompleted;

        public GetServiceCapabilitiesPtzResponse GetServiceCapabilities(GetServiceCapabilitiesPtzRequest request) {
            return base.Channel.GetServiceCapabilities(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetServiceCapabilities(GetServiceCapabilitiesPtzRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServiceCapabilities(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetServiceCapabilitiesPtzResponse EndGetServiceCapabilities(System.IAsyncResult result) {
            return base.Channel.EndGetServiceCapabilities(result);
        }
        
        private System.IAsyncResult OnBeginGetServiceCapabilities(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetServiceCapabilitiesPtzRequest request = ((GetServiceCapabilitiesPtzRequest)(inValues[0]));
            return this.BeginGetServiceCapabilities(request, callback, asyncState);
        }
        
        private object[] OnEndGetServiceCapabilities(System.IAsyncResult result) {
            GetServiceCapabilitiesPtzResponse retVal = this.EndGetServiceCapabilities(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetServiceCapabilitiesCompleted(object state) {
            if ((this.GetServiceCapabilitiesCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.GetServiceCapabilitiesCompleted(this, new GetServiceCapabilitiesPtzCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetServiceCapabilitiesAsync(GetServiceCapabilitiesPtzRequest request) {
            this.GetServiceCapabilitiesAsync(request, null);
        }
        
        public void GetServiceCapabilitiesAsync(GetServiceCapabilitiesPtzRequest request, object userState) {
            if ((this.onBeginGetServiceCapabilitiesDelegate == null)) {
                this.onBeginGetServiceCapabilitiesDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginGetServiceCapabilities);
            }
            if ((this.onEndGetServiceCapabilitiesDelegate == null)) {
                this.onEndGetServiceCapabilitiesDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndGetServiceCapabilities);
            }
            if ((this.onGetServiceCapabilitiesCompletedDelegate == null)) {
                this.onGetServiceCapabilitiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetServiceCapabilitiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetServiceCapabilitiesDelegate, new object[] {
                        request}, this.onEndGetServiceCapabilitiesDelegate, this.onGetServiceCapabilitiesCompletedDelegate, userState);
        }
        
        public GetNodesResponse GetNodes(GetNodesRequest request) {
            return base.Channel.GetNodes(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetNodes(GetNodesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNodes(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetNodesResponse EndGetNodes(System.IAsyncResult result) {
            return base.Channel.EndGetNodes(result);
        }
        
        private System.IAsyncResult OnBeginGetNodes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetNodesRequest request = ((GetNodesRequest)(inValues[0]));
            return this.BeginGetNodes(request, callback, asyncState);
        }
        
        private object[] OnEndGetNodes(System.IAsyncResult result) {
            GetNodesResponse retVal = this.EndGetNodes(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetNodesCompleted(object state) {
            if ((this.GetNodesCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.GetNodesCompleted(this, new GetNodesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetNodesAsync(GetNodesRequest request) {
            this.GetNodesAsync(request, null);
        }
        
        public void GetNodesAsync(GetNodesRequest request, object userState) {
            if ((this.onBeginGetNodesDelegate == null)) {
                this.onBeginGetNodesDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginGetNodes);
            }
            if ((this.onEndGetNodesDelegate == null)) {
                this.onEndGetNodesDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndGetNodes);
            }
            if ((this.onGetNodesCompletedDelegate == null)) {
                this.onGetNodesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNodesCompleted);
            }
            base.InvokeAsync(this.onBeginGetNodesDelegate, new object[] {
                        request}, this.onEndGetNodesDelegate, this.onGetNodesCompletedDelegate, userState);
        }
        
        public GetNodeResponse GetNode(GetNodeRequest request) {
            return base.Channel.GetNode(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetNode(GetNodeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNode(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetNodeResponse EndGetNode(System.IAsyncResult result) {
            return base.Channel.EndGetNode(result);
        }
        
        private System.IAsyncResult OnBeginGetNode(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetNodeRequest request = ((GetNodeRequest)(inValues[0]));
            return this.BeginGetNode(request, callback, asyncState);
        }
        
        private object[] OnEndGetNode(System.IAsyncResult result) {
            GetNodeResponse retVal = this.EndGetNode(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetNodeCompleted(object state) {
            if ((this.GetNodeCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.GetNodeCompleted(this, new GetNodeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetNodeAsync(GetNodeRequest request) {
            this.GetNodeAsync(request, null);
        }
        
        public void GetNodeAsync(GetNodeRequest request, object userState) {
            if ((this.onBeginGetNodeDelegate == null)) {
                this.onBeginGetNodeDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginGetNode);
            }
            if ((this.onEndGetNodeDelegate == null)) {
                this.onEndGetNodeDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndGetNode);
            }
            if ((this.onGetNodeCompletedDelegate == null)) {
                this.onGetNodeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNodeCompleted);
            }
            base.InvokeAsync(this.onBeginGetNodeDelegate, new object[] {
                        request}, this.onEndGetNodeDelegate, this.onGetNodeCompletedDelegate, userState);
        }
        
        public GetConfigurationResponse GetConfiguration(GetConfigurationRequest request) {
            return base.Channel.GetConfiguration(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetConfiguration(GetConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetConfiguration(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetConfigurationResponse EndGetConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginGetConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetConfigurationRequest request = ((GetConfigurationRequest)(inValues[0]));
            return this.BeginGetConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndGetConfiguration(System.IAsyncResult result) {
            GetConfigurationResponse retVal = this.EndGetConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetConfigurationCompleted(object state) {
            if ((this.GetConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.GetConfigurationCompleted(this, new GetConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetConfigurationAsync(GetConfigurationRequest request) {
            this.GetConfigurationAsync(request, null);
        }
        
        public void GetConfigurationAsync(GetConfigurationRequest request, object userState) {
            if ((this.onBeginGetConfigurationDelegate == null)) {
                this.onBeginGetConfigurationDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginGetConfiguration);
            }
            if ((this.onEndGetConfigurationDelegate == null)) {
                this.onEndGetConfigurationDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndGetConfiguration);
            }
            if ((this.onGetConfigurationCompletedDelegate == null)) {
                this.onGetConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetConfigurationDelegate, new object[] {
                        request}, this.onEndGetConfigurationDelegate, this.onGetConfigurationCompletedDelegate, userState);
        }
        
        public GetConfigurationsResponse GetConfigurations(GetConfigurationsRequest request) {
            return base.Channel.GetConfigurations(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetConfigurations(GetConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetConfigurations(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetConfigurationsResponse EndGetConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetConfigurations(result);
        }
        
        private System.IAsyncResult OnBeginGetConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetConfigurationsRequest request = ((GetConfigurationsRequest)(inValues[0]));
            return this.BeginGetConfigurations(request, callback, asyncState);
        }
        
        private object[] OnEndGetConfigurations(System.IAsyncResult result) {
            GetConfigurationsResponse retVal = this.EndGetConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetConfigurationsCompleted(object state) {
            if ((this.GetConfigurationsCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.GetConfigurationsCompleted(this, new GetConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetConfigurationsAsync(GetConfigurationsRequest request) {
            this.GetConfigurationsAsync(request, null);
        }
        
        public void GetConfigurationsAsync(GetConfigurationsRequest request, object userState) {
            if ((this.onBeginGetConfigurationsDelegate == null)) {
                this.onBeginGetConfigurationsDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginGetConfigurations);
            }
            if ((this.onEndGetConfigurationsDelegate == null)) {
                this.onEndGetConfigurationsDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndGetConfigurations);
            }
            if ((this.onGetConfigurationsCompletedDelegate == null)) {
                this.onGetConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetConfigurationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetConfigurationsDelegate, new object[] {
                        request}, this.onEndGetConfigurationsDelegate, this.onGetConfigurationsCompletedDelegate, userState);
        }
        
        public SetConfigurationResponse SetConfiguration(SetConfigurationRequest request) {
            return base.Channel.SetConfiguration(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetConfiguration(SetConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetConfiguration(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetConfigurationResponse EndSetConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginSetConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetConfigurationRequest request = ((SetConfigurationRequest)(inValues[0]));
            return this.BeginSetConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndSetConfiguration(System.IAsyncResult result) {
            SetConfigurationResponse retVal = this.EndSetConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetConfigurationCompleted(object state) {
            if ((this.SetConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.SetConfigurationCompleted(this, new SetConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetConfigurationAsync(SetConfigurationRequest request) {
            this.SetConfigurationAsync(request, null);
        }
        
        public void SetConfigurationAsync(SetConfigurationRequest request, object userState) {
            if ((this.onBeginSetConfigurationDelegate == null)) {
                this.onBeginSetConfigurationDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginSetConfiguration);
            }
            if ((this.onEndSetConfigurationDelegate == null)) {
                this.onEndSetConfigurationDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndSetConfiguration);
            }
            if ((this.onSetConfigurationCompletedDelegate == null)) {
                this.onSetConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginSetConfigurationDelegate, new object[] {
                        request}, this.onEndSetConfigurationDelegate, this.onSetConfigurationCompletedDelegate, userState);
        }
        
        public GetConfigurationOptionsResponse GetConfigurationOptions(GetConfigurationOptionsRequest request) {
            return base.Channel.GetConfigurationOptions(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetConfigurationOptions(GetConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetConfigurationOptions(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetConfigurationOptionsResponse EndGetConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetConfigurationOptions(result);
        }
        
        private System.IAsyncResult OnBeginGetConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetConfigurationOptionsRequest request = ((GetConfigurationOptionsRequest)(inValues[0]));
            return this.BeginGetConfigurationOptions(request, callback, asyncState);
        }
        
        private object[] OnEndGetConfigurationOptions(System.IAsyncResult result) {
            GetConfigurationOptionsResponse retVal = this.EndGetConfigurationOptions(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetConfigurationOptionsCompleted(object state) {
            if ((this.GetConfigurationOptionsCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.GetConfigurationOptionsCompleted(this, new GetConfigurationOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetConfigurationOptionsAsync(GetConfigurationOptionsRequest request) {
            this.GetConfigurationOptionsAsync(request, null);
        }
        
        public void GetConfigurationOptionsAsync(GetConfigurationOptionsRequest request, object userState) {
            if ((this.onBeginGetConfigurationOptionsDelegate == null)) {
                this.onBeginGetConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginGetConfigurationOptions);
            }
            if ((this.onEndGetConfigurationOptionsDelegate == null)) {
                this.onEndGetConfigurationOptionsDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndGetConfigurationOptions);
            }
            if ((this.onGetConfigurationOptionsCompletedDelegate == null)) {
                this.onGetConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetConfigurationOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetConfigurationOptionsDelegate, new object[] {
                        request}, this.onEndGetConfigurationOptionsDelegate, this.onGetConfigurationOptionsCompletedDelegate, userState);
        }
        
        public SendAuxiliaryCommandResponse SendAuxiliaryCommand(SendAuxiliaryCommandRequest request) {
            return base.Channel.SendAuxiliaryCommand(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSendAuxiliaryCommand(SendAuxiliaryCommandRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSendAuxiliaryCommand(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SendAuxiliaryCommandResponse EndSendAuxiliaryCommand(System.IAsyncResult result) {
            return base.Channel.EndSendAuxiliaryCommand(result);
        }
        
        private System.IAsyncResult OnBeginSendAuxiliaryCommand(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SendAuxiliaryCommandRequest request = ((SendAuxiliaryCommandRequest)(inValues[0]));
            return this.BeginSendAuxiliaryCommand(request, callback, asyncState);
        }
        
        private object[] OnEndSendAuxiliaryCommand(System.IAsyncResult result) {
            SendAuxiliaryCommandResponse retVal = this.EndSendAuxiliaryCommand(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSendAuxiliaryCommandCompleted(object state) {
            if ((this.SendAuxiliaryCommandCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.SendAuxiliaryCommandCompleted(this, new SendAuxiliaryCommandCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SendAuxiliaryCommandAsync(SendAuxiliaryCommandRequest request) {
            this.SendAuxiliaryCommandAsync(request, null);
        }
        
        public void SendAuxiliaryCommandAsync(SendAuxiliaryCommandRequest request, object userState) {
            if ((this.onBeginSendAuxiliaryCommandDelegate == null)) {
                this.onBeginSendAuxiliaryCommandDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginSendAuxiliaryCommand);
            }
            if ((this.onEndSendAuxiliaryCommandDelegate == null)) {
                this.onEndSendAuxiliaryCommandDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndSendAuxiliaryCommand);
            }
            if ((this.onSendAuxiliaryCommandCompletedDelegate == null)) {
                this.onSendAuxiliaryCommandCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSendAuxiliaryCommandCompleted);
            }
            base.InvokeAsync(this.onBeginSendAuxiliaryCommandDelegate, new object[] {
                        request}, this.onEndSendAuxiliaryCommandDelegate, this.onSendAuxiliaryCommandCompletedDelegate, userState);
        }
        
        public GetPresetsResponse GetPresets(GetPresetsRequest request) {
            return base.Channel.GetPresets(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPresets(GetPresetsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPresets(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetPresetsResponse EndGetPresets(System.IAsyncResult result) {
            return base.Channel.EndGetPresets(result);
        }
        
        private System.IAsyncResult OnBeginGetPresets(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetPresetsRequest request = ((GetPresetsRequest)(inValues[0]));
            return this.BeginGetPresets(request, callback, asyncState);
        }
        
        private object[] OnEndGetPresets(System.IAsyncResult result) {
            GetPresetsResponse retVal = this.EndGetPresets(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPresetsCompleted(object state) {
            if ((this.GetPresetsCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPresetsCompleted(this, new GetPresetsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPresetsAsync(GetPresetsRequest request) {
            this.GetPresetsAsync(request, null);
        }
        
        public void GetPresetsAsync(GetPresetsRequest request, object userState) {
            if ((this.onBeginGetPresetsDelegate == null)) {
                this.onBeginGetPresetsDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginGetPresets);
            }
            if ((this.onEndGetPresetsDelegate == null)) {
                this.onEndGetPresetsDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndGetPresets);
            }
            if ((this.onGetPresetsCompletedDelegate == null)) {
                this.onGetPresetsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPresetsCompleted);
            }
            base.InvokeAsync(this.onBeginGetPresetsDelegate, new object[] {
                        request}, this.onEndGetPresetsDelegate, this.onGetPresetsCompletedDelegate, userState);
        }
        
        public SetPresetResponse SetPreset(SetPresetRequest request) {
            return base.Channel.SetPreset(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetPreset(SetPresetRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetPreset(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetPresetResponse EndSetPreset(System.IAsyncResult result) {
            return base.Channel.EndSetPreset(result);
        }
        
        private System.IAsyncResult OnBeginSetPreset(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetPresetRequest request = ((SetPresetRequest)(inValues[0]));
            return this.BeginSetPreset(request, callback, asyncState);
        }
        
        private object[] OnEndSetPreset(System.IAsyncResult result) {
            SetPresetResponse retVal = this.EndSetPreset(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetPresetCompleted(object state) {
            if ((this.SetPresetCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.SetPresetCompleted(this, new SetPresetCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetPresetAsync(SetPresetRequest request) {
            this.SetPresetAsync(request, null);
        }
        
        public void SetPresetAsync(SetPresetRequest request, object userState) {
            if ((this.onBeginSetPresetDelegate == null)) {
                this.onBeginSetPresetDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginSetPreset);
            }
            if ((this.onEndSetPresetDelegate == null)) {
                this.onEndSetPresetDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndSetPreset);
            }
            if ((this.onSetPresetCompletedDelegate == null)) {
                this.onSetPresetCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetPresetCompleted);
            }
            base.InvokeAsync(this.onBeginSetPresetDelegate, new object[] {
                        request}, this.onEndSetPresetDelegate, this.onSetPresetCompletedDelegate, userState);
        }
        
        public RemovePresetResponse RemovePreset(RemovePresetRequest request) {
            return base.Channel.RemovePreset(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemovePreset(RemovePresetRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemovePreset(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RemovePresetResponse EndRemovePreset(System.IAsyncResult result) {
            return base.Channel.EndRemovePreset(result);
        }
        
        private System.IAsyncResult OnBeginRemovePreset(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RemovePresetRequest request = ((RemovePresetRequest)(inValues[0]));
            return this.BeginRemovePreset(request, callback, asyncState);
        }
        
        private object[] OnEndRemovePreset(System.IAsyncResult result) {
            RemovePresetResponse retVal = this.EndRemovePreset(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRemovePresetCompleted(object state) {
            if ((this.RemovePresetCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.RemovePresetCompleted(this, new RemovePresetCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RemovePresetAsync(RemovePresetRequest request) {
            this.RemovePresetAsync(request, null);
        }
        
        public void RemovePresetAsync(RemovePresetRequest request, object userState) {
            if ((this.onBeginRemovePresetDelegate == null)) {
                this.onBeginRemovePresetDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginRemovePreset);
            }
            if ((this.onEndRemovePresetDelegate == null)) {
                this.onEndRemovePresetDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndRemovePreset);
            }
            if ((this.onRemovePresetCompletedDelegate == null)) {
                this.onRemovePresetCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRemovePresetCompleted);
            }
            base.InvokeAsync(this.onBeginRemovePresetDelegate, new object[] {
                        request}, this.onEndRemovePresetDelegate, this.onRemovePresetCompletedDelegate, userState);
        }
        
        public GotoPresetResponse GotoPreset(GotoPresetRequest request) {
            return base.Channel.GotoPreset(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGotoPreset(GotoPresetRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGotoPreset(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GotoPresetResponse EndGotoPreset(System.IAsyncResult result) {
            return base.Channel.EndGotoPreset(result);
        }
        
        private System.IAsyncResult OnBeginGotoPreset(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GotoPresetRequest request = ((GotoPresetRequest)(inValues[0]));
            return this.BeginGotoPreset(request, callback, asyncState);
        }
        
        private object[] OnEndGotoPreset(System.IAsyncResult result) {
            GotoPresetResponse retVal = this.EndGotoPreset(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGotoPresetCompleted(object state) {
            if ((this.GotoPresetCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.GotoPresetCompleted(this, new GotoPresetCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GotoPresetAsync(GotoPresetRequest request) {
            this.GotoPresetAsync(request, null);
        }
        
        public void GotoPresetAsync(GotoPresetRequest request, object userState) {
            if ((this.onBeginGotoPresetDelegate == null)) {
                this.onBeginGotoPresetDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginGotoPreset);
            }
            if ((this.onEndGotoPresetDelegate == null)) {
                this.onEndGotoPresetDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndGotoPreset);
            }
            if ((this.onGotoPresetCompletedDelegate == null)) {
                this.onGotoPresetCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGotoPresetCompleted);
            }
            base.InvokeAsync(this.onBeginGotoPresetDelegate, new object[] {
                        request}, this.onEndGotoPresetDelegate, this.onGotoPresetCompletedDelegate, userState);
        }
        
        public GotoHomePositionResponse GotoHomePosition(GotoHomePositionRequest request) {
            return base.Channel.GotoHomePosition(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGotoHomePosition(GotoHomePositionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGotoHomePosition(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GotoHomePositionResponse EndGotoHomePosition(System.IAsyncResult result) {
            return base.Channel.EndGotoHomePosition(result);
        }
        
        private System.IAsyncResult OnBeginGotoHomePosition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GotoHomePositionRequest request = ((GotoHomePositionRequest)(inValues[0]));
            return this.BeginGotoHomePosition(request, callback, asyncState);
        }
        
        private object[] OnEndGotoHomePosition(System.IAsyncResult result) {
            GotoHomePositionResponse retVal = this.EndGotoHomePosition(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGotoHomePositionCompleted(object state) {
            if ((this.GotoHomePositionCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.GotoHomePositionCompleted(this, new GotoHomePositionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GotoHomePositionAsync(GotoHomePositionRequest request) {
            this.GotoHomePositionAsync(request, null);
        }
        
        public void GotoHomePositionAsync(GotoHomePositionRequest request, object userState) {
            if ((this.onBeginGotoHomePositionDelegate == null)) {
                this.onBeginGotoHomePositionDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginGotoHomePosition);
            }
            if ((this.onEndGotoHomePositionDelegate == null)) {
                this.onEndGotoHomePositionDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndGotoHomePosition);
            }
            if ((this.onGotoHomePositionCompletedDelegate == null)) {
                this.onGotoHomePositionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGotoHomePositionCompleted);
            }
            base.InvokeAsync(this.onBeginGotoHomePositionDelegate, new object[] {
                        request}, this.onEndGotoHomePositionDelegate, this.onGotoHomePositionCompletedDelegate, userState);
        }
        
        public SetHomePositionResponse SetHomePosition(SetHomePositionRequest request) {
            return base.Channel.SetHomePosition(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetHomePosition(SetHomePositionRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetHomePosition(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetHomePositionResponse EndSetHomePosition(System.IAsyncResult result) {
            return base.Channel.EndSetHomePosition(result);
        }
        
        private System.IAsyncResult OnBeginSetHomePosition(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetHomePositionRequest request = ((SetHomePositionRequest)(inValues[0]));
            return this.BeginSetHomePosition(request, callback, asyncState);
        }
        
        private object[] OnEndSetHomePosition(System.IAsyncResult result) {
            SetHomePositionResponse retVal = this.EndSetHomePosition(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetHomePositionCompleted(object state) {
            if ((this.SetHomePositionCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.SetHomePositionCompleted(this, new SetHomePositionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetHomePositionAsync(SetHomePositionRequest request) {
            this.SetHomePositionAsync(request, null);
        }
        
        public void SetHomePositionAsync(SetHomePositionRequest request, object userState) {
            if ((this.onBeginSetHomePositionDelegate == null)) {
                this.onBeginSetHomePositionDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginSetHomePosition);
            }
            if ((this.onEndSetHomePositionDelegate == null)) {
                this.onEndSetHomePositionDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndSetHomePosition);
            }
            if ((this.onSetHomePositionCompletedDelegate == null)) {
                this.onSetHomePositionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetHomePositionCompleted);
            }
            base.InvokeAsync(this.onBeginSetHomePositionDelegate, new object[] {
                        request}, this.onEndSetHomePositionDelegate, this.onSetHomePositionCompletedDelegate, userState);
        }
        
        public ContinuousMoveResponse ContinuousMove(ContinuousMoveRequest request) {
            return base.Channel.ContinuousMove(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginContinuousMove(ContinuousMoveRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginContinuousMove(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ContinuousMoveResponse EndContinuousMove(System.IAsyncResult result) {
            return base.Channel.EndContinuousMove(result);
        }
        
        private System.IAsyncResult OnBeginContinuousMove(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ContinuousMoveRequest request = ((ContinuousMoveRequest)(inValues[0]));
            return this.BeginContinuousMove(request, callback, asyncState);
        }
        
        private object[] OnEndContinuousMove(System.IAsyncResult result) {
            ContinuousMoveResponse retVal = this.EndContinuousMove(result);
            return new object[] {
                    retVal};
        }
        
        private void OnContinuousMoveCompleted(object state) {
            if ((this.ContinuousMoveCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.ContinuousMoveCompleted(this, new ContinuousMoveCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ContinuousMoveAsync(ContinuousMoveRequest request) {
            this.ContinuousMoveAsync(request, null);
        }
        
        public void ContinuousMoveAsync(ContinuousMoveRequest request, object userState) {
            if ((this.onBeginContinuousMoveDelegate == null)) {
                this.onBeginContinuousMoveDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginContinuousMove);
            }
            if ((this.onEndContinuousMoveDelegate == null)) {
                this.onEndContinuousMoveDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndContinuousMove);
            }
            if ((this.onContinuousMoveCompletedDelegate == null)) {
                this.onContinuousMoveCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnContinuousMoveCompleted);
            }
            base.InvokeAsync(this.onBeginContinuousMoveDelegate, new object[] {
                        request}, this.onEndContinuousMoveDelegate, this.onContinuousMoveCompletedDelegate, userState);
        }
        
        public RelativeMoveResponse RelativeMove(RelativeMoveRequest request) {
            return base.Channel.RelativeMove(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRelativeMove(RelativeMoveRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRelativeMove(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RelativeMoveResponse EndRelativeMove(System.IAsyncResult result) {
            return base.Channel.EndRelativeMove(result);
        }
        
        private System.IAsyncResult OnBeginRelativeMove(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RelativeMoveRequest request = ((RelativeMoveRequest)(inValues[0]));
            return this.BeginRelativeMove(request, callback, asyncState);
        }
        
        private object[] OnEndRelativeMove(System.IAsyncResult result) {
            RelativeMoveResponse retVal = this.EndRelativeMove(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRelativeMoveCompleted(object state) {
            if ((this.RelativeMoveCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.RelativeMoveCompleted(this, new RelativeMoveCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RelativeMoveAsync(RelativeMoveRequest request) {
            this.RelativeMoveAsync(request, null);
        }
        
        public void RelativeMoveAsync(RelativeMoveRequest request, object userState) {
            if ((this.onBeginRelativeMoveDelegate == null)) {
                this.onBeginRelativeMoveDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginRelativeMove);
            }
            if ((this.onEndRelativeMoveDelegate == null)) {
                this.onEndRelativeMoveDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndRelativeMove);
            }
            if ((this.onRelativeMoveCompletedDelegate == null)) {
                this.onRelativeMoveCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRelativeMoveCompleted);
            }
            base.InvokeAsync(this.onBeginRelativeMoveDelegate, new object[] {
                        request}, this.onEndRelativeMoveDelegate, this.onRelativeMoveCompletedDelegate, userState);
        }
        
        public GetStatusResponse GetStatus(GetStatusRequest request) {
            return base.Channel.GetStatus(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetStatus(GetStatusRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetStatus(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetStatusResponse EndGetStatus(System.IAsyncResult result) {
            return base.Channel.EndGetStatus(result);
        }
        
        private System.IAsyncResult OnBeginGetStatus(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetStatusRequest request = ((GetStatusRequest)(inValues[0]));
            return this.BeginGetStatus(request, callback, asyncState);
        }
        
        private object[] OnEndGetStatus(System.IAsyncResult result) {
            GetStatusResponse retVal = this.EndGetStatus(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetStatusCompleted(object state) {
            if ((this.GetStatusCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.GetStatusCompleted(this, new GetStatusCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetStatusAsync(GetStatusRequest request) {
            this.GetStatusAsync(request, null);
        }
        
        public void GetStatusAsync(GetStatusRequest request, object userState) {
            if ((this.onBeginGetStatusDelegate == null)) {
                this.onBeginGetStatusDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginGetStatus);
            }
            if ((this.onEndGetStatusDelegate == null)) {
                this.onEndGetStatusDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndGetStatus);
            }
            if ((this.onGetStatusCompletedDelegate == null)) {
                this.onGetStatusCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetStatusCompleted);
            }
            base.InvokeAsync(this.onBeginGetStatusDelegate, new object[] {
                        request}, this.onEndGetStatusDelegate, this.onGetStatusCompletedDelegate, userState);
        }
        
        public AbsoluteMoveResponse AbsoluteMove(AbsoluteMoveRequest request) {
            return base.Channel.AbsoluteMove(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAbsoluteMove(AbsoluteMoveRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAbsoluteMove(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AbsoluteMoveResponse EndAbsoluteMove(System.IAsyncResult result) {
            return base.Channel.EndAbsoluteMove(result);
        }
        
        private System.IAsyncResult OnBeginAbsoluteMove(object[] inValues, System.AsyncCallback callback, object asyncState) {
            AbsoluteMoveRequest request = ((AbsoluteMoveRequest)(inValues[0]));
            return this.BeginAbsoluteMove(request, callback, asyncState);
        }
        
        private object[] OnEndAbsoluteMove(System.IAsyncResult result) {
            AbsoluteMoveResponse retVal = this.EndAbsoluteMove(result);
            return new object[] {
                    retVal};
        }
        
        private void OnAbsoluteMoveCompleted(object state) {
            if ((this.AbsoluteMoveCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.AbsoluteMoveCompleted(this, new AbsoluteMoveCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void AbsoluteMoveAsync(AbsoluteMoveRequest request) {
            this.AbsoluteMoveAsync(request, null);
        }
        
        public void AbsoluteMoveAsync(AbsoluteMoveRequest request, object userState) {
            if ((this.onBeginAbsoluteMoveDelegate == null)) {
                this.onBeginAbsoluteMoveDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginAbsoluteMove);
            }
            if ((this.onEndAbsoluteMoveDelegate == null)) {
                this.onEndAbsoluteMoveDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndAbsoluteMove);
            }
            if ((this.onAbsoluteMoveCompletedDelegate == null)) {
                this.onAbsoluteMoveCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAbsoluteMoveCompleted);
            }
            base.InvokeAsync(this.onBeginAbsoluteMoveDelegate, new object[] {
                        request}, this.onEndAbsoluteMoveDelegate, this.onAbsoluteMoveCompletedDelegate, userState);
        }
        
        public StopResponse Stop(StopRequest request) {
            return base.Channel.Stop(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginStop(StopRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginStop(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public StopResponse EndStop(System.IAsyncResult result) {
            return base.Channel.EndStop(result);
        }
        
        private System.IAsyncResult OnBeginStop(object[] inValues, System.AsyncCallback callback, object asyncState) {
            StopRequest request = ((StopRequest)(inValues[0]));
            return this.BeginStop(request, callback, asyncState);
        }
        
        private object[] OnEndStop(System.IAsyncResult result) {
            StopResponse retVal = this.EndStop(result);
            return new object[] {
                    retVal};
        }
        
        private void OnStopCompleted(object state) {
            if ((this.StopCompleted != null)) {
                System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<PTZ>.InvokeAsyncCompletedEventArgs)(state));
                this.StopCompleted(this, new StopCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void StopAsync(StopRequest request) {
            this.StopAsync(request, null);
        }
        
        public void StopAsync(StopRequest request, object userState) {
            if ((this.onBeginStopDelegate == null)) {
                this.onBeginStopDelegate = new System.ServiceModel.ClientBase<PTZ>.BeginOperationDelegate(this.OnBeginStop);
            }
            if ((this.onEndStopDelegate == null)) {
                this.onEndStopDelegate = new System.ServiceModel.ClientBase<PTZ>.EndOperationDelegate(this.OnEndStop);
            }
            if ((this.onStopCompletedDelegate == null)) {
                this.onStopCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnStopCompleted);
            }
            base.InvokeAsync(this.onBeginStopDelegate, new object[] {
                        request}, this.onEndStopDelegate, this.onStopCompletedDelegate, userState);
        }
    }
}
