namespace wsn_bw_2
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://docs.oasis-open.org/wsn/bw-2", ConfigurationName="wsn_bw_2.NotificationProducer")]
    public interface NotificationProducer
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.InvalidFilterFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", Name="InvalidFilterFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.TopicExpressionDialectUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", Name="TopicExpressionDialectUnknownFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.InvalidTopicExpressionFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", Name="InvalidTopicExpressionFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.TopicNotSupportedFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", Name="TopicNotSupportedFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.InvalidProducerPropertiesExpressionFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", Name="InvalidProducerPropertiesExpressionFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.InvalidMessageContentExpressionFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", Name="InvalidMessageContentExpressionFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.UnacceptableInitialTerminationTimeFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", Name="UnacceptableInitialTerminationTimeFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.UnrecognizedPolicyRequestFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", Name="UnrecognizedPolicyRequestFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.UnsupportedPolicyRequestFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", Name="UnsupportedPolicyRequestFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.NotifyMessageNotSupportedFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", Name="NotifyMessageNotSupportedFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.SubscribeCreationFailedFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", Name="SubscribeCreationFailedFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        // CODEGEN WARNING: Generating wrapped message (parameter name request from message part name SubscribeRequest) as the operation now has multiple parameters. To force generation of unwrapped messages, apply the MessageParameterAttribute to each parameter.
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SubscribeResponse Subscribe(SubscribeRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/SubscribeRequest", ReplyAction="*")]
        // CODEGEN WARNING: Generating wrapped message (parameter name request from message part name SubscribeRequest) as the operation now has multiple parameters. To force generation of unwrapped messages, apply the MessageParameterAttribute to each parameter.
        System.IAsyncResult BeginSubscribe(SubscribeRequest request, System.AsyncCallback callback, object asyncState);
        
        SubscribeResponse EndSubscribe(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/GetCurrentMessageRequest", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/GetCurrentMessageRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.TopicExpressionDialectUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/GetCurrentMessageRequest", Name="TopicExpressionDialectUnknownFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.InvalidTopicExpressionFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/GetCurrentMessageRequest", Name="InvalidTopicExpressionFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.TopicNotSupportedFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/GetCurrentMessageRequest", Name="TopicNotSupportedFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.NoCurrentMessageOnTopicFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/GetCurrentMessageRequest", Name="NoCurrentMessageOnTopicFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.MultipleTopicsSpecifiedFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/GetCurrentMessageRequest", Name="MultipleTopicsSpecifiedFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        // CODEGEN WARNING: Generating wrapped message (parameter name request from message part name GetCurrentMessageRequest) as the operation now has multiple parameters. To force generation of unwrapped messages, apply the MessageParameterAttribute to each parameter.
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetCurrentMessageResponse GetCurrentMessage(GetCurrentMessageRequest request);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/NotificationProducer/GetCurrentMessageRequest", ReplyAction="*")]
        // CODEGEN WARNING: Generating wrapped message (parameter name request from message part name GetCurrentMessageRequest) as the operation now has multiple parameters. To force generation of unwrapped messages, apply the MessageParameterAttribute to each parameter.
        System.IAsyncResult BeginGetCurrentMessage(GetCurrentMessageRequest request, System.AsyncCallback callback, object asyncState);
        
        GetCurrentMessageResponse EndGetCurrentMessage(System.IAsyncResult result);
    }
}
