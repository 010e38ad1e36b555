namespace Renmevik.Network.Onvif.WebService {
    
    
    /// <summary>
    /// Completed-event arguments of an ONVIF call made through one of the proxies' ...Async
    /// methods. The proxy's OnEnd... puts the response at index 0 of the results; Result reads
    /// it back, and rethrows the call's error first when there was one.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class OnvifCompletedEventArgs<TResponse> : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public OnvifCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TResponse Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TResponse)(this.results[0]));
            }
        }
    }
}
