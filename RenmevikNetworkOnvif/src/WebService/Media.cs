namespace Renmevik.Network.Onvif.WebService {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver10/media/wsdl", ConfigurationName="Renmevik.Network.Onvif.WebService.Media")]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ConfigurationEntity))]
    [System.ServiceModel.ServiceKnownTypeAttribute(typeof(DeviceEntity))]
    public interface Media {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/RemoveVideoAnalyticsConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RemoveVideoAnalyticsConfigurationResponse RemoveVideoAnalyticsConfiguration(RemoveVideoAnalyticsConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/RemoveVideoAnalyticsConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginRemoveVideoAnalyticsConfiguration(RemoveVideoAnalyticsConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        RemoveVideoAnalyticsConfigurationResponse EndRemoveVideoAnalyticsConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/AddMetadataConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AddMetadataConfigurationResponse AddMetadataConfiguration(AddMetadataConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/AddMetadataConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginAddMetadataConfiguration(AddMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        AddMetadataConfigurationResponse EndAddMetadataConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/RemoveMetadataConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RemoveMetadataConfigurationResponse RemoveMetadataConfiguration(RemoveMetadataConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/RemoveMetadataConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginRemoveMetadataConfiguration(RemoveMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        RemoveMetadataConfigurationResponse EndRemoveMetadataConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/AddAudioOutputConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AddAudioOutputConfigurationResponse AddAudioOutputConfiguration(AddAudioOutputConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/AddAudioOutputConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginAddAudioOutputConfiguration(AddAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        AddAudioOutputConfigurationResponse EndAddAudioOutputConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/RemoveAudioOutputConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RemoveAudioOutputConfigurationResponse RemoveAudioOutputConfiguration(RemoveAudioOutputConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/RemoveAudioOutputConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginRemoveAudioOutputConfiguration(RemoveAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        RemoveAudioOutputConfigurationResponse EndRemoveAudioOutputConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/AddAudioDecoderConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AddAudioDecoderConfigurationResponse AddAudioDecoderConfiguration(AddAudioDecoderConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/AddAudioDecoderConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginAddAudioDecoderConfiguration(AddAudioDecoderConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        AddAudioDecoderConfigurationResponse EndAddAudioDecoderConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/RemoveAudioDecoderConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RemoveAudioDecoderConfigurationResponse RemoveAudioDecoderConfiguration(RemoveAudioDecoderConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/RemoveAudioDecoderConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginRemoveAudioDecoderConfiguration(RemoveAudioDecoderConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        RemoveAudioDecoderConfigurationResponse EndRemoveAudioDecoderConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/DeleteProfile", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        DeleteProfileResponse DeleteProfile(DeleteProfileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/DeleteProfile", ReplyAction="*")]
        System.IAsyncResult BeginDeleteProfile(DeleteProfileRequest request, System.AsyncCallback callback, object asyncState);
        
        DeleteProfileResponse EndDeleteProfile(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetVideoSourceConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetVideoSourceConfigurationsMediaResponse GetVideoSourceConfigurations(GetVideoSourceConfigurationsMediaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetVideoSourceConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoSourceConfigurations(GetVideoSourceConfigurationsMediaRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoSourceConfigurationsMediaResponse EndGetVideoSourceConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetVideoEncoderConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetVideoEncoderConfigurationsResponse GetVideoEncoderConfigurations(GetVideoEncoderConfigurationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetVideoEncoderConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoEncoderConfigurations(GetVideoEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoEncoderConfigurationsResponse EndGetVideoEncoderConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioSourceConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetAudioSourceConfigurationsMediaResponse GetAudioSourceConfigurations(GetAudioSourceConfigurationsMediaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetAudioSourceConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioSourceConfigurations(GetAudioSourceConfigurationsMediaRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioSourceConfigurationsMediaResponse EndGetAudioSourceConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioEncoderConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetAudioEncoderConfigurationsResponse GetAudioEncoderConfigurations(GetAudioEncoderConfigurationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetAudioEncoderConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioEncoderConfigurations(GetAudioEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioEncoderConfigurationsResponse EndGetAudioEncoderConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetVideoAnalyticsConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetVideoAnalyticsConfigurationsResponse GetVideoAnalyticsConfigurations(GetVideoAnalyticsConfigurationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetVideoAnalyticsConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoAnalyticsConfigurations(GetVideoAnalyticsConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoAnalyticsConfigurationsResponse EndGetVideoAnalyticsConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetMetadataConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetMetadataConfigurationsResponse GetMetadataConfigurations(GetMetadataConfigurationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetMetadataConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetMetadataConfigurations(GetMetadataConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetMetadataConfigurationsResponse EndGetMetadataConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioOutputConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetAudioOutputConfigurationsMediaResponse GetAudioOutputConfigurations(GetAudioOutputConfigurationsMediaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetAudioOutputConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioOutputConfigurations(GetAudioOutputConfigurationsMediaRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioOutputConfigurationsMediaResponse EndGetAudioOutputConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioDecoderConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetAudioDecoderConfigurationsResponse GetAudioDecoderConfigurations(GetAudioDecoderConfigurationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetAudioDecoderConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioDecoderConfigurations(GetAudioDecoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioDecoderConfigurationsResponse EndGetAudioDecoderConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetVideoSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetVideoSourceConfigurationMediaResponse GetVideoSourceConfiguration(GetVideoSourceConfigurationMediaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetVideoSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoSourceConfiguration(GetVideoSourceConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoSourceConfigurationMediaResponse EndGetVideoSourceConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetVideoEncoderConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetVideoEncoderConfigurationResponse GetVideoEncoderConfiguration(GetVideoEncoderConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetVideoEncoderConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoEncoderConfiguration(GetVideoEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoEncoderConfigurationResponse EndGetVideoEncoderConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetAudioSourceConfigurationMediaResponse GetAudioSourceConfiguration(GetAudioSourceConfigurationMediaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetAudioSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioSourceConfiguration(GetAudioSourceConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioSourceConfigurationMediaResponse EndGetAudioSourceConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioEncoderConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetAudioEncoderConfigurationResponse GetAudioEncoderConfiguration(GetAudioEncoderConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetAudioEncoderConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioEncoderConfiguration(GetAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioEncoderConfigurationResponse EndGetAudioEncoderConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetVideoAnalyticsConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetVideoAnalyticsConfigurationResponse GetVideoAnalyticsConfiguration(GetVideoAnalyticsConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetVideoAnalyticsConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoAnalyticsConfiguration(GetVideoAnalyticsConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoAnalyticsConfigurationResponse EndGetVideoAnalyticsConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetMetadataConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetMetadataConfigurationResponse GetMetadataConfiguration(GetMetadataConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetMetadataConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetMetadataConfiguration(GetMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetMetadataConfigurationResponse EndGetMetadataConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioOutputConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetAudioOutputConfigurationMediaResponse GetAudioOutputConfiguration(GetAudioOutputConfigurationMediaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetAudioOutputConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioOutputConfiguration(GetAudioOutputConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioOutputConfigurationMediaResponse EndGetAudioOutputConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioDecoderConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetAudioDecoderConfigurationResponse GetAudioDecoderConfiguration(GetAudioDecoderConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetAudioDecoderConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioDecoderConfiguration(GetAudioDecoderConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioDecoderConfigurationResponse EndGetAudioDecoderConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleVideoEncoderConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetCompatibleVideoEncoderConfigurationsResponse GetCompatibleVideoEncoderConfigurations(GetCompatibleVideoEncoderConfigurationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleVideoEncoderConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetCompatibleVideoEncoderConfigurations(GetCompatibleVideoEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetCompatibleVideoEncoderConfigurationsResponse EndGetCompatibleVideoEncoderConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleVideoSourceConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetCompatibleVideoSourceConfigurationsResponse GetCompatibleVideoSourceConfigurations(GetCompatibleVideoSourceConfigurationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleVideoSourceConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetCompatibleVideoSourceConfigurations(GetCompatibleVideoSourceConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetCompatibleVideoSourceConfigurationsResponse EndGetCompatibleVideoSourceConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleAudioEncoderConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetCompatibleAudioEncoderConfigurationsResponse GetCompatibleAudioEncoderConfigurations(GetCompatibleAudioEncoderConfigurationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleAudioEncoderConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetCompatibleAudioEncoderConfigurations(GetCompatibleAudioEncoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetCompatibleAudioEncoderConfigurationsResponse EndGetCompatibleAudioEncoderConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleAudioSourceConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetCompatibleAudioSourceConfigurationsResponse GetCompatibleAudioSourceConfigurations(GetCompatibleAudioSourceConfigurationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleAudioSourceConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetCompatibleAudioSourceConfigurations(GetCompatibleAudioSourceConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetCompatibleAudioSourceConfigurationsResponse EndGetCompatibleAudioSourceConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleVideoAnalyticsConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetCompatibleVideoAnalyticsConfigurationsResponse GetCompatibleVideoAnalyticsConfigurations(GetCompatibleVideoAnalyticsConfigurationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleVideoAnalyticsConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetCompatibleVideoAnalyticsConfigurations(GetCompatibleVideoAnalyticsConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetCompatibleVideoAnalyticsConfigurationsResponse EndGetCompatibleVideoAnalyticsConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleMetadataConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetCompatibleMetadataConfigurationsResponse GetCompatibleMetadataConfigurations(GetCompatibleMetadataConfigurationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleMetadataConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetCompatibleMetadataConfigurations(GetCompatibleMetadataConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetCompatibleMetadataConfigurationsResponse EndGetCompatibleMetadataConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleAudioOutputConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetCompatibleAudioOutputConfigurationsResponse GetCompatibleAudioOutputConfigurations(GetCompatibleAudioOutputConfigurationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleAudioOutputConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetCompatibleAudioOutputConfigurations(GetCompatibleAudioOutputConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetCompatibleAudioOutputConfigurationsResponse EndGetCompatibleAudioOutputConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleAudioDecoderConfigurations", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetCompatibleAudioDecoderConfigurationsResponse GetCompatibleAudioDecoderConfigurations(GetCompatibleAudioDecoderConfigurationsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetCompatibleAudioDecoderConfigurations", ReplyAction="*")]
        System.IAsyncResult BeginGetCompatibleAudioDecoderConfigurations(GetCompatibleAudioDecoderConfigurationsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetCompatibleAudioDecoderConfigurationsResponse EndGetCompatibleAudioDecoderConfigurations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/SetVideoSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetVideoSourceConfigurationMediaResponse SetVideoSourceConfiguration(SetVideoSourceConfigurationMediaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/SetVideoSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetVideoSourceConfiguration(SetVideoSourceConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState);
        
        SetVideoSourceConfigurationMediaResponse EndSetVideoSourceConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/SetVideoEncoderConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetVideoEncoderConfigurationResponse SetVideoEncoderConfiguration(SetVideoEncoderConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/SetVideoEncoderConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetVideoEncoderConfiguration(SetVideoEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetVideoEncoderConfigurationResponse EndSetVideoEncoderConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/SetAudioSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetAudioSourceConfigurationMediaResponse SetAudioSourceConfiguration(SetAudioSourceConfigurationMediaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/SetAudioSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetAudioSourceConfiguration(SetAudioSourceConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState);
        
        SetAudioSourceConfigurationMediaResponse EndSetAudioSourceConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/SetAudioEncoderConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetAudioEncoderConfigurationResponse SetAudioEncoderConfiguration(SetAudioEncoderConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/SetAudioEncoderConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetAudioEncoderConfiguration(SetAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetAudioEncoderConfigurationResponse EndSetAudioEncoderConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/SetVideoAnalyticsConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetVideoAnalyticsConfigurationResponse SetVideoAnalyticsConfiguration(SetVideoAnalyticsConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/SetVideoAnalyticsConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetVideoAnalyticsConfiguration(SetVideoAnalyticsConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetVideoAnalyticsConfigurationResponse EndSetVideoAnalyticsConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/SetMetadataConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetMetadataConfigurationResponse SetMetadataConfiguration(SetMetadataConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/SetMetadataConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetMetadataConfiguration(SetMetadataConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetMetadataConfigurationResponse EndSetMetadataConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/SetAudioOutputConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetAudioOutputConfigurationResponse SetAudioOutputConfiguration(SetAudioOutputConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/SetAudioOutputConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetAudioOutputConfiguration(SetAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        SetAudioOutputConfigurationResponse EndSetAudioOutputConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/SetAudioDecoderConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetAudioDecoderConfigurationResponse SetAudioDecoderConfiguration(SetAudioDecoderConfigurationMediaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/SetAudioDecoderConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetAudioDecoderConfiguration(SetAudioDecoderConfigurationMediaRequest request, System.AsyncCallback callback, object asyncState);
        
        SetAudioDecoderConfigurationResponse EndSetAudioDecoderConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetVideoSourceConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetVideoSourceConfigurationOptionsMediaResponse GetVideoSourceConfigurationOptions(GetVideoSourceConfigurationOptionsMediaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetVideoSourceConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoSourceConfigurationOptions(GetVideoSourceConfigurationOptionsMediaRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoSourceConfigurationOptionsMediaResponse EndGetVideoSourceConfigurationOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetVideoEncoderConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetVideoEncoderConfigurationOptionsResponse GetVideoEncoderConfigurationOptions(GetVideoEncoderConfigurationOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetVideoEncoderConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoEncoderConfigurationOptions(GetVideoEncoderConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetVideoEncoderConfigurationOptionsResponse EndGetVideoEncoderConfigurationOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioSourceConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetAudioSourceConfigurationOptionsMediaResponse GetAudioSourceConfigurationOptions(GetAudioSourceConfigurationOptionsMediaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetAudioSourceConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioSourceConfigurationOptions(GetAudioSourceConfigurationOptionsMediaRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioSourceConfigurationOptionsMediaResponse EndGetAudioSourceConfigurationOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioEncoderConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetAudioEncoderConfigurationOptionsResponse GetAudioEncoderConfigurationOptions(GetAudioEncoderConfigurationOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetAudioEncoderConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioEncoderConfigurationOptions(GetAudioEncoderConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioEncoderConfigurationOptionsResponse EndGetAudioEncoderConfigurationOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetMetadataConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetMetadataConfigurationOptionsResponse GetMetadataConfigurationOptions(GetMetadataConfigurationOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetMetadataConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetMetadataConfigurationOptions(GetMetadataConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetMetadataConfigurationOptionsResponse EndGetMetadataConfigurationOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioOutputConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetAudioOutputConfigurationOptionsMediaResponse GetAudioOutputConfigurationOptions(GetAudioOutputConfigurationOptionsMediaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetAudioOutputConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioOutputConfigurationOptions(GetAudioOutputConfigurationOptionsMediaRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioOutputConfigurationOptionsMediaResponse EndGetAudioOutputConfigurationOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetAudioDecoderConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetAudioDecoderConfigurationOptionsResponse GetAudioDecoderConfigurationOptions(GetAudioDecoderConfigurationOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetAudioDecoderConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioDecoderConfigurationOptions(GetAudioDecoderConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        
        GetAudioDecoderConfigurationOptionsResponse EndGetAudioDecoderConfigurationOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetGuaranteedNumberOfVideoEncoderInstances", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetGuaranteedNumberOfVideoEncoderInstancesResponse GetGuaranteedNumberOfVideoEncoderInstances(GetGuaranteedNumberOfVideoEncoderInstancesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetGuaranteedNumberOfVideoEncoderInstances", ReplyAction="*")]
        System.IAsyncResult BeginGetGuaranteedNumberOfVideoEncoderInstances(GetGuaranteedNumberOfVideoEncoderInstancesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetGuaranteedNumberOfVideoEncoderInstancesResponse EndGetGuaranteedNumberOfVideoEncoderInstances(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetStreamUri", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetStreamUriResponse GetStreamUri(GetStreamUriRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetStreamUri", ReplyAction="*")]
        System.IAsyncResult BeginGetStreamUri(GetStreamUriRequest request, System.AsyncCallback callback, object asyncState);
        
        GetStreamUriResponse EndGetStreamUri(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/StartMulticastStreaming", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        StartMulticastStreamingResponse StartMulticastStreaming(StartMulticastStreamingRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/StartMulticastStreaming", ReplyAction="*")]
        System.IAsyncResult BeginStartMulticastStreaming(StartMulticastStreamingRequest request, System.AsyncCallback callback, object asyncState);
        
        StartMulticastStreamingResponse EndStartMulticastStreaming(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/StopMulticastStreaming", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        StopMulticastStreamingResponse StopMulticastStreaming(StopMulticastStreamingRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/StopMulticastStreaming", ReplyAction="*")]
        System.IAsyncResult BeginStopMulticastStreaming(StopMulticastStreamingRequest request, System.AsyncCallback callback, object asyncState);
        
        StopMulticastStreamingResponse EndStopMulticastStreaming(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/SetSynchronizationPoint", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        SetSynchronizationPointResponse SetSynchronizationPoint(SetSynchronizationPointRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/SetSynchronizationPoint", ReplyAction="*")]
        System.IAsyncResult BeginSetSynchronizationPoint(SetSynchronizationPointRequest request, System.AsyncCallback callback, object asyncState);
        
        SetSynchronizationPointResponse EndSetSynchronizationPoint(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetSnapshotUri", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetSnapshotUriResponse GetSnapshotUri(GetSnapshotUriRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetSnapshotUri", ReplyAction="*")]
        System.IAsyncResult BeginGetSnapshotUri(GetSnapshotUriRequest request, System.AsyncCallback callback, object asyncState);
        
        GetSnapshotUriResponse EndGetSnapshotUri(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/GetProfiles", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        GetProfilesResponse GetProfiles(GetProfilesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/GetProfiles", ReplyAction="*")]
        System.IAsyncResult BeginGetProfiles(GetProfilesRequest request, System.AsyncCallback callback, object asyncState);
        
        GetProfilesResponse EndGetProfiles(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/AddVideoSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AddVideoSourceConfigurationResponse AddVideoSourceConfiguration(AddVideoSourceConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/AddVideoSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginAddVideoSourceConfiguration(AddVideoSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        AddVideoSourceConfigurationResponse EndAddVideoSourceConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/RemoveVideoSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RemoveVideoSourceConfigurationResponse RemoveVideoSourceConfiguration(RemoveVideoSourceConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/RemoveVideoSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginRemoveVideoSourceConfiguration(RemoveVideoSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        RemoveVideoSourceConfigurationResponse EndRemoveVideoSourceConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/AddAudioEncoderConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AddAudioEncoderConfigurationResponse AddAudioEncoderConfiguration(AddAudioEncoderConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/AddAudioEncoderConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginAddAudioEncoderConfiguration(AddAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        AddAudioEncoderConfigurationResponse EndAddAudioEncoderConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/RemoveAudioEncoderConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RemoveAudioEncoderConfigurationResponse RemoveAudioEncoderConfiguration(RemoveAudioEncoderConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/RemoveAudioEncoderConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginRemoveAudioEncoderConfiguration(RemoveAudioEncoderConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        RemoveAudioEncoderConfigurationResponse EndRemoveAudioEncoderConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/AddAudioSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AddAudioSourceConfigurationResponse AddAudioSourceConfiguration(AddAudioSourceConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/AddAudioSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginAddAudioSourceConfiguration(AddAudioSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        AddAudioSourceConfigurationResponse EndAddAudioSourceConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/RemoveAudioSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RemoveAudioSourceConfigurationResponse RemoveAudioSourceConfiguration(RemoveAudioSourceConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/RemoveAudioSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginRemoveAudioSourceConfiguration(RemoveAudioSourceConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        RemoveAudioSourceConfigurationResponse EndRemoveAudioSourceConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/AddPTZConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AddPTZConfigurationResponse AddPTZConfiguration(AddPTZConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/AddPTZConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginAddPTZConfiguration(AddPTZConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        AddPTZConfigurationResponse EndAddPTZConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/RemovePTZConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        RemovePTZConfigurationResponse RemovePTZConfiguration(RemovePTZConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/RemovePTZConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginRemovePTZConfiguration(RemovePTZConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        RemovePTZConfigurationResponse EndRemovePTZConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/media/wsdl/AddVideoAnalyticsConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        AddVideoAnalyticsConfigurationResponse AddVideoAnalyticsConfiguration(AddVideoAnalyticsConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/media/wsdl/AddVideoAnalyticsConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginAddVideoAnalyticsConfiguration(AddVideoAnalyticsConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        
        AddVideoAnalyticsConfigurationResponse EndAddVideoAnalyticsConfiguration(System.IAsyncResult result);
    }
}
