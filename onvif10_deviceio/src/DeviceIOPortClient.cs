namespace onvif10_deviceio {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DeviceIOPortClient : System.ServiceModel.ClientBase<onvif10_deviceio.DeviceIOPort>, onvif10_deviceio.DeviceIOPort {
        
        private BeginOperationDelegate onBeginGetServiceCapabilitiesDelegate;
        
        private EndOperationDelegate onEndGetServiceCapabilitiesDelegate;
        
        private System.Threading.SendOrPostCallback onGetServiceCapabilitiesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetRelayOutputOptionsDelegate;
        
        private EndOperationDelegate onEndGetRelayOutputOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetRelayOutputOptionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetAudioSourcesDelegate;
        
        private EndOperationDelegate onEndGetAudioSourcesDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioSourcesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetAudioOutputsDelegate;
        
        private EndOperationDelegate onEndGetAudioOutputsDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioOutputsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetVideoSourcesDelegate;
        
        private EndOperationDelegate onEndGetVideoSourcesDelegate;
        
        private System.Threading.SendOrPostCallback onGetVideoSourcesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetVideoOutputsDelegate;
        
        private EndOperationDelegate onEndGetVideoOutputsDelegate;
        
        private System.Threading.SendOrPostCallback onGetVideoOutputsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetVideoSourceConfigurationDelegate;
        
        private EndOperationDelegate onEndGetVideoSourceConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetVideoSourceConfigurationCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetVideoOutputConfigurationDelegate;
        
        private EndOperationDelegate onEndGetVideoOutputConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetVideoOutputConfigurationCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetAudioSourceConfigurationDelegate;
        
        private EndOperationDelegate onEndGetAudioSourceConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioSourceConfigurationCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetAudioOutputConfigurationDelegate;
        
        private EndOperationDelegate onEndGetAudioOutputConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioOutputConfigurationCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetVideoSourceConfigurationDelegate;
        
        private EndOperationDelegate onEndSetVideoSourceConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onSetVideoSourceConfigurationCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetVideoOutputConfigurationDelegate;
        
        private EndOperationDelegate onEndSetVideoOutputConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onSetVideoOutputConfigurationCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetAudioSourceConfigurationDelegate;
        
        private EndOperationDelegate onEndSetAudioSourceConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onSetAudioSourceConfigurationCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetAudioOutputConfigurationDelegate;
        
        private EndOperationDelegate onEndSetAudioOutputConfigurationDelegate;
        
        private System.Threading.SendOrPostCallback onSetAudioOutputConfigurationCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetVideoSourceConfigurationOptionsDelegate;
        
        private EndOperationDelegate onEndGetVideoSourceConfigurationOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetVideoSourceConfigurationOptionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetVideoOutputConfigurationOptionsDelegate;
        
        private EndOperationDelegate onEndGetVideoOutputConfigurationOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetVideoOutputConfigurationOptionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetAudioSourceConfigurationOptionsDelegate;
        
        private EndOperationDelegate onEndGetAudioSourceConfigurationOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioSourceConfigurationOptionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetAudioOutputConfigurationOptionsDelegate;
        
        private EndOperationDelegate onEndGetAudioOutputConfigurationOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetAudioOutputConfigurationOptionsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetRelayOutputsDelegate;
        
        private EndOperationDelegate onEndGetRelayOutputsDelegate;
        
        private System.Threading.SendOrPostCallback onGetRelayOutputsCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetRelayOutputSettingsDelegate;
        
        private EndOperationDelegate onEndSetRelayOutputSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onSetRelayOutputSettingsCompletedDelegate;
        
        private BeginOperationDelegate onBeginSetRelayOutputStateDelegate;
        
        private EndOperationDelegate onEndSetRelayOutputStateDelegate;
        
        private System.Threading.SendOrPostCallback onSetRelayOutputStateCompletedDelegate;

        public DeviceIOPortClient() {
        }

#if !NETCOREAPP
        // ClientBase on .NET has no endpoint-configuration constructors (there is no app.config), so
        // these three build only where it has them.
        public DeviceIOPortClient(string endpointConfigurationName) : base(endpointConfigurationName) {
        }

        public DeviceIOPortClient(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress) {
        }

        public DeviceIOPortClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress) {
        }
#endif

        public DeviceIOPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : base(binding, remoteAddress) {
        }

        public event System.EventHandler<GetServiceCapabilitiesDeviceIOCompletedEventArgs> GetServiceCapabilitiesCompleted;

        public event System.EventHandler<GetRelayOutputOptionsCompletedEventArgs> GetRelayOutputOptionsCompleted;

        public event System.EventHandler<GetAudioSourcesDeviceIOCompletedEventArgs> GetAudioSourcesCompleted;

        public event System.EventHandler<GetAudioOutputsDeviceIOCompletedEventArgs> GetAudioOutputsCompleted;

        public event System.EventHandler<GetVideoSourcesDeviceIOCompletedEventArgs> GetVideoSourcesCompleted;

        public event System.EventHandler<GetVideoOutputsCompletedEventArgs> GetVideoOutputsCompleted;

        public event System.EventHandler<GetVideoSourceConfigurationDeviceIOCompletedEventArgs> GetVideoSourceConfigurationCompleted;

        public event System.EventHandler<GetVideoOutputConfigurationCompletedEventArgs> GetVideoOutputConfigurationCompleted;

        public event System.EventHandler<GetAudioSourceConfigurationDeviceIOCompletedEventArgs> GetAudioSourceConfigurationCompleted;

        public event System.EventHandler<GetAudioOutputConfigurationDeviceIOCompletedEventArgs> GetAudioOutputConfigurationCompleted;

        public event System.EventHandler<SetVideoSourceConfigurationDeviceIOCompletedEventArgs> SetVideoSourceConfigurationCompleted;

        public event System.EventHandler<SetVideoOutputConfigurationCompletedEventArgs> SetVideoOutputConfigurationCompleted;

        public event System.EventHandler<SetAudioSourceConfigurationDeviceIOCompletedEventArgs> SetAudioSourceConfigurationCompleted;

        public event System.EventHandler<SetAudioOutputConfigurationCompletedEventArgs> SetAudioOutputConfigurationCompleted;

        public event System.EventHandler<GetVideoSourceConfigurationOptionsDeviceIOCompletedEventArgs> GetVideoSourceConfigurationOptionsCompleted;

        public event System.EventHandler<GetVideoOutputConfigurationOptionsCompletedEventArgs> GetVideoOutputConfigurationOptionsCompleted;

        public event System.EventHandler<GetAudioSourceConfigurationOptionsDeviceIOCompletedEventArgs> GetAudioSourceConfigurationOptionsCompleted;

        public event System.EventHandler<GetAudioOutputConfigurationOptionsDeviceIOCompletedEventArgs> GetAudioOutputConfigurationOptionsCompleted;

        public event System.EventHandler<GetRelayOutputsDeviceIOCompletedEventArgs> GetRelayOutputsCompleted;

        public event System.EventHandler<SetRelayOutputSettingsDeviceIOCompletedEventArgs> SetRelayOutputSettingsCompleted;

        public event System.EventHandler<SetRelayOutputStateDeviceIOCompletedEventArgs> SetRelayOutputStateCompleted;

        public GetServiceCapabilitiesDeviceIOResponse GetServiceCapabilities(GetServiceCapabilitiesDeviceIORequest request) {
            return base.Channel.GetServiceCapabilities(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetServiceCapabilities(GetServiceCapabilitiesDeviceIORequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetServiceCapabilities(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetServiceCapabilitiesDeviceIOResponse EndGetServiceCapabilities(System.IAsyncResult result) {
            return base.Channel.EndGetServiceCapabilities(result);
        }
        
        private System.IAsyncResult OnBeginGetServiceCapabilities(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetServiceCapabilitiesDeviceIORequest request = ((GetServiceCapabilitiesDeviceIORequest)(inValues[0]));
            return this.BeginGetServiceCapabilities(request, callback, asyncState);
        }
        
        private object[] OnEndGetServiceCapabilities(System.IAsyncResult result) {
            GetServiceCapabilitiesDeviceIOResponse retVal = this.EndGetServiceCapabilities(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetServiceCapabilitiesCompleted(object state) {
            if ((this.GetServiceCapabilitiesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetServiceCapabilitiesCompleted(this, new GetServiceCapabilitiesDeviceIOCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetServiceCapabilitiesAsync(GetServiceCapabilitiesDeviceIORequest request) {
            this.GetServiceCapabilitiesAsync(request, null);
        }
        
        public void GetServiceCapabilitiesAsync(GetServiceCapabilitiesDeviceIORequest request, object userState) {
            if ((this.onBeginGetServiceCapabilitiesDelegate == null)) {
                this.onBeginGetServiceCapabilitiesDelegate = new BeginOperationDelegate(this.OnBeginGetServiceCapabilities);
            }
            if ((this.onEndGetServiceCapabilitiesDelegate == null)) {
                this.onEndGetServiceCapabilitiesDelegate = new EndOperationDelegate(this.OnEndGetServiceCapabilities);
            }
            if ((this.onGetServiceCapabilitiesCompletedDelegate == null)) {
                this.onGetServiceCapabilitiesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetServiceCapabilitiesCompleted);
            }
            base.InvokeAsync(this.onBeginGetServiceCapabilitiesDelegate, new object[] {
                        request}, this.onEndGetServiceCapabilitiesDelegate, this.onGetServiceCapabilitiesCompletedDelegate, userState);
        }
        
        public GetRelayOutputOptionsResponse GetRelayOutputOptions(GetRelayOutputOptionsRequest request) {
            return base.Channel.GetRelayOutputOptions(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetRelayOutputOptions(GetRelayOutputOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRelayOutputOptions(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetRelayOutputOptionsResponse EndGetRelayOutputOptions(System.IAsyncResult result) {
            return base.Channel.EndGetRelayOutputOptions(result);
        }
        
        private System.IAsyncResult OnBeginGetRelayOutputOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetRelayOutputOptionsRequest request = ((GetRelayOutputOptionsRequest)(inValues[0]));
            return this.BeginGetRelayOutputOptions(request, callback, asyncState);
        }
        
        private object[] OnEndGetRelayOutputOptions(System.IAsyncResult result) {
            GetRelayOutputOptionsResponse retVal = this.EndGetRelayOutputOptions(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetRelayOutputOptionsCompleted(object state) {
            if ((this.GetRelayOutputOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetRelayOutputOptionsCompleted(this, new GetRelayOutputOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetRelayOutputOptionsAsync(GetRelayOutputOptionsRequest request) {
            this.GetRelayOutputOptionsAsync(request, null);
        }
        
        public void GetRelayOutputOptionsAsync(GetRelayOutputOptionsRequest request, object userState) {
            if ((this.onBeginGetRelayOutputOptionsDelegate == null)) {
                this.onBeginGetRelayOutputOptionsDelegate = new BeginOperationDelegate(this.OnBeginGetRelayOutputOptions);
            }
            if ((this.onEndGetRelayOutputOptionsDelegate == null)) {
                this.onEndGetRelayOutputOptionsDelegate = new EndOperationDelegate(this.OnEndGetRelayOutputOptions);
            }
            if ((this.onGetRelayOutputOptionsCompletedDelegate == null)) {
                this.onGetRelayOutputOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRelayOutputOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetRelayOutputOptionsDelegate, new object[] {
                        request}, this.onEndGetRelayOutputOptionsDelegate, this.onGetRelayOutputOptionsCompletedDelegate, userState);
        }
        
        public GetAudioSourcesDeviceIOResponse GetAudioSources(GetAudioSourcesDeviceIORequest request) {
            return base.Channel.GetAudioSources(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioSources(GetAudioSourcesDeviceIORequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioSources(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioSourcesDeviceIOResponse EndGetAudioSources(System.IAsyncResult result) {
            return base.Channel.EndGetAudioSources(result);
        }
        
        private System.IAsyncResult OnBeginGetAudioSources(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetAudioSourcesDeviceIORequest request = ((GetAudioSourcesDeviceIORequest)(inValues[0]));
            return this.BeginGetAudioSources(request, callback, asyncState);
        }
        
        private object[] OnEndGetAudioSources(System.IAsyncResult result) {
            GetAudioSourcesDeviceIOResponse retVal = this.EndGetAudioSources(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAudioSourcesCompleted(object state) {
            if ((this.GetAudioSourcesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioSourcesCompleted(this, new GetAudioSourcesDeviceIOCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioSourcesAsync(GetAudioSourcesDeviceIORequest request) {
            this.GetAudioSourcesAsync(request, null);
        }
        
        public void GetAudioSourcesAsync(GetAudioSourcesDeviceIORequest request, object userState) {
            if ((this.onBeginGetAudioSourcesDelegate == null)) {
                this.onBeginGetAudioSourcesDelegate = new BeginOperationDelegate(this.OnBeginGetAudioSources);
            }
            if ((this.onEndGetAudioSourcesDelegate == null)) {
                this.onEndGetAudioSourcesDelegate = new EndOperationDelegate(this.OnEndGetAudioSources);
            }
            if ((this.onGetAudioSourcesCompletedDelegate == null)) {
                this.onGetAudioSourcesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioSourcesCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioSourcesDelegate, new object[] {
                        request}, this.onEndGetAudioSourcesDelegate, this.onGetAudioSourcesCompletedDelegate, userState);
        }
        
        public GetAudioOutputsDeviceIOResponse GetAudioOutputs(GetAudioOutputsDeviceIORequest request) {
            return base.Channel.GetAudioOutputs(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioOutputs(GetAudioOutputsDeviceIORequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioOutputs(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioOutputsDeviceIOResponse EndGetAudioOutputs(System.IAsyncResult result) {
            return base.Channel.EndGetAudioOutputs(result);
        }
        
        private System.IAsyncResult OnBeginGetAudioOutputs(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetAudioOutputsDeviceIORequest request = ((GetAudioOutputsDeviceIORequest)(inValues[0]));
            return this.BeginGetAudioOutputs(request, callback, asyncState);
        }
        
        private object[] OnEndGetAudioOutputs(System.IAsyncResult result) {
            GetAudioOutputsDeviceIOResponse retVal = this.EndGetAudioOutputs(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAudioOutputsCompleted(object state) {
            if ((this.GetAudioOutputsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioOutputsCompleted(this, new GetAudioOutputsDeviceIOCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioOutputsAsync(GetAudioOutputsDeviceIORequest request) {
            this.GetAudioOutputsAsync(request, null);
        }
        
        public void GetAudioOutputsAsync(GetAudioOutputsDeviceIORequest request, object userState) {
            if ((this.onBeginGetAudioOutputsDelegate == null)) {
                this.onBeginGetAudioOutputsDelegate = new BeginOperationDelegate(this.OnBeginGetAudioOutputs);
            }
            if ((this.onEndGetAudioOutputsDelegate == null)) {
                this.onEndGetAudioOutputsDelegate = new EndOperationDelegate(this.OnEndGetAudioOutputs);
            }
            if ((this.onGetAudioOutputsCompletedDelegate == null)) {
                this.onGetAudioOutputsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioOutputsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioOutputsDelegate, new object[] {
                        request}, this.onEndGetAudioOutputsDelegate, this.onGetAudioOutputsCompletedDelegate, userState);
        }
        
        public GetVideoSourcesDeviceIOResponse GetVideoSources(GetVideoSourcesDeviceIORequest request) {
            return base.Channel.GetVideoSources(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoSources(GetVideoSourcesDeviceIORequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoSources(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetVideoSourcesDeviceIOResponse EndGetVideoSources(System.IAsyncResult result) {
            return base.Channel.EndGetVideoSources(result);
        }
        
        private System.IAsyncResult OnBeginGetVideoSources(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetVideoSourcesDeviceIORequest request = ((GetVideoSourcesDeviceIORequest)(inValues[0]));
            return this.BeginGetVideoSources(request, callback, asyncState);
        }
        
        private object[] OnEndGetVideoSources(System.IAsyncResult result) {
            GetVideoSourcesDeviceIOResponse retVal = this.EndGetVideoSources(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVideoSourcesCompleted(object state) {
            if ((this.GetVideoSourcesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetVideoSourcesCompleted(this, new GetVideoSourcesDeviceIOCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVideoSourcesAsync(GetVideoSourcesDeviceIORequest request) {
            this.GetVideoSourcesAsync(request, null);
        }
        
        public void GetVideoSourcesAsync(GetVideoSourcesDeviceIORequest request, object userState) {
            if ((this.onBeginGetVideoSourcesDelegate == null)) {
                this.onBeginGetVideoSourcesDelegate = new BeginOperationDelegate(this.OnBeginGetVideoSources);
            }
            if ((this.onEndGetVideoSourcesDelegate == null)) {
                this.onEndGetVideoSourcesDelegate = new EndOperationDelegate(this.OnEndGetVideoSources);
            }
            if ((this.onGetVideoSourcesCompletedDelegate == null)) {
                this.onGetVideoSourcesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoSourcesCompleted);
            }
            base.InvokeAsync(this.onBeginGetVideoSourcesDelegate, new object[] {
                        request}, this.onEndGetVideoSourcesDelegate, this.onGetVideoSourcesCompletedDelegate, userState);
        }
        
        public GetVideoOutputsResponse GetVideoOutputs(GetVideoOutputsRequest request) {
            return base.Channel.GetVideoOutputs(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoOutputs(GetVideoOutputsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoOutputs(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetVideoOutputsResponse EndGetVideoOutputs(System.IAsyncResult result) {
            return base.Channel.EndGetVideoOutputs(result);
        }
        
        private System.IAsyncResult OnBeginGetVideoOutputs(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetVideoOutputsRequest request = ((GetVideoOutputsRequest)(inValues[0]));
            return this.BeginGetVideoOutputs(request, callback, asyncState);
        }
        
        private object[] OnEndGetVideoOutputs(System.IAsyncResult result) {
            GetVideoOutputsResponse retVal = this.EndGetVideoOutputs(result);
            return new object[] {
                    retVal};
        }

        private void OnGetVideoOutputsCompleted(object state) {
            if ((this.GetVideoOutputsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetVideoOutputsCompleted(this, new GetVideoOutputsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVideoOutputsAsync(GetVideoOutputsRequest request) {
            this.GetVideoOutputsAsync(request, null);
        }
        
        public void GetVideoOutputsAsync(GetVideoOutputsRequest request, object userState) {
            if ((this.onBeginGetVideoOutputsDelegate == null)) {
                this.onBeginGetVideoOutputsDelegate = new BeginOperationDelegate(this.OnBeginGetVideoOutputs);
            }
            if ((this.onEndGetVideoOutputsDelegate == null)) {
                this.onEndGetVideoOutputsDelegate = new EndOperationDelegate(this.OnEndGetVideoOutputs);
            }
            if ((this.onGetVideoOutputsCompletedDelegate == null)) {
                this.onGetVideoOutputsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoOutputsCompleted);
            }
            base.InvokeAsync(this.onBeginGetVideoOutputsDelegate, new object[] {
                        request}, this.onEndGetVideoOutputsDelegate, this.onGetVideoOutputsCompletedDelegate, userState);
        }
        
        public GetVideoSourceConfigurationDeviceIOResponse GetVideoSourceConfiguration(GetVideoSourceConfigurationDeviceIORequest request) {
            return base.Channel.GetVideoSourceConfiguration(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoSourceConfiguration(GetVideoSourceConfigurationDeviceIORequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoSourceConfiguration(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetVideoSourceConfigurationDeviceIOResponse EndGetVideoSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetVideoSourceConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginGetVideoSourceConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetVideoSourceConfigurationDeviceIORequest request = ((GetVideoSourceConfigurationDeviceIORequest)(inValues[0]));
            return this.BeginGetVideoSourceConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndGetVideoSourceConfiguration(System.IAsyncResult result) {
            GetVideoSourceConfigurationDeviceIOResponse retVal = this.EndGetVideoSourceConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVideoSourceConfigurationCompleted(object state) {
            if ((this.GetVideoSourceConfigurationCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetVideoSourceConfigurationCompleted(this, new GetVideoSourceConfigurationDeviceIOCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVideoSourceConfigurationAsync(GetVideoSourceConfigurationDeviceIORequest request) {
            this.GetVideoSourceConfigurationAsync(request, null);
        }
        
        public void GetVideoSourceConfigurationAsync(GetVideoSourceConfigurationDeviceIORequest request, object userState) {
            if ((this.onBeginGetVideoSourceConfigurationDelegate == null)) {
                this.onBeginGetVideoSourceConfigurationDelegate = new BeginOperationDelegate(this.OnBeginGetVideoSourceConfiguration);
            }
            if ((this.onEndGetVideoSourceConfigurationDelegate == null)) {
                this.onEndGetVideoSourceConfigurationDelegate = new EndOperationDelegate(this.OnEndGetVideoSourceConfiguration);
            }
            if ((this.onGetVideoSourceConfigurationCompletedDelegate == null)) {
                this.onGetVideoSourceConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoSourceConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetVideoSourceConfigurationDelegate, new object[] {
                        request}, this.onEndGetVideoSourceConfigurationDelegate, this.onGetVideoSourceConfigurationCompletedDelegate, userState);
        }
        
        public GetVideoOutputConfigurationResponse GetVideoOutputConfiguration(GetVideoOutputConfigurationRequest request) {
            return base.Channel.GetVideoOutputConfiguration(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoOutputConfiguration(GetVideoOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoOutputConfiguration(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetVideoOutputConfigurationResponse EndGetVideoOutputConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetVideoOutputConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginGetVideoOutputConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetVideoOutputConfigurationRequest request = ((GetVideoOutputConfigurationRequest)(inValues[0]));
            return this.BeginGetVideoOutputConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndGetVideoOutputConfiguration(System.IAsyncResult result) {
            GetVideoOutputConfigurationResponse retVal = this.EndGetVideoOutputConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVideoOutputConfigurationCompleted(object state) {
            if ((this.GetVideoOutputConfigurationCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetVideoOutputConfigurationCompleted(this, new GetVideoOutputConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVideoOutputConfigurationAsync(GetVideoOutputConfigurationRequest request) {
            this.GetVideoOutputConfigurationAsync(request, null);
        }
        
        public void GetVideoOutputConfigurationAsync(GetVideoOutputConfigurationRequest request, object userState) {
            if ((this.onBeginGetVideoOutputConfigurationDelegate == null)) {
                this.onBeginGetVideoOutputConfigurationDelegate = new BeginOperationDelegate(this.OnBeginGetVideoOutputConfiguration);
            }
            if ((this.onEndGetVideoOutputConfigurationDelegate == null)) {
                this.onEndGetVideoOutputConfigurationDelegate = new EndOperationDelegate(this.OnEndGetVideoOutputConfiguration);
            }
            if ((this.onGetVideoOutputConfigurationCompletedDelegate == null)) {
                this.onGetVideoOutputConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoOutputConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetVideoOutputConfigurationDelegate, new object[] {
                        request}, this.onEndGetVideoOutputConfigurationDelegate, this.onGetVideoOutputConfigurationCompletedDelegate, userState);
        }
        
        public GetAudioSourceConfigurationDeviceIOResponse GetAudioSourceConfiguration(GetAudioSourceConfigurationDeviceIORequest request) {
            return base.Channel.GetAudioSourceConfiguration(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioSourceConfiguration(GetAudioSourceConfigurationDeviceIORequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioSourceConfiguration(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioSourceConfigurationDeviceIOResponse EndGetAudioSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetAudioSourceConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginGetAudioSourceConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetAudioSourceConfigurationDeviceIORequest request = ((GetAudioSourceConfigurationDeviceIORequest)(inValues[0]));
            return this.BeginGetAudioSourceConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndGetAudioSourceConfiguration(System.IAsyncResult result) {
            GetAudioSourceConfigurationDeviceIOResponse retVal = this.EndGetAudioSourceConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAudioSourceConfigurationCompleted(object state) {
            if ((this.GetAudioSourceConfigurationCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioSourceConfigurationCompleted(this, new GetAudioSourceConfigurationDeviceIOCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioSourceConfigurationAsync(GetAudioSourceConfigurationDeviceIORequest request) {
            this.GetAudioSourceConfigurationAsync(request, null);
        }
        
        public void GetAudioSourceConfigurationAsync(GetAudioSourceConfigurationDeviceIORequest request, object userState) {
            if ((this.onBeginGetAudioSourceConfigurationDelegate == null)) {
                this.onBeginGetAudioSourceConfigurationDelegate = new BeginOperationDelegate(this.OnBeginGetAudioSourceConfiguration);
            }
            if ((this.onEndGetAudioSourceConfigurationDelegate == null)) {
                this.onEndGetAudioSourceConfigurationDelegate = new EndOperationDelegate(this.OnEndGetAudioSourceConfiguration);
            }
            if ((this.onGetAudioSourceConfigurationCompletedDelegate == null)) {
                this.onGetAudioSourceConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioSourceConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioSourceConfigurationDelegate, new object[] {
                        request}, this.onEndGetAudioSourceConfigurationDelegate, this.onGetAudioSourceConfigurationCompletedDelegate, userState);
        }
        
        public GetAudioOutputConfigurationDeviceIOResponse GetAudioOutputConfiguration(GetAudioOutputConfigurationDeviceIORequest request) {
            return base.Channel.GetAudioOutputConfiguration(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioOutputConfiguration(GetAudioOutputConfigurationDeviceIORequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioOutputConfiguration(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioOutputConfigurationDeviceIOResponse EndGetAudioOutputConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetAudioOutputConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginGetAudioOutputConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetAudioOutputConfigurationDeviceIORequest request = ((GetAudioOutputConfigurationDeviceIORequest)(inValues[0]));
            return this.BeginGetAudioOutputConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndGetAudioOutputConfiguration(System.IAsyncResult result) {
            GetAudioOutputConfigurationDeviceIOResponse retVal = this.EndGetAudioOutputConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAudioOutputConfigurationCompleted(object state) {
            if ((this.GetAudioOutputConfigurationCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioOutputConfigurationCompleted(this, new GetAudioOutputConfigurationDeviceIOCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioOutputConfigurationAsync(GetAudioOutputConfigurationDeviceIORequest request) {
            this.GetAudioOutputConfigurationAsync(request, null);
        }
        
        public void GetAudioOutputConfigurationAsync(GetAudioOutputConfigurationDeviceIORequest request, object userState) {
            if ((this.onBeginGetAudioOutputConfigurationDelegate == null)) {
                this.onBeginGetAudioOutputConfigurationDelegate = new BeginOperationDelegate(this.OnBeginGetAudioOutputConfiguration);
            }
            if ((this.onEndGetAudioOutputConfigurationDelegate == null)) {
                this.onEndGetAudioOutputConfigurationDelegate = new EndOperationDelegate(this.OnEndGetAudioOutputConfiguration);
            }
            if ((this.onGetAudioOutputConfigurationCompletedDelegate == null)) {
                this.onGetAudioOutputConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioOutputConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioOutputConfigurationDelegate, new object[] {
                        request}, this.onEndGetAudioOutputConfigurationDelegate, this.onGetAudioOutputConfigurationCompletedDelegate, userState);
        }
        
        public SetVideoSourceConfigurationDeviceIOResponse SetVideoSourceConfiguration(SetVideoSourceConfigurationDeviceIORequest request) {
            return base.Channel.SetVideoSourceConfiguration(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetVideoSourceConfiguration(SetVideoSourceConfigurationDeviceIORequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetVideoSourceConfiguration(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetVideoSourceConfigurationDeviceIOResponse EndSetVideoSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetVideoSourceConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginSetVideoSourceConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetVideoSourceConfigurationDeviceIORequest request = ((SetVideoSourceConfigurationDeviceIORequest)(inValues[0]));
            return this.BeginSetVideoSourceConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndSetVideoSourceConfiguration(System.IAsyncResult result) {
            SetVideoSourceConfigurationDeviceIOResponse retVal = this.EndSetVideoSourceConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetVideoSourceConfigurationCompleted(object state) {
            if ((this.SetVideoSourceConfigurationCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetVideoSourceConfigurationCompleted(this, new SetVideoSourceConfigurationDeviceIOCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetVideoSourceConfigurationAsync(SetVideoSourceConfigurationDeviceIORequest request) {
            this.SetVideoSourceConfigurationAsync(request, null);
        }
        
        public void SetVideoSourceConfigurationAsync(SetVideoSourceConfigurationDeviceIORequest request, object userState) {
            if ((this.onBeginSetVideoSourceConfigurationDelegate == null)) {
                this.onBeginSetVideoSourceConfigurationDelegate = new BeginOperationDelegate(this.OnBeginSetVideoSourceConfiguration);
            }
            if ((this.onEndSetVideoSourceConfigurationDelegate == null)) {
                this.onEndSetVideoSourceConfigurationDelegate = new EndOperationDelegate(this.OnEndSetVideoSourceConfiguration);
            }
            if ((this.onSetVideoSourceConfigurationCompletedDelegate == null)) {
                this.onSetVideoSourceConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetVideoSourceConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginSetVideoSourceConfigurationDelegate, new object[] {
                        request}, this.onEndSetVideoSourceConfigurationDelegate, this.onSetVideoSourceConfigurationCompletedDelegate, userState);
        }
        
        public SetVideoOutputConfigurationResponse SetVideoOutputConfiguration(SetVideoOutputConfigurationRequest request) {
            return base.Channel.SetVideoOutputConfiguration(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetVideoOutputConfiguration(SetVideoOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetVideoOutputConfiguration(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetVideoOutputConfigurationResponse EndSetVideoOutputConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetVideoOutputConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginSetVideoOutputConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetVideoOutputConfigurationRequest request = ((SetVideoOutputConfigurationRequest)(inValues[0]));
            return this.BeginSetVideoOutputConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndSetVideoOutputConfiguration(System.IAsyncResult result) {
            SetVideoOutputConfigurationResponse retVal = this.EndSetVideoOutputConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetVideoOutputConfigurationCompleted(object state) {
            if ((this.SetVideoOutputConfigurationCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetVideoOutputConfigurationCompleted(this, new SetVideoOutputConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetVideoOutputConfigurationAsync(SetVideoOutputConfigurationRequest request) {
            this.SetVideoOutputConfigurationAsync(request, null);
        }
        
        public void SetVideoOutputConfigurationAsync(SetVideoOutputConfigurationRequest request, object userState) {
            if ((this.onBeginSetVideoOutputConfigurationDelegate == null)) {
                this.onBeginSetVideoOutputConfigurationDelegate = new BeginOperationDelegate(this.OnBeginSetVideoOutputConfiguration);
            }
            if ((this.onEndSetVideoOutputConfigurationDelegate == null)) {
                this.onEndSetVideoOutputConfigurationDelegate = new EndOperationDelegate(this.OnEndSetVideoOutputConfiguration);
            }
            if ((this.onSetVideoOutputConfigurationCompletedDelegate == null)) {
                this.onSetVideoOutputConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetVideoOutputConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginSetVideoOutputConfigurationDelegate, new object[] {
                        request}, this.onEndSetVideoOutputConfigurationDelegate, this.onSetVideoOutputConfigurationCompletedDelegate, userState);
        }
        
        public SetAudioSourceConfigurationDeviceIOResponse SetAudioSourceConfiguration(SetAudioSourceConfigurationDeviceIORequest request) {
            return base.Channel.SetAudioSourceConfiguration(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetAudioSourceConfiguration(SetAudioSourceConfigurationDeviceIORequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetAudioSourceConfiguration(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetAudioSourceConfigurationDeviceIOResponse EndSetAudioSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetAudioSourceConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginSetAudioSourceConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetAudioSourceConfigurationDeviceIORequest request = ((SetAudioSourceConfigurationDeviceIORequest)(inValues[0]));
            return this.BeginSetAudioSourceConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndSetAudioSourceConfiguration(System.IAsyncResult result) {
            SetAudioSourceConfigurationDeviceIOResponse retVal = this.EndSetAudioSourceConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetAudioSourceConfigurationCompleted(object state) {
            if ((this.SetAudioSourceConfigurationCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetAudioSourceConfigurationCompleted(this, new SetAudioSourceConfigurationDeviceIOCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetAudioSourceConfigurationAsync(SetAudioSourceConfigurationDeviceIORequest request) {
            this.SetAudioSourceConfigurationAsync(request, null);
        }
        
        public void SetAudioSourceConfigurationAsync(SetAudioSourceConfigurationDeviceIORequest request, object userState) {
            if ((this.onBeginSetAudioSourceConfigurationDelegate == null)) {
                this.onBeginSetAudioSourceConfigurationDelegate = new BeginOperationDelegate(this.OnBeginSetAudioSourceConfiguration);
            }
            if ((this.onEndSetAudioSourceConfigurationDelegate == null)) {
                this.onEndSetAudioSourceConfigurationDelegate = new EndOperationDelegate(this.OnEndSetAudioSourceConfiguration);
            }
            if ((this.onSetAudioSourceConfigurationCompletedDelegate == null)) {
                this.onSetAudioSourceConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAudioSourceConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginSetAudioSourceConfigurationDelegate, new object[] {
                        request}, this.onEndSetAudioSourceConfigurationDelegate, this.onSetAudioSourceConfigurationCompletedDelegate, userState);
        }
        
        public SetAudioOutputConfigurationResponse SetAudioOutputConfiguration(SetAudioOutputConfigurationRequest request) {
            return base.Channel.SetAudioOutputConfiguration(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetAudioOutputConfiguration(SetAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetAudioOutputConfiguration(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetAudioOutputConfigurationResponse EndSetAudioOutputConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetAudioOutputConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginSetAudioOutputConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetAudioOutputConfigurationRequest request = ((SetAudioOutputConfigurationRequest)(inValues[0]));
            return this.BeginSetAudioOutputConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndSetAudioOutputConfiguration(System.IAsyncResult result) {
            SetAudioOutputConfigurationResponse retVal = this.EndSetAudioOutputConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetAudioOutputConfigurationCompleted(object state) {
            if ((this.SetAudioOutputConfigurationCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetAudioOutputConfigurationCompleted(this, new SetAudioOutputConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetAudioOutputConfigurationAsync(SetAudioOutputConfigurationRequest request) {
            this.SetAudioOutputConfigurationAsync(request, null);
        }
        
        public void SetAudioOutputConfigurationAsync(SetAudioOutputConfigurationRequest request, object userState) {
            if ((this.onBeginSetAudioOutputConfigurationDelegate == null)) {
                this.onBeginSetAudioOutputConfigurationDelegate = new BeginOperationDelegate(this.OnBeginSetAudioOutputConfiguration);
            }
            if ((this.onEndSetAudioOutputConfigurationDelegate == null)) {
                this.onEndSetAudioOutputConfigurationDelegate = new EndOperationDelegate(this.OnEndSetAudioOutputConfiguration);
            }
            if ((this.onSetAudioOutputConfigurationCompletedDelegate == null)) {
                this.onSetAudioOutputConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAudioOutputConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginSetAudioOutputConfigurationDelegate, new object[] {
                        request}, this.onEndSetAudioOutputConfigurationDelegate, this.onSetAudioOutputConfigurationCompletedDelegate, userState);
        }
        
        public GetVideoSourceConfigurationOptionsDeviceIOResponse GetVideoSourceConfigurationOptions(GetVideoSourceConfigurationOptionsDeviceIORequest request) {
            return base.Channel.GetVideoSourceConfigurationOptions(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoSourceConfigurationOptions(GetVideoSourceConfigurationOptionsDeviceIORequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoSourceConfigurationOptions(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetVideoSourceConfigurationOptionsDeviceIOResponse EndGetVideoSourceConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetVideoSourceConfigurationOptions(result);
        }
        
        private System.IAsyncResult OnBeginGetVideoSourceConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetVideoSourceConfigurationOptionsDeviceIORequest request = ((GetVideoSourceConfigurationOptionsDeviceIORequest)(inValues[0]));
            return this.BeginGetVideoSourceConfigurationOptions(request, callback, asyncState);
        }
        
        private object[] OnEndGetVideoSourceConfigurationOptions(System.IAsyncResult result) {
            GetVideoSourceConfigurationOptionsDeviceIOResponse retVal = this.EndGetVideoSourceConfigurationOptions(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVideoSourceConfigurationOptionsCompleted(object state) {
            if ((this.GetVideoSourceConfigurationOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetVideoSourceConfigurationOptionsCompleted(this, new GetVideoSourceConfigurationOptionsDeviceIOCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVideoSourceConfigurationOptionsAsync(GetVideoSourceConfigurationOptionsDeviceIORequest request) {
            this.GetVideoSourceConfigurationOptionsAsync(request, null);
        }
        
        public void GetVideoSourceConfigurationOptionsAsync(GetVideoSourceConfigurationOptionsDeviceIORequest request, object userState) {
            if ((this.onBeginGetVideoSourceConfigurationOptionsDelegate == null)) {
                this.onBeginGetVideoSourceConfigurationOptionsDelegate = new BeginOperationDelegate(this.OnBeginGetVideoSourceConfigurationOptions);
            }
            if ((this.onEndGetVideoSourceConfigurationOptionsDelegate == null)) {
                this.onEndGetVideoSourceConfigurationOptionsDelegate = new EndOperationDelegate(this.OnEndGetVideoSourceConfigurationOptions);
            }
            if ((this.onGetVideoSourceConfigurationOptionsCompletedDelegate == null)) {
                this.onGetVideoSourceConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoSourceConfigurationOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetVideoSourceConfigurationOptionsDelegate, new object[] {
                        request}, this.onEndGetVideoSourceConfigurationOptionsDelegate, this.onGetVideoSourceConfigurationOptionsCompletedDelegate, userState);
        }
        
        public GetVideoOutputConfigurationOptionsResponse GetVideoOutputConfigurationOptions(GetVideoOutputConfigurationOptionsRequest request) {
            return base.Channel.GetVideoOutputConfigurationOptions(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoOutputConfigurationOptions(GetVideoOutputConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoOutputConfigurationOptions(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetVideoOutputConfigurationOptionsResponse EndGetVideoOutputConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetVideoOutputConfigurationOptions(result);
        }
        
        private System.IAsyncResult OnBeginGetVideoOutputConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetVideoOutputConfigurationOptionsRequest request = ((GetVideoOutputConfigurationOptionsRequest)(inValues[0]));
            return this.BeginGetVideoOutputConfigurationOptions(request, callback, asyncState);
        }
        
        private object[] OnEndGetVideoOutputConfigurationOptions(System.IAsyncResult result) {
            GetVideoOutputConfigurationOptionsResponse retVal = this.EndGetVideoOutputConfigurationOptions(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVideoOutputConfigurationOptionsCompleted(object state) {
            if ((this.GetVideoOutputConfigurationOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetVideoOutputConfigurationOptionsCompleted(this, new GetVideoOutputConfigurationOptionsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVideoOutputConfigurationOptionsAsync(GetVideoOutputConfigurationOptionsRequest request) {
            this.GetVideoOutputConfigurationOptionsAsync(request, null);
        }
        
        public void GetVideoOutputConfigurationOptionsAsync(GetVideoOutputConfigurationOptionsRequest request, object userState) {
            if ((this.onBeginGetVideoOutputConfigurationOptionsDelegate == null)) {
                this.onBeginGetVideoOutputConfigurationOptionsDelegate = new BeginOperationDelegate(this.OnBeginGetVideoOutputConfigurationOptions);
            }
            if ((this.onEndGetVideoOutputConfigurationOptionsDelegate == null)) {
                this.onEndGetVideoOutputConfigurationOptionsDelegate = new EndOperationDelegate(this.OnEndGetVideoOutputConfigurationOptions);
            }
            if ((this.onGetVideoOutputConfigurationOptionsCompletedDelegate == null)) {
                this.onGetVideoOutputConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoOutputConfigurationOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetVideoOutputConfigurationOptionsDelegate, new object[] {
                        request}, this.onEndGetVideoOutputConfigurationOptionsDelegate, this.onGetVideoOutputConfigurationOptionsCompletedDelegate, userState);
        }
        
        public GetAudioSourceConfigurationOptionsDeviceIOResponse GetAudioSourceConfigurationOptions(GetAudioSourceConfigurationOptionsDeviceIORequest request) {
            return base.Channel.GetAudioSourceConfigurationOptions(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioSourceConfigurationOptions(GetAudioSourceConfigurationOptionsDeviceIORequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioSourceConfigurationOptions(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioSourceConfigurationOptionsDeviceIOResponse EndGetAudioSourceConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetAudioSourceConfigurationOptions(result);
        }
        
        private System.IAsyncResult OnBeginGetAudioSourceConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetAudioSourceConfigurationOptionsDeviceIORequest request = ((GetAudioSourceConfigurationOptionsDeviceIORequest)(inValues[0]));
            return this.BeginGetAudioSourceConfigurationOptions(request, callback, asyncState);
        }
        
        private object[] OnEndGetAudioSourceConfigurationOptions(System.IAsyncResult result) {
            GetAudioSourceConfigurationOptionsDeviceIOResponse retVal = this.EndGetAudioSourceConfigurationOptions(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAudioSourceConfigurationOptionsCompleted(object state) {
            if ((this.GetAudioSourceConfigurationOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioSourceConfigurationOptionsCompleted(this, new GetAudioSourceConfigurationOptionsDeviceIOCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioSourceConfigurationOptionsAsync(GetAudioSourceConfigurationOptionsDeviceIORequest request) {
            this.GetAudioSourceConfigurationOptionsAsync(request, null);
        }
        
        public void GetAudioSourceConfigurationOptionsAsync(GetAudioSourceConfigurationOptionsDeviceIORequest request, object userState) {
            if ((this.onBeginGetAudioSourceConfigurationOptionsDelegate == null)) {
                this.onBeginGetAudioSourceConfigurationOptionsDelegate = new BeginOperationDelegate(this.OnBeginGetAudioSourceConfigurationOptions);
            }
            if ((this.onEndGetAudioSourceConfigurationOptionsDelegate == null)) {
                this.onEndGetAudioSourceConfigurationOptionsDelegate = new EndOperationDelegate(this.OnEndGetAudioSourceConfigurationOptions);
            }
            if ((this.onGetAudioSourceConfigurationOptionsCompletedDelegate == null)) {
                this.onGetAudioSourceConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioSourceConfigurationOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioSourceConfigurationOptionsDelegate, new object[] {
                        request}, this.onEndGetAudioSourceConfigurationOptionsDelegate, this.onGetAudioSourceConfigurationOptionsCompletedDelegate, userState);
        }
        
        public GetAudioOutputConfigurationOptionsDeviceIOResponse GetAudioOutputConfigurationOptions(GetAudioOutputConfigurationOptionsDeviceIORequest request) {
            return base.Channel.GetAudioOutputConfigurationOptions(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioOutputConfigurationOptions(GetAudioOutputConfigurationOptionsDeviceIORequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioOutputConfigurationOptions(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioOutputConfigurationOptionsDeviceIOResponse EndGetAudioOutputConfigurationOptions(System.IAsyncResult result) {
            return base.Channel.EndGetAudioOutputConfigurationOptions(result);
        }
        
        private System.IAsyncResult OnBeginGetAudioOutputConfigurationOptions(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetAudioOutputConfigurationOptionsDeviceIORequest request = ((GetAudioOutputConfigurationOptionsDeviceIORequest)(inValues[0]));
            return this.BeginGetAudioOutputConfigurationOptions(request, callback, asyncState);
        }
        
        private object[] OnEndGetAudioOutputConfigurationOptions(System.IAsyncResult result) {
            GetAudioOutputConfigurationOptionsDeviceIOResponse retVal = this.EndGetAudioOutputConfigurationOptions(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAudioOutputConfigurationOptionsCompleted(object state) {
            if ((this.GetAudioOutputConfigurationOptionsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioOutputConfigurationOptionsCompleted(this, new GetAudioOutputConfigurationOptionsDeviceIOCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioOutputConfigurationOptionsAsync(GetAudioOutputConfigurationOptionsDeviceIORequest request) {
            this.GetAudioOutputConfigurationOptionsAsync(request, null);
        }
        
        public void GetAudioOutputConfigurationOptionsAsync(GetAudioOutputConfigurationOptionsDeviceIORequest request, object userState) {
            if ((this.onBeginGetAudioOutputConfigurationOptionsDelegate == null)) {
                this.onBeginGetAudioOutputConfigurationOptionsDelegate = new BeginOperationDelegate(this.OnBeginGetAudioOutputConfigurationOptions);
            }
            if ((this.onEndGetAudioOutputConfigurationOptionsDelegate == null)) {
                this.onEndGetAudioOutputConfigurationOptionsDelegate = new EndOperationDelegate(this.OnEndGetAudioOutputConfigurationOptions);
            }
            if ((this.onGetAudioOutputConfigurationOptionsCompletedDelegate == null)) {
                this.onGetAudioOutputConfigurationOptionsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioOutputConfigurationOptionsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioOutputConfigurationOptionsDelegate, new object[] {
                        request}, this.onEndGetAudioOutputConfigurationOptionsDelegate, this.onGetAudioOutputConfigurationOptionsCompletedDelegate, userState);
        }
        
        public GetRelayOutputsDeviceIOResponse GetRelayOutputs(GetRelayOutputsDeviceIORequest request) {
            return base.Channel.GetRelayOutputs(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetRelayOutputs(GetRelayOutputsDeviceIORequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRelayOutputs(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetRelayOutputsDeviceIOResponse EndGetRelayOutputs(System.IAsyncResult result) {
            return base.Channel.EndGetRelayOutputs(result);
        }
        
        private System.IAsyncResult OnBeginGetRelayOutputs(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetRelayOutputsDeviceIORequest request = ((GetRelayOutputsDeviceIORequest)(inValues[0]));
            return this.BeginGetRelayOutputs(request, callback, asyncState);
        }
        
        private object[] OnEndGetRelayOutputs(System.IAsyncResult result) {
            GetRelayOutputsDeviceIOResponse retVal = this.EndGetRelayOutputs(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetRelayOutputsCompleted(object state) {
            if ((this.GetRelayOutputsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetRelayOutputsCompleted(this, new GetRelayOutputsDeviceIOCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetRelayOutputsAsync(GetRelayOutputsDeviceIORequest request) {
            this.GetRelayOutputsAsync(request, null);
        }
        
        public void GetRelayOutputsAsync(GetRelayOutputsDeviceIORequest request, object userState) {
            if ((this.onBeginGetRelayOutputsDelegate == null)) {
                this.onBeginGetRelayOutputsDelegate = new BeginOperationDelegate(this.OnBeginGetRelayOutputs);
            }
            if ((this.onEndGetRelayOutputsDelegate == null)) {
                this.onEndGetRelayOutputsDelegate = new EndOperationDelegate(this.OnEndGetRelayOutputs);
            }
            if ((this.onGetRelayOutputsCompletedDelegate == null)) {
                this.onGetRelayOutputsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRelayOutputsCompleted);
            }
            base.InvokeAsync(this.onBeginGetRelayOutputsDelegate, new object[] {
                        request}, this.onEndGetRelayOutputsDelegate, this.onGetRelayOutputsCompletedDelegate, userState);
        }
        
        public SetRelayOutputSettingsDeviceIOResponse SetRelayOutputSettings(SetRelayOutputSettingsDeviceIORequest request) {
            return base.Channel.SetRelayOutputSettings(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetRelayOutputSettings(SetRelayOutputSettingsDeviceIORequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetRelayOutputSettings(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetRelayOutputSettingsDeviceIOResponse EndSetRelayOutputSettings(System.IAsyncResult result) {
            return base.Channel.EndSetRelayOutputSettings(result);
        }
        
        private System.IAsyncResult OnBeginSetRelayOutputSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetRelayOutputSettingsDeviceIORequest request = ((SetRelayOutputSettingsDeviceIORequest)(inValues[0]));
            return this.BeginSetRelayOutputSettings(request, callback, asyncState);
        }
        
        private object[] OnEndSetRelayOutputSettings(System.IAsyncResult result) {
            SetRelayOutputSettingsDeviceIOResponse retVal = this.EndSetRelayOutputSettings(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetRelayOutputSettingsCompleted(object state) {
            if ((this.SetRelayOutputSettingsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetRelayOutputSettingsCompleted(this, new SetRelayOutputSettingsDeviceIOCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetRelayOutputSettingsAsync(SetRelayOutputSettingsDeviceIORequest request) {
            this.SetRelayOutputSettingsAsync(request, null);
        }
        
        public void SetRelayOutputSettingsAsync(SetRelayOutputSettingsDeviceIORequest request, object userState) {
            if ((this.onBeginSetRelayOutputSettingsDelegate == null)) {
                this.onBeginSetRelayOutputSettingsDelegate = new BeginOperationDelegate(this.OnBeginSetRelayOutputSettings);
            }
            if ((this.onEndSetRelayOutputSettingsDelegate == null)) {
                this.onEndSetRelayOutputSettingsDelegate = new EndOperationDelegate(this.OnEndSetRelayOutputSettings);
            }
            if ((this.onSetRelayOutputSettingsCompletedDelegate == null)) {
                this.onSetRelayOutputSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetRelayOutputSettingsCompleted);
            }
            base.InvokeAsync(this.onBeginSetRelayOutputSettingsDelegate, new object[] {
                        request}, this.onEndSetRelayOutputSettingsDelegate, this.onSetRelayOutputSettingsCompletedDelegate, userState);
        }
        
        public SetRelayOutputStateDeviceIOResponse SetRelayOutputState(SetRelayOutputStateDeviceIORequest request) {
            return base.Channel.SetRelayOutputState(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetRelayOutputState(SetRelayOutputStateDeviceIORequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetRelayOutputState(request, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetRelayOutputStateDeviceIOResponse EndSetRelayOutputState(System.IAsyncResult result) {
            return base.Channel.EndSetRelayOutputState(result);
        }
        
        private System.IAsyncResult OnBeginSetRelayOutputState(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetRelayOutputStateDeviceIORequest request = ((SetRelayOutputStateDeviceIORequest)(inValues[0]));
            return this.BeginSetRelayOutputState(request, callback, asyncState);
        }
        
        private object[] OnEndSetRelayOutputState(System.IAsyncResult result) {
            SetRelayOutputStateDeviceIOResponse retVal = this.EndSetRelayOutputState(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetRelayOutputStateCompleted(object state) {
            if ((this.SetRelayOutputStateCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetRelayOutputStateCompleted(this, new SetRelayOutputStateDeviceIOCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetRelayOutputStateAsync(SetRelayOutputStateDeviceIORequest request) {
            this.SetRelayOutputStateAsync(request, null);
        }
        
        public void SetRelayOutputStateAsync(SetRelayOutputStateDeviceIORequest request, object userState) {
            if ((this.onBeginSetRelayOutputStateDelegate == null)) {
                this.onBeginSetRelayOutputStateDelegate = new BeginOperationDelegate(this.OnBeginSetRelayOutputState);
            }
            if ((this.onEndSetRelayOutputStateDelegate == null)) {
                this.onEndSetRelayOutputStateDelegate = new EndOperationDelegate(this.OnEndSetRelayOutputState);
            }
            if ((this.onSetRelayOutputStateCompletedDelegate == null)) {
                this.onSetRelayOutputStateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetRelayOutputStateCompleted);
            }
            base.InvokeAsync(this.onBeginSetRelayOutputStateDelegate, new object[] {
                        request}, this.onEndSetRelayOutputStateDelegate, this.onSetRelayOutputStateCompletedDelegate, userState);
        }
    }
}
