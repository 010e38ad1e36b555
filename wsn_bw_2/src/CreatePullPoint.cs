namespace wsn_bw_2
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://docs.oasis-open.org/wsn/bw-2", ConfigurationName="wsn_bw_2.CreatePullPoint")]
    public interface CreatePullPoint
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://docs.oasis-open.org/wsn/bw-2/CreatePullPoint/CreatePullPointRequest", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.UnableToCreatePullPointFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/CreatePullPoint/CreatePullPointRequest", Name="UnableToCreatePullPointFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        // CODEGEN WARNING: Generating wrapped message (parameter name request from message part name CreatePullPointRequest) as the operation now has multiple parameters. To force generation of unwrapped messages, apply the MessageParameterAttribute to each parameter.
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        CreatePullPointResponse CreatePullPoint(CreatePullPointRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/CreatePullPoint/CreatePullPointRequest", ReplyAction="*")]
        // CODEGEN WARNING: Generating wrapped message (parameter name request from message part name CreatePullPointRequest) as the operation now has multiple parameters. To force generation of unwrapped messages, apply the MessageParameterAttribute to each parameter.
        System.IAsyncResult BeginCreatePullPoint(CreatePullPointRequest request, System.AsyncCallback callback, object asyncState);
        
        CreatePullPointResponse EndCreatePullPoint(System.IAsyncResult result);
    }
}
