namespace Renmevik.Network.Onvif.WebService {
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class DeviceClient : System.ServiceModel.ClientBase<Device>, Device {
        
        public void SetNetworkInterfacesAsync(SetNetworkInterfacesRequest request) {
            this.SetNetworkInterfacesAsync(request, null);
        }
        
        public void SetNetworkInterfacesAsync(SetNetworkInterfacesRequest request, object userState) {
            if ((this.onBeginSetNetworkInterfacesDelegate == null)) {
                this.onBeginSetNetworkInterfacesDelegate = new BeginOperationDelegate(this.OnBeginSetNetworkInterfaces);
            }
            if ((this.onEndSetNetworkInterfacesDelegate == null)) {
                this.onEndSetNetworkInterfacesDelegate = new EndOperationDelegate(this.OnEndSetNetworkInterfaces);
            }
            if ((this.onSetNetworkInterfacesCompletedDelegate == null)) {
                this.onSetNetworkInterfacesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetNetworkInterfacesCompleted);
            }
            base.InvokeAsync(this.onBeginSetNetworkInterfacesDelegate, new object[] {
                        request}, this.onEndSetNetworkInterfacesDelegate, this.onSetNetworkInterfacesCompletedDelegate, userState);
        }
        
        public GetNetworkProtocolsResponse GetNetworkProtocols(GetNetworkProtocolsRequest request) {
            return base.Channel.GetNetworkProtocols(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetNetworkProtocols(GetNetworkProtocolsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNetworkProtocols(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetNetworkProtocolsResponse EndGetNetworkProtocols(System.IAsyncResult result) {
            return base.Channel.EndGetNetworkProtocols(result);
        }
        
        private System.IAsyncResult OnBeginGetNetworkProtocols(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetNetworkProtocolsRequest request = ((GetNetworkProtocolsRequest)(inValues[0]));
            return this.BeginGetNetworkProtocols(request, callback, asyncState);
        }
        
        private object[] OnEndGetNetworkProtocols(System.IAsyncResult result) {
            GetNetworkProtocolsResponse retVal = this.EndGetNetworkProtocols(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetNetworkProtocolsCompleted(object state) {
            if ((this.GetNetworkProtocolsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetNetworkProtocolsCompleted(this, new GetNetworkProtocolsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetNetworkProtocolsAsync(GetNetworkProtocolsRequest request) {
            this.GetNetworkProtocolsAsync(request, null);
        }
        
        public void GetNetworkProtocolsAsync(GetNetworkProtocolsRequest request, object userState) {
            if ((this.onBeginGetNetworkProtocolsDelegate == null)) {
                this.onBeginGetNetworkProtocolsDelegate = new BeginOperationDelegate(this.OnBeginGetNetworkProtocols);
            }
            if ((this.onEndGetNetworkProtocolsDelegate == null)) {
                this.onEndGetNetworkProtocolsDelegate = new EndOperationDelegate(this.OnEndGetNetworkProtocols);
            }
            if ((this.onGetNetworkProtocolsCompletedDelegate == null)) {
                this.onGetNetworkProtocolsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNetworkProtocolsCompleted);
            }
            base.InvokeAsync(this.onBeginGetNetworkProtocolsDelegate, new object[] {
                        request}, this.onEndGetNetworkProtocolsDelegate, this.onGetNetworkProtocolsCompletedDelegate, userState);
        }
        
        public SetNetworkProtocolsResponse SetNetworkProtocols(SetNetworkProtocolsRequest request) {
            return base.Channel.SetNetworkProtocols(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetNetworkProtocols(SetNetworkProtocolsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetNetworkProtocols(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetNetworkProtocolsResponse EndSetNetworkProtocols(System.IAsyncResult result) {
            return base.Channel.EndSetNetworkProtocols(result);
        }
        
        private System.IAsyncResult OnBeginSetNetworkProtocols(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetNetworkProtocolsRequest request = ((SetNetworkProtocolsRequest)(inValues[0]));
            return this.BeginSetNetworkProtocols(request, callback, asyncState);
        }
        
        private object[] OnEndSetNetworkProtocols(System.IAsyncResult result) {
            SetNetworkProtocolsResponse retVal = this.EndSetNetworkProtocols(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetNetworkProtocolsCompleted(object state) {
            if ((this.SetNetworkProtocolsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetNetworkProtocolsCompleted(this, new SetNetworkProtocolsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetNetworkProtocolsAsync(SetNetworkProtocolsRequest request) {
            this.SetNetworkProtocolsAsync(request, null);
        }
        
        public void SetNetworkProtocolsAsync(SetNetworkProtocolsRequest request, object userState) {
            if ((this.onBeginSetNetworkProtocolsDelegate == null)) {
                this.onBeginSetNetworkProtocolsDelegate = new BeginOperationDelegate(this.OnBeginSetNetworkProtocols);
            }
            if ((this.onEndSetNetworkProtocolsDelegate == null)) {
                this.onEndSetNetworkProtocolsDelegate = new EndOperationDelegate(this.OnEndSetNetworkProtocols);
            }
            if ((this.onSetNetworkProtocolsCompletedDelegate == null)) {
                this.onSetNetworkProtocolsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetNetworkProtocolsCompleted);
            }
            base.InvokeAsync(this.onBeginSetNetworkProtocolsDelegate, new object[] {
                        request}, this.onEndSetNetworkProtocolsDelegate, this.onSetNetworkProtocolsCompletedDelegate, userState);
        }
        
        public GetNetworkDefaultGatewayResponse GetNetworkDefaultGateway(GetNetworkDefaultGatewayRequest request) {
            return base.Channel.GetNetworkDefaultGateway(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetNetworkDefaultGateway(GetNetworkDefaultGatewayRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNetworkDefaultGateway(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetNetworkDefaultGatewayResponse EndGetNetworkDefaultGateway(System.IAsyncResult result) {
            return base.Channel.EndGetNetworkDefaultGateway(result);
        }
        
        private System.IAsyncResult OnBeginGetNetworkDefaultGateway(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetNetworkDefaultGatewayRequest request = ((GetNetworkDefaultGatewayRequest)(inValues[0]));
            return this.BeginGetNetworkDefaultGateway(request, callback, asyncState);
        }
        
        private object[] OnEndGetNetworkDefaultGateway(System.IAsyncResult result) {
            GetNetworkDefaultGatewayResponse retVal = this.EndGetNetworkDefaultGateway(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetNetworkDefaultGatewayCompleted(object state) {
            if ((this.GetNetworkDefaultGatewayCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetNetworkDefaultGatewayCompleted(this, new GetNetworkDefaultGatewayCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetNetworkDefaultGatewayAsync(GetNetworkDefaultGatewayRequest request) {
            this.GetNetworkDefaultGatewayAsync(request, null);
        }
        
        public void GetNetworkDefaultGatewayAsync(GetNetworkDefaultGatewayRequest request, object userState) {
            if ((this.onBeginGetNetworkDefaultGatewayDelegate == null)) {
                this.onBeginGetNetworkDefaultGatewayDelegate = new BeginOperationDelegate(this.OnBeginGetNetworkDefaultGateway);
            }
            if ((this.onEndGetNetworkDefaultGatewayDelegate == null)) {
                this.onEndGetNetworkDefaultGatewayDelegate = new EndOperationDelegate(this.OnEndGetNetworkDefaultGateway);
            }
            if ((this.onGetNetworkDefaultGatewayCompletedDelegate == null)) {
                this.onGetNetworkDefaultGatewayCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNetworkDefaultGatewayCompleted);
            }
            base.InvokeAsync(this.onBeginGetNetworkDefaultGatewayDelegate, new object[] {
                        request}, this.onEndGetNetworkDefaultGatewayDelegate, this.onGetNetworkDefaultGatewayCompletedDelegate, userState);
        }
        
        public SetNetworkDefaultGatewayResponse SetNetworkDefaultGateway(SetNetworkDefaultGatewayRequest request) {
            return base.Channel.SetNetworkDefaultGateway(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetNetworkDefaultGateway(SetNetworkDefaultGatewayRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetNetworkDefaultGateway(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetNetworkDefaultGatewayResponse EndSetNetworkDefaultGateway(System.IAsyncResult result) {
            return base.Channel.EndSetNetworkDefaultGateway(result);
        }
        
        private System.IAsyncResult OnBeginSetNetworkDefaultGateway(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetNetworkDefaultGatewayRequest request = ((SetNetworkDefaultGatewayRequest)(inValues[0]));
            return this.BeginSetNetworkDefaultGateway(request, callback, asyncState);
        }
        
        private object[] OnEndSetNetworkDefaultGateway(System.IAsyncResult result) {
            SetNetworkDefaultGatewayResponse retVal = this.EndSetNetworkDefaultGateway(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetNetworkDefaultGatewayCompleted(object state) {
            if ((this.SetNetworkDefaultGatewayCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetNetworkDefaultGatewayCompleted(this, new SetNetworkDefaultGatewayCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetNetworkDefaultGatewayAsync(SetNetworkDefaultGatewayRequest request) {
            this.SetNetworkDefaultGatewayAsync(request, null);
        }
        
        public void SetNetworkDefaultGatewayAsync(SetNetworkDefaultGatewayRequest request, object userState) {
            if ((this.onBeginSetNetworkDefaultGatewayDelegate == null)) {
                this.onBeginSetNetworkDefaultGatewayDelegate = new BeginOperationDelegate(this.OnBeginSetNetworkDefaultGateway);
            }
            if ((this.onEndSetNetworkDefaultGatewayDelegate == null)) {
                this.onEndSetNetworkDefaultGatewayDelegate = new EndOperationDelegate(this.OnEndSetNetworkDefaultGateway);
            }
            if ((this.onSetNetworkDefaultGatewayCompletedDelegate == null)) {
                this.onSetNetworkDefaultGatewayCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetNetworkDefaultGatewayCompleted);
            }
            base.InvokeAsync(this.onBeginSetNetworkDefaultGatewayDelegate, new object[] {
                        request}, this.onEndSetNetworkDefaultGatewayDelegate, this.onSetNetworkDefaultGatewayCompletedDelegate, userState);
        }
        
        public GetZeroConfigurationResponse GetZeroConfiguration(GetZeroConfigurationRequest request) {
            return base.Channel.GetZeroConfiguration(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetZeroConfiguration(GetZeroConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetZeroConfiguration(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetZeroConfigurationResponse EndGetZeroConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetZeroConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginGetZeroConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetZeroConfigurationRequest request = ((GetZeroConfigurationRequest)(inValues[0]));
            return this.BeginGetZeroConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndGetZeroConfiguration(System.IAsyncResult result) {
            GetZeroConfigurationResponse retVal = this.EndGetZeroConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetZeroConfigurationCompleted(object state) {
            if ((this.GetZeroConfigurationCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetZeroConfigurationCompleted(this, new GetZeroConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetZeroConfigurationAsync(GetZeroConfigurationRequest request) {
            this.GetZeroConfigurationAsync(request, null);
        }
        
        public void GetZeroConfigurationAsync(GetZeroConfigurationRequest request, object userState) {
            if ((this.onBeginGetZeroConfigurationDelegate == null)) {
                this.onBeginGetZeroConfigurationDelegate = new BeginOperationDelegate(this.OnBeginGetZeroConfiguration);
            }
            if ((this.onEndGetZeroConfigurationDelegate == null)) {
                this.onEndGetZeroConfigurationDelegate = new EndOperationDelegate(this.OnEndGetZeroConfiguration);
            }
            if ((this.onGetZeroConfigurationCompletedDelegate == null)) {
                this.onGetZeroConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetZeroConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetZeroConfigurationDelegate, new object[] {
                        request}, this.onEndGetZeroConfigurationDelegate, this.onGetZeroConfigurationCompletedDelegate, userState);
        }
        
        public SetZeroConfigurationResponse SetZeroConfiguration(SetZeroConfigurationRequest request) {
            return base.Channel.SetZeroConfiguration(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetZeroConfiguration(SetZeroConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetZeroConfiguration(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetZeroConfigurationResponse EndSetZeroConfiguration(System.IAsyncResult result) {
            return base.Channel.EndSetZeroConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginSetZeroConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetZeroConfigurationRequest request = ((SetZeroConfigurationRequest)(inValues[0]));
            return this.BeginSetZeroConfiguration(request, callback, asyncState);
        }
        
        private object[] OnEndSetZeroConfiguration(System.IAsyncResult result) {
            SetZeroConfigurationResponse retVal = this.EndSetZeroConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetZeroConfigurationCompleted(object state) {
            if ((this.SetZeroConfigurationCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetZeroConfigurationCompleted(this, new SetZeroConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetZeroConfigurationAsync(SetZeroConfigurationRequest request) {
            this.SetZeroConfigurationAsync(request, null);
        }
        
        public void SetZeroConfigurationAsync(SetZeroConfigurationRequest request, object userState) {
            if ((this.onBeginSetZeroConfigurationDelegate == null)) {
                this.onBeginSetZeroConfigurationDelegate = new BeginOperationDelegate(this.OnBeginSetZeroConfiguration);
            }
            if ((this.onEndSetZeroConfigurationDelegate == null)) {
                this.onEndSetZeroConfigurationDelegate = new EndOperationDelegate(this.OnEndSetZeroConfiguration);
            }
            if ((this.onSetZeroConfigurationCompletedDelegate == null)) {
                this.onSetZeroConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetZeroConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginSetZeroConfigurationDelegate, new object[] {
                        request}, this.onEndSetZeroConfigurationDelegate, this.onSetZeroConfigurationCompletedDelegate, userState);
        }
        
        public GetIPAddressFilterResponse GetIPAddressFilter(GetIPAddressFilterRequest request) {
            return base.Channel.GetIPAddressFilter(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetIPAddressFilter(GetIPAddressFilterRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetIPAddressFilter(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetIPAddressFilterResponse EndGetIPAddressFilter(System.IAsyncResult result) {
            return base.Channel.EndGetIPAddressFilter(result);
        }
        
        private System.IAsyncResult OnBeginGetIPAddressFilter(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetIPAddressFilterRequest request = ((GetIPAddressFilterRequest)(inValues[0]));
            return this.BeginGetIPAddressFilter(request, callback, asyncState);
        }
        
        private object[] OnEndGetIPAddressFilter(System.IAsyncResult result) {
            GetIPAddressFilterResponse retVal = this.EndGetIPAddressFilter(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetIPAddressFilterCompleted(object state) {
            if ((this.GetIPAddressFilterCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetIPAddressFilterCompleted(this, new GetIPAddressFilterCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetIPAddressFilterAsync(GetIPAddressFilterRequest request) {
            this.GetIPAddressFilterAsync(request, null);
        }
        
        public void GetIPAddressFilterAsync(GetIPAddressFilterRequest request, object userState) {
            if ((this.onBeginGetIPAddressFilterDelegate == null)) {
                this.onBeginGetIPAddressFilterDelegate = new BeginOperationDelegate(this.OnBeginGetIPAddressFilter);
            }
            if ((this.onEndGetIPAddressFilterDelegate == null)) {
                this.onEndGetIPAddressFilterDelegate = new EndOperationDelegate(this.OnEndGetIPAddressFilter);
            }
            if ((this.onGetIPAddressFilterCompletedDelegate == null)) {
                this.onGetIPAddressFilterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetIPAddressFilterCompleted);
            }
            base.InvokeAsync(this.onBeginGetIPAddressFilterDelegate, new object[] {
                        request}, this.onEndGetIPAddressFilterDelegate, this.onGetIPAddressFilterCompletedDelegate, userState);
        }
        
        public SetIPAddressFilterResponse SetIPAddressFilter(SetIPAddressFilterRequest request) {
            return base.Channel.SetIPAddressFilter(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSetIPAddressFilter(SetIPAddressFilterRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetIPAddressFilter(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public SetIPAddressFilterResponse EndSetIPAddressFilter(System.IAsyncResult result) {
            return base.Channel.EndSetIPAddressFilter(result);
        }
        
        private System.IAsyncResult OnBeginSetIPAddressFilter(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SetIPAddressFilterRequest request = ((SetIPAddressFilterRequest)(inValues[0]));
            return this.BeginSetIPAddressFilter(request, callback, asyncState);
        }
        
        private object[] OnEndSetIPAddressFilter(System.IAsyncResult result) {
            SetIPAddressFilterResponse retVal = this.EndSetIPAddressFilter(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSetIPAddressFilterCompleted(object state) {
            if ((this.SetIPAddressFilterCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SetIPAddressFilterCompleted(this, new SetIPAddressFilterCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetIPAddressFilterAsync(SetIPAddressFilterRequest request) {
            this.SetIPAddressFilterAsync(request, null);
        }
        
        public void SetIPAddressFilterAsync(SetIPAddressFilterRequest request, object userState) {
            if ((this.onBeginSetIPAddressFilterDelegate == null)) {
                this.onBeginSetIPAddressFilterDelegate = new BeginOperationDelegate(this.OnBeginSetIPAddressFilter);
            }
            if ((this.onEndSetIPAddressFilterDelegate == null)) {
                this.onEndSetIPAddressFilterDelegate = new EndOperationDelegate(this.OnEndSetIPAddressFilter);
            }
            if ((this.onSetIPAddressFilterCompletedDelegate == null)) {
                this.onSetIPAddressFilterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetIPAddressFilterCompleted);
            }
            base.InvokeAsync(this.onBeginSetIPAddressFilterDelegate, new object[] {
                        request}, this.onEndSetIPAddressFilterDelegate, this.onSetIPAddressFilterCompletedDelegate, userState);
        }
        
        public AddIPAddressFilterResponse AddIPAddressFilter(AddIPAddressFilterRequest request) {
            return base.Channel.AddIPAddressFilter(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginAddIPAddressFilter(AddIPAddressFilterRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddIPAddressFilter(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public AddIPAddressFilterResponse EndAddIPAddressFilter(System.IAsyncResult result) {
            return base.Channel.EndAddIPAddressFilter(result);
        }
        
        private System.IAsyncResult OnBeginAddIPAddressFilter(object[] inValues, System.AsyncCallback callback, object asyncState) {
            AddIPAddressFilterRequest request = ((AddIPAddressFilterRequest)(inValues[0]));
            return this.BeginAddIPAddressFilter(request, callback, asyncState);
        }
        
        private object[] OnEndAddIPAddressFilter(System.IAsyncResult result) {
            AddIPAddressFilterResponse retVal = this.EndAddIPAddressFilter(result);
            return new object[] {
                    retVal};
        }
        
        private void OnAddIPAddressFilterCompleted(object state) {
            if ((this.AddIPAddressFilterCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.AddIPAddressFilterCompleted(this, new AddIPAddressFilterCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void AddIPAddressFilterAsync(AddIPAddressFilterRequest request) {
            this.AddIPAddressFilterAsync(request, null);
        }
        
        public void AddIPAddressFilterAsync(AddIPAddressFilterRequest request, object userState) {
            if ((this.onBeginAddIPAddressFilterDelegate == null)) {
                this.onBeginAddIPAddressFilterDelegate = new BeginOperationDelegate(this.OnBeginAddIPAddressFilter);
            }
            if ((this.onEndAddIPAddressFilterDelegate == null)) {
                this.onEndAddIPAddressFilterDelegate = new EndOperationDelegate(this.OnEndAddIPAddressFilter);
            }
            if ((this.onAddIPAddressFilterCompletedDelegate == null)) {
                this.onAddIPAddressFilterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddIPAddressFilterCompleted);
            }
            base.InvokeAsync(this.onBeginAddIPAddressFilterDelegate, new object[] {
                        request}, this.onEndAddIPAddressFilterDelegate, this.onAddIPAddressFilterCompletedDelegate, userState);
        }
        
        public RemoveIPAddressFilterResponse RemoveIPAddressFilter(RemoveIPAddressFilterRequest request) {
            return base.Channel.RemoveIPAddressFilter(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginRemoveIPAddressFilter(RemoveIPAddressFilterRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveIPAddressFilter(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public RemoveIPAddressFilterResponse EndRemoveIPAddressFilter(System.IAsyncResult result) {
            return base.Channel.EndRemoveIPAddressFilter(result);
        }
        
        private System.IAsyncResult OnBeginRemoveIPAddressFilter(object[] inValues, System.AsyncCallback callback, object asyncState) {
            RemoveIPAddressFilterRequest request = ((RemoveIPAddressFilterRequest)(inValues[0]));
            return this.BeginRemoveIPAddressFilter(request, callback, asyncState);
        }
        
        private object[] OnEndRemoveIPAddressFilter(System.IAsyncResult result) {
            RemoveIPAddressFilterResponse retVal = this.EndRemoveIPAddressFilter(result);
            return new object[] {
                    retVal};
        }
        
        private void OnRemoveIPAddressFilterCompleted(object state) {
            if ((this.RemoveIPAddressFilterCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.RemoveIPAddressFilterCompleted(this, new RemoveIPAddressFilterCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RemoveIPAddressFilterAsync(RemoveIPAddressFilterRequest request) {
            this.RemoveIPAddressFilterAsync(request, null);
        }
    }
}
