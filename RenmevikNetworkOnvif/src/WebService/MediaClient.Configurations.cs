namespace Renmevik.Network.Onvif.WebService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class MediaClient : System.ServiceModel.ClientBase<Media>, Media {
        
        public void GetVideoEncoderConfigurationsAsync(GetVideoEncoderConfigurationsRequest request, object userState) {
            if ((this.onBeginGetVideoEncoderConfigurationsDelegate == null)) {
                this.onBeginGetVideoEncoderConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetVideoEncoderConfigurations);
            }
            if ((this.onEndGetVideoEncoderConfigurationsDelegate == null)) {
                this.onEndGetVideoEncoderConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetVideoEncoderConfigurations);
            }
            if ((this.onGetVideoEncoderConfigurationsCompletedDelegate == null)) {
                this.onGetVideoEncoderConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoEncoderConfigurationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetVideoEncoderConfigurationsDelegate, new object[] {
                        request}, this.onEndGetVideoEncoderConfigurationsDelegate, this.onGetVideoEncoderConfigurationsCompletedDelegate, userState);
        }
        
        public GetAudioSourceConfigurationsMediaResponse GetAudioSourceConfigurations(GetAudioSourceConfigurationsMediaRequest request) {
            return base.Channel.GetAudioSourceConfigurations(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioSourceConfigurations(GetAudioSourceConfigurationsMediaRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioSourceConfigurations(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioSourceConfigurationsMediaResponse EndGetAudioSourceConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetAudioSourceConfigurations(result);
        }
        
        private System.IAsyncResult OnBeginGetAudioSourceConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetAudioSourceConfigurationsMediaRequest inValue = ((GetAudioSourceConfigurationsMediaRequest)(inValues[0]));
            return this.BeginGetAudioSourceConfigurations(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetAudioSourceConfigurations(System.IAsyncResult result) {
            GetAudioSourceConfigurationsMediaResponse retVal = this.EndGetAudioSourceConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAudioSourceConfigurationsCompleted(object state) {
            if ((this.GetAudioSourceConfigurationsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioSourceConfigurationsCompleted(this, new GetAudioSourceConfigurationsMediaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioSourceConfigurationsAsync(GetAudioSourceConfigurationsMediaRequest request) {
            this.GetAudioSourceConfigurationsAsync(request, null);
        }
        
        public void GetAudioSourceConfigurationsAsync(GetAudioSourceConfigurationsMediaRequest request, object userState) {
            if ((this.onBeginGetAudioSourceConfigurationsDelegate == null)) {
                this.onBeginGetAudioSourceConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioSourceConfigurations);
            }
            if ((this.onEndGetAudioSourceConfigurationsDelegate == null)) {
                this.onEndGetAudioSourceConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioSourceConfigurations);
            }
            if ((this.onGetAudioSourceConfigurationsCompletedDelegate == null)) {
                this.onGetAudioSourceConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioSourceConfigurationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioSourceConfigurationsDelegate, new object[] {
                        request}, this.onEndGetAudioSourceConfigurationsDelegate, this.onGetAudioSourceConfigurationsCompletedDelegate, userState);
        }
        
        public GetAudioEncoderConfigurationsResponse GetAudioEncoderConfigurations(GetAudioEncoderConfigurationsRequest request) {
            return base.Channel.GetAudioEncoderConfigurations(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioEncoderConfigurations(GetAudioEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioEncoderConfigurations(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioEncoderConfigurationsResponse EndGetAudioEncoderConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetAudioEncoderConfigurations(result);
        }
        
        private System.IAsyncResult OnBeginGetAudioEncoderConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetAudioEncoderConfigurationsRequest inValue = ((GetAudioEncoderConfigurationsRequest)(inValues[0]));
            return this.BeginGetAudioEncoderConfigurations(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetAudioEncoderConfigurations(System.IAsyncResult result) {
            GetAudioEncoderConfigurationsResponse retVal = this.EndGetAudioEncoderConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAudioEncoderConfigurationsCompleted(object state) {
            if ((this.GetAudioEncoderConfigurationsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioEncoderConfigurationsCompleted(this, new GetAudioEncoderConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioEncoderConfigurationsAsync(GetAudioEncoderConfigurationsRequest request) {
            this.GetAudioEncoderConfigurationsAsync(request, null);
        }
        
        public void GetAudioEncoderConfigurationsAsync(GetAudioEncoderConfigurationsRequest request, object userState) {
            if ((this.onBeginGetAudioEncoderConfigurationsDelegate == null)) {
                this.onBeginGetAudioEncoderConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioEncoderConfigurations);
            }
            if ((this.onEndGetAudioEncoderConfigurationsDelegate == null)) {
                this.onEndGetAudioEncoderConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioEncoderConfigurations);
            }
            if ((this.onGetAudioEncoderConfigurationsCompletedDelegate == null)) {
                this.onGetAudioEncoderConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioEncoderConfigurationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioEncoderConfigurationsDelegate, new object[] {
                        request}, this.onEndGetAudioEncoderConfigurationsDelegate, this.onGetAudioEncoderConfigurationsCompletedDelegate, userState);
        }
        
        public GetVideoAnalyticsConfigurationsResponse GetVideoAnalyticsConfigurations(GetVideoAnalyticsConfigurationsRequest request) {
            return base.Channel.GetVideoAnalyticsConfigurations(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoAnalyticsConfigurations(GetVideoAnalyticsConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoAnalyticsConfigurations(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetVideoAnalyticsConfigurationsResponse EndGetVideoAnalyticsConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetVideoAnalyticsConfigurations(result);
        }
        
        private System.IAsyncResult OnBeginGetVideoAnalyticsConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetVideoAnalyticsConfigurationsRequest inValue = ((GetVideoAnalyticsConfigurationsRequest)(inValues[0]));
            return this.BeginGetVideoAnalyticsConfigurations(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetVideoAnalyticsConfigurations(System.IAsyncResult result) {
            GetVideoAnalyticsConfigurationsResponse retVal = this.EndGetVideoAnalyticsConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVideoAnalyticsConfigurationsCompleted(object state) {
            if ((this.GetVideoAnalyticsConfigurationsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVideoAnalyticsConfigurationsCompleted(this, new GetVideoAnalyticsConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVideoAnalyticsConfigurationsAsync(GetVideoAnalyticsConfigurationsRequest request) {
            this.GetVideoAnalyticsConfigurationsAsync(request, null);
        }
        
        public void GetVideoAnalyticsConfigurationsAsync(GetVideoAnalyticsConfigurationsRequest request, object userState) {
            if ((this.onBeginGetVideoAnalyticsConfigurationsDelegate == null)) {
                this.onBeginGetVideoAnalyticsConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetVideoAnalyticsConfigurations);
            }
            if ((this.onEndGetVideoAnalyticsConfigurationsDelegate == null)) {
                this.onEndGetVideoAnalyticsConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetVideoAnalyticsConfigurations);
            }
            if ((this.onGetVideoAnalyticsConfigurationsCompletedDelegate == null)) {
                this.onGetVideoAnalyticsConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoAnalyticsConfigurationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetVideoAnalyticsConfigurationsDelegate, new object[] {
                        request}, this.onEndGetVideoAnalyticsConfigurationsDelegate, this.onGetVideoAnalyticsConfigurationsCompletedDelegate, userState);
        }
        
        public GetMetadataConfigurationsResponse GetMetadataConfigurations(GetMetadataConfigurationsRequest request) {
            return base.Channel.GetMetadataConfigurations(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMetadataConfigurations(GetMetadataConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMetadataConfigurations(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetMetadataConfigurationsResponse EndGetMetadataConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetMetadataConfigurations(result);
        }
        
        private System.IAsyncResult OnBeginGetMetadataConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetMetadataConfigurationsRequest inValue = ((GetMetadataConfigurationsRequest)(inValues[0]));
            return this.BeginGetMetadataConfigurations(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetMetadataConfigurations(System.IAsyncResult result) {
            GetMetadataConfigurationsResponse retVal = this.EndGetMetadataConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetMetadataConfigurationsCompleted(object state) {
            if ((this.GetMetadataConfigurationsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetMetadataConfigurationsCompleted(this, new GetMetadataConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetMetadataConfigurationsAsync(GetMetadataConfigurationsRequest request) {
            this.GetMetadataConfigurationsAsync(request, null);
        }
        
        public void GetMetadataConfigurationsAsync(GetMetadataConfigurationsRequest request, object userState) {
            if ((this.onBeginGetMetadataConfigurationsDelegate == null)) {
                this.onBeginGetMetadataConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetMetadataConfigurations);
            }
            if ((this.onEndGetMetadataConfigurationsDelegate == null)) {
                this.onEndGetMetadataConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetMetadataConfigurations);
            }
            if ((this.onGetMetadataConfigurationsCompletedDelegate == null)) {
                this.onGetMetadataConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMetadataConfigurationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetMetadataConfigurationsDelegate, new object[] {
                        request}, this.onEndGetMetadataConfigurationsDelegate, this.onGetMetadataConfigurationsCompletedDelegate, userState);
        }
        
        public GetAudioOutputConfigurationsMediaResponse GetAudioOutputConfigurations(GetAudioOutputConfigurationsMediaRequest request) {
            return base.Channel.GetAudioOutputConfigurations(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioOutputConfigurations(GetAudioOutputConfigurationsMediaRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioOutputConfigurations(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioOutputConfigurationsMediaResponse EndGetAudioOutputConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetAudioOutputConfigurations(result);
        }
        
        private System.IAsyncResult OnBeginGetAudioOutputConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetAudioOutputConfigurationsMediaRequest inValue = ((GetAudioOutputConfigurationsMediaRequest)(inValues[0]));
            return this.BeginGetAudioOutputConfigurations(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetAudioOutputConfigurations(System.IAsyncResult result) {
            GetAudioOutputConfigurationsMediaResponse retVal = this.EndGetAudioOutputConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAudioOutputConfigurationsCompleted(object state) {
            if ((this.GetAudioOutputConfigurationsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioOutputConfigurationsCompleted(this, new GetAudioOutputConfigurationsMediaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioOutputConfigurationsAsync(GetAudioOutputConfigurationsMediaRequest request) {
            this.GetAudioOutputConfigurationsAsync(request, null);
        }
        
        public void GetAudioOutputConfigurationsAsync(GetAudioOutputConfigurationsMediaRequest request, object userState) {
            if ((this.onBeginGetAudioOutputConfigurationsDelegate == null)) {
                this.onBeginGetAudioOutputConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioOutputConfigurations);
            }
            if ((this.onEndGetAudioOutputConfigurationsDelegate == null)) {
                this.onEndGetAudioOutputConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioOutputConfigurations);
            }
            if ((this.onGetAudioOutputConfigurationsCompletedDelegate == null)) {
                this.onGetAudioOutputConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioOutputConfigurationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioOutputConfigurationsDelegate, new object[] {
                        request}, this.onEndGetAudioOutputConfigurationsDelegate, this.onGetAudioOutputConfigurationsCompletedDelegate, userState);
        }
        
        public GetAudioDecoderConfigurationsResponse GetAudioDecoderConfigurations(GetAudioDecoderConfigurationsRequest request) {
            return base.Channel.GetAudioDecoderConfigurations(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioDecoderConfigurations(GetAudioDecoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioDecoderConfigurations(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioDecoderConfigurationsResponse EndGetAudioDecoderConfigurations(System.IAsyncResult result) {
            return base.Channel.EndGetAudioDecoderConfigurations(result);
        }
        
        private System.IAsyncResult OnBeginGetAudioDecoderConfigurations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetAudioDecoderConfigurationsRequest inValue = ((GetAudioDecoderConfigurationsRequest)(inValues[0]));
            return this.BeginGetAudioDecoderConfigurations(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetAudioDecoderConfigurations(System.IAsyncResult result) {
            GetAudioDecoderConfigurationsResponse retVal = this.EndGetAudioDecoderConfigurations(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAudioDecoderConfigurationsCompleted(object state) {
            if ((this.GetAudioDecoderConfigurationsCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioDecoderConfigurationsCompleted(this, new GetAudioDecoderConfigurationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioDecoderConfigurationsAsync(GetAudioDecoderConfigurationsRequest request) {
            this.GetAudioDecoderConfigurationsAsync(request, null);
        }
        
        public void GetAudioDecoderConfigurationsAsync(GetAudioDecoderConfigurationsRequest request, object userState) {
            if ((this.onBeginGetAudioDecoderConfigurationsDelegate == null)) {
                this.onBeginGetAudioDecoderConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetAudioDecoderConfigurations);
            }
            if ((this.onEndGetAudioDecoderConfigurationsDelegate == null)) {
                this.onEndGetAudioDecoderConfigurationsDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetAudioDecoderConfigurations);
            }
            if ((this.onGetAudioDecoderConfigurationsCompletedDelegate == null)) {
                this.onGetAudioDecoderConfigurationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAudioDecoderConfigurationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAudioDecoderConfigurationsDelegate, new object[] {
                        request}, this.onEndGetAudioDecoderConfigurationsDelegate, this.onGetAudioDecoderConfigurationsCompletedDelegate, userState);
        }
        
        public GetVideoSourceConfigurationMediaResponse GetVideoSourceConfiguration(GetVideoSourceConfigurationMediaRequest request) {
            return base.Channel.GetVideoSourceConfiguration(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoSourceConfiguration(GetVideoSourceConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoSourceConfiguration(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetVideoSourceConfigurationMediaResponse EndGetVideoSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetVideoSourceConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginGetVideoSourceConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetVideoSourceConfigurationMediaRequest inValue = ((GetVideoSourceConfigurationMediaRequest)(inValues[0]));
            return this.BeginGetVideoSourceConfiguration(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetVideoSourceConfiguration(System.IAsyncResult result) {
            GetVideoSourceConfigurationMediaResponse retVal = this.EndGetVideoSourceConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVideoSourceConfigurationCompleted(object state) {
            if ((this.GetVideoSourceConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVideoSourceConfigurationCompleted(this, new GetVideoSourceConfigurationMediaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVideoSourceConfigurationAsync(GetVideoSourceConfigurationMediaRequest request) {
            this.GetVideoSourceConfigurationAsync(request, null);
        }
        
        public void GetVideoSourceConfigurationAsync(GetVideoSourceConfigurationMediaRequest request, object userState) {
            if ((this.onBeginGetVideoSourceConfigurationDelegate == null)) {
                this.onBeginGetVideoSourceConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetVideoSourceConfiguration);
            }
            if ((this.onEndGetVideoSourceConfigurationDelegate == null)) {
                this.onEndGetVideoSourceConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetVideoSourceConfiguration);
            }
            if ((this.onGetVideoSourceConfigurationCompletedDelegate == null)) {
                this.onGetVideoSourceConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoSourceConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetVideoSourceConfigurationDelegate, new object[] {
                        request}, this.onEndGetVideoSourceConfigurationDelegate, this.onGetVideoSourceConfigurationCompletedDelegate, userState);
        }
        
        public GetVideoEncoderConfigurationResponse GetVideoEncoderConfiguration(GetVideoEncoderConfigurationRequest request) {
            return base.Channel.GetVideoEncoderConfiguration(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetVideoEncoderConfiguration(GetVideoEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVideoEncoderConfiguration(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetVideoEncoderConfigurationResponse EndGetVideoEncoderConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetVideoEncoderConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginGetVideoEncoderConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetVideoEncoderConfigurationRequest inValue = ((GetVideoEncoderConfigurationRequest)(inValues[0]));
            return this.BeginGetVideoEncoderConfiguration(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetVideoEncoderConfiguration(System.IAsyncResult result) {
            GetVideoEncoderConfigurationResponse retVal = this.EndGetVideoEncoderConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVideoEncoderConfigurationCompleted(object state) {
            if ((this.GetVideoEncoderConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVideoEncoderConfigurationCompleted(this, new GetVideoEncoderConfigurationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVideoEncoderConfigurationAsync(GetVideoEncoderConfigurationRequest request) {
            this.GetVideoEncoderConfigurationAsync(request, null);
        }
        
        public void GetVideoEncoderConfigurationAsync(GetVideoEncoderConfigurationRequest request, object userState) {
            if ((this.onBeginGetVideoEncoderConfigurationDelegate == null)) {
                this.onBeginGetVideoEncoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.BeginOperationDelegate(this.OnBeginGetVideoEncoderConfiguration);
            }
            if ((this.onEndGetVideoEncoderConfigurationDelegate == null)) {
                this.onEndGetVideoEncoderConfigurationDelegate = new System.ServiceModel.ClientBase<Media>.EndOperationDelegate(this.OnEndGetVideoEncoderConfiguration);
            }
            if ((this.onGetVideoEncoderConfigurationCompletedDelegate == null)) {
                this.onGetVideoEncoderConfigurationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVideoEncoderConfigurationCompleted);
            }
            base.InvokeAsync(this.onBeginGetVideoEncoderConfigurationDelegate, new object[] {
                        request}, this.onEndGetVideoEncoderConfigurationDelegate, this.onGetVideoEncoderConfigurationCompletedDelegate, userState);
        }
        
        public GetAudioSourceConfigurationMediaResponse GetAudioSourceConfiguration(GetAudioSourceConfigurationMediaRequest request) {
            return base.Channel.GetAudioSourceConfiguration(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAudioSourceConfiguration(GetAudioSourceConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAudioSourceConfiguration(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public GetAudioSourceConfigurationMediaResponse EndGetAudioSourceConfiguration(System.IAsyncResult result) {
            return base.Channel.EndGetAudioSourceConfiguration(result);
        }
        
        private System.IAsyncResult OnBeginGetAudioSourceConfiguration(object[] inValues, System.AsyncCallback callback, object asyncState) {
            GetAudioSourceConfigurationMediaRequest inValue = ((GetAudioSourceConfigurationMediaRequest)(inValues[0]));
            return this.BeginGetAudioSourceConfiguration(inValue, callback, asyncState);
        }
        
        private object[] OnEndGetAudioSourceConfiguration(System.IAsyncResult result) {
            GetAudioSourceConfigurationMediaResponse retVal = this.EndGetAudioSourceConfiguration(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAudioSourceConfigurationCompleted(object state) {
            if ((this.GetAudioSourceConfigurationCompleted != null)) {
                System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Media>.InvokeAsyncCompletedEventArgs)(state));
                this.GetAudioSourceConfigurationCompleted(this, new GetAudioSourceConfigurationMediaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAudioSourceConfigurationAsync(GetAudioSourceConfigurationMediaRequest request) {
            this.GetAudioSourceConfigurationAsync(request, null);
        }
    }
}
