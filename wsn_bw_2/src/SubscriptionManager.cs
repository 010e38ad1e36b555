using System;

namespace wsn_bw_2
{
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ServiceModel;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://docs.oasis-open.org/wsn/bw-2", ConfigurationName="wsn_bw_2.SubscriptionManager")]
    public interface SubscriptionManager
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/RenewRequest", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/RenewRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.UnacceptableTerminationTimeFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/RenewRequest", Name="UnacceptableTerminationTimeFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        RenewResponse Renew(RenewRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/RenewRequest", ReplyAction="*")]
        System.IAsyncResult BeginRenew(RenewRequest request, System.AsyncCallback callback, object asyncState);

        RenewResponse EndRenew(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.ResourceUnknownFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", Name="ResourceUnknownFault", Namespace="http://docs.oasis-open.org/wsrf/r-2")]
        [System.ServiceModel.FaultContractAttribute(typeof(Renmevik.Network.Onvif.WebService.UnableToDestroySubscriptionFaultType), Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", Name="UnableToDestroySubscriptionFault", Namespace="http://docs.oasis-open.org/wsn/b-2")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        UnsubscribeResponse Unsubscribe(UnsubscribeRequest request);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://docs.oasis-open.org/wsn/bw-2/SubscriptionManager/UnsubscribeRequest", ReplyAction="*")]
        System.IAsyncResult BeginUnsubscribe(UnsubscribeRequest request, System.AsyncCallback callback, object asyncState);

        UnsubscribeResponse EndUnsubscribe(System.IAsyncResult result);
    }
}
