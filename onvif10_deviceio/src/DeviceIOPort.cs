namespace onvif10_deviceio {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver10/deviceIO/wsdl", ConfigurationName="onvif10_deviceio.DeviceIOPort")]
    public interface DeviceIOPort {
        
        // CODEGEN: Generating message contract since the wrapper name (GetServiceCapabilitiesDeviceIORequest) of message GetServiceCapabilitiesDeviceIORequest does not match the default value (GetServiceCapabilities)
        [System.ServiceModel.OperationContractAttribute(Name="DeviceIO.GetServiceCapabilities", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetServiceCapabilities", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.GetServiceCapabilitiesDeviceIOResponse GetServiceCapabilities(onvif10_deviceio.GetServiceCapabilitiesDeviceIORequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetServiceCapabilitiesDeviceIORequest) of message GetServiceCapabilitiesDeviceIORequest does not match the default value (GetServiceCapabilities)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Name="DeviceIO.GetServiceCapabilities", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetServiceCapabilities", ReplyAction="*")]
        System.IAsyncResult BeginGetServiceCapabilities(onvif10_deviceio.GetServiceCapabilitiesDeviceIORequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.GetServiceCapabilitiesDeviceIOResponse EndGetServiceCapabilities(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetRelayOutputOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.GetRelayOutputOptionsResponse GetRelayOutputOptions(onvif10_deviceio.GetRelayOutputOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetRelayOutputOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetRelayOutputOptions(onvif10_deviceio.GetRelayOutputOptionsRequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.GetRelayOutputOptionsResponse EndGetRelayOutputOptions(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAudioSourcesDeviceIORequest) of message GetAudioSourcesDeviceIORequest does not match the default value (GetAudioSources)
        [System.ServiceModel.OperationContractAttribute(Name="DeviceIO.GetAudioSources", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioSources", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.GetAudioSourcesDeviceIOResponse GetAudioSources(onvif10_deviceio.GetAudioSourcesDeviceIORequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAudioSourcesDeviceIORequest) of message GetAudioSourcesDeviceIORequest does not match the default value (GetAudioSources)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Name="DeviceIO.GetAudioSources", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioSources", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioSources(onvif10_deviceio.GetAudioSourcesDeviceIORequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.GetAudioSourcesDeviceIOResponse EndGetAudioSources(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAudioOutputsDeviceIORequest) of message GetAudioOutputsDeviceIORequest does not match the default value (GetAudioOutputs)
        [System.ServiceModel.OperationContractAttribute(Name="DeviceIO.GetAudioOutputs", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioOutputs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.GetAudioOutputsDeviceIOResponse GetAudioOutputs(onvif10_deviceio.GetAudioOutputsDeviceIORequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAudioOutputsDeviceIORequest) of message GetAudioOutputsDeviceIORequest does not match the default value (GetAudioOutputs)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Name="DeviceIO.GetAudioOutputs", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioOutputs", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioOutputs(onvif10_deviceio.GetAudioOutputsDeviceIORequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.GetAudioOutputsDeviceIOResponse EndGetAudioOutputs(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetVideoSourcesDeviceIORequest) of message GetVideoSourcesDeviceIORequest does not match the default value (GetVideoSources)
        [System.ServiceModel.OperationContractAttribute(Name="DeviceIO.GetVideoSources", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoSources", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.GetVideoSourcesDeviceIOResponse GetVideoSources(onvif10_deviceio.GetVideoSourcesDeviceIORequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetVideoSourcesDeviceIORequest) of message GetVideoSourcesDeviceIORequest does not match the default value (GetVideoSources)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Name="DeviceIO.GetVideoSources", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoSources", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoSources(onvif10_deviceio.GetVideoSourcesDeviceIORequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.GetVideoSourcesDeviceIOResponse EndGetVideoSources(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoOutputs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.GetVideoOutputsResponse GetVideoOutputs(onvif10_deviceio.GetVideoOutputsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoOutputs", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoOutputs(onvif10_deviceio.GetVideoOutputsRequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.GetVideoOutputsResponse EndGetVideoOutputs(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetVideoSourceConfigurationDeviceIORequest) of message GetVideoSourceConfigurationDeviceIORequest does not match the default value (GetVideoSourceConfiguration)
        [System.ServiceModel.OperationContractAttribute(Name="DeviceIO.GetVideoSourceConfiguration", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.GetVideoSourceConfigurationDeviceIOResponse GetVideoSourceConfiguration(onvif10_deviceio.GetVideoSourceConfigurationDeviceIORequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetVideoSourceConfigurationDeviceIORequest) of message GetVideoSourceConfigurationDeviceIORequest does not match the default value (GetVideoSourceConfiguration)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Name="DeviceIO.GetVideoSourceConfiguration", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoSourceConfiguration(onvif10_deviceio.GetVideoSourceConfigurationDeviceIORequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.GetVideoSourceConfigurationDeviceIOResponse EndGetVideoSourceConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoOutputConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.GetVideoOutputConfigurationResponse GetVideoOutputConfiguration(onvif10_deviceio.GetVideoOutputConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoOutputConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoOutputConfiguration(onvif10_deviceio.GetVideoOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.GetVideoOutputConfigurationResponse EndGetVideoOutputConfiguration(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAudioSourceConfigurationDeviceIORequest) of message GetAudioSourceConfigurationDeviceIORequest does not match the default value (GetAudioSourceConfiguration)
        [System.ServiceModel.OperationContractAttribute(Name="DeviceIO.GetAudioSourceConfiguration", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.GetAudioSourceConfigurationDeviceIOResponse GetAudioSourceConfiguration(onvif10_deviceio.GetAudioSourceConfigurationDeviceIORequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAudioSourceConfigurationDeviceIORequest) of message GetAudioSourceConfigurationDeviceIORequest does not match the default value (GetAudioSourceConfiguration)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Name="DeviceIO.GetAudioSourceConfiguration", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioSourceConfiguration(onvif10_deviceio.GetAudioSourceConfigurationDeviceIORequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.GetAudioSourceConfigurationDeviceIOResponse EndGetAudioSourceConfiguration(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAudioOutputConfigurationDeviceIORequest) of message GetAudioOutputConfigurationDeviceIORequest does not match the default value (GetAudioOutputConfiguration)
        [System.ServiceModel.OperationContractAttribute(Name="DeviceIO.GetAudioOutputConfiguration", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioOutputConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.GetAudioOutputConfigurationDeviceIOResponse GetAudioOutputConfiguration(onvif10_deviceio.GetAudioOutputConfigurationDeviceIORequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAudioOutputConfigurationDeviceIORequest) of message GetAudioOutputConfigurationDeviceIORequest does not match the default value (GetAudioOutputConfiguration)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Name="DeviceIO.GetAudioOutputConfiguration", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioOutputConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioOutputConfiguration(onvif10_deviceio.GetAudioOutputConfigurationDeviceIORequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.GetAudioOutputConfigurationDeviceIOResponse EndGetAudioOutputConfiguration(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (SetVideoSourceConfigurationDeviceIORequest) of message SetVideoSourceConfigurationDeviceIORequest does not match the default value (SetVideoSourceConfiguration)
        [System.ServiceModel.OperationContractAttribute(Name="DeviceIO.SetVideoSourceConfiguration", Action="http://www.onvif.org/ver10/deviceio/wsdl/SetVideoSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.SetVideoSourceConfigurationDeviceIOResponse SetVideoSourceConfiguration(onvif10_deviceio.SetVideoSourceConfigurationDeviceIORequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SetVideoSourceConfigurationDeviceIORequest) of message SetVideoSourceConfigurationDeviceIORequest does not match the default value (SetVideoSourceConfiguration)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Name="DeviceIO.SetVideoSourceConfiguration", Action="http://www.onvif.org/ver10/deviceio/wsdl/SetVideoSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetVideoSourceConfiguration(onvif10_deviceio.SetVideoSourceConfigurationDeviceIORequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.SetVideoSourceConfigurationDeviceIOResponse EndSetVideoSourceConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SetVideoOutputConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.SetVideoOutputConfigurationResponse SetVideoOutputConfiguration(onvif10_deviceio.SetVideoOutputConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/SetVideoOutputConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetVideoOutputConfiguration(onvif10_deviceio.SetVideoOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.SetVideoOutputConfigurationResponse EndSetVideoOutputConfiguration(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (SetAudioSourceConfigurationDeviceIORequest) of message SetAudioSourceConfigurationDeviceIORequest does not match the default value (SetAudioSourceConfiguration)
        [System.ServiceModel.OperationContractAttribute(Name="DeviceIO.SetAudioSourceConfiguration", Action="http://www.onvif.org/ver10/deviceio/wsdl/SetAudioSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.SetAudioSourceConfigurationDeviceIOResponse SetAudioSourceConfiguration(onvif10_deviceio.SetAudioSourceConfigurationDeviceIORequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SetAudioSourceConfigurationDeviceIORequest) of message SetAudioSourceConfigurationDeviceIORequest does not match the default value (SetAudioSourceConfiguration)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Name="DeviceIO.SetAudioSourceConfiguration", Action="http://www.onvif.org/ver10/deviceio/wsdl/SetAudioSourceConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetAudioSourceConfiguration(onvif10_deviceio.SetAudioSourceConfigurationDeviceIORequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.SetAudioSourceConfigurationDeviceIOResponse EndSetAudioSourceConfiguration(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Name="DeviceIO.SetAudioOutputConfiguration", Action="http://www.onvif.org/ver10/deviceio/wsdl/SetAudioOutputConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.SetAudioOutputConfigurationResponse SetAudioOutputConfiguration(onvif10_deviceio.SetAudioOutputConfigurationRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Name="DeviceIO.SetAudioOutputConfiguration", Action="http://www.onvif.org/ver10/deviceio/wsdl/SetAudioOutputConfiguration", ReplyAction="*")]
        System.IAsyncResult BeginSetAudioOutputConfiguration(onvif10_deviceio.SetAudioOutputConfigurationRequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.SetAudioOutputConfigurationResponse EndSetAudioOutputConfiguration(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetVideoSourceConfigurationOptionsDeviceIORequest) of message GetVideoSourceConfigurationOptionsDeviceIORequest does not match the default value (GetVideoSourceConfigurationOptions)
        [System.ServiceModel.OperationContractAttribute(Name="DeviceIO.GetVideoSourceConfigurationOptions", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoSourceConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.GetVideoSourceConfigurationOptionsDeviceIOResponse GetVideoSourceConfigurationOptions(onvif10_deviceio.GetVideoSourceConfigurationOptionsDeviceIORequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetVideoSourceConfigurationOptionsDeviceIORequest) of message GetVideoSourceConfigurationOptionsDeviceIORequest does not match the default value (GetVideoSourceConfigurationOptions)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Name="DeviceIO.GetVideoSourceConfigurationOptions", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoSourceConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoSourceConfigurationOptions(onvif10_deviceio.GetVideoSourceConfigurationOptionsDeviceIORequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.GetVideoSourceConfigurationOptionsDeviceIOResponse EndGetVideoSourceConfigurationOptions(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoOutputConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.GetVideoOutputConfigurationOptionsResponse GetVideoOutputConfigurationOptions(onvif10_deviceio.GetVideoOutputConfigurationOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoOutputConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetVideoOutputConfigurationOptions(onvif10_deviceio.GetVideoOutputConfigurationOptionsRequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.GetVideoOutputConfigurationOptionsResponse EndGetVideoOutputConfigurationOptions(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAudioSourceConfigurationOptionsDeviceIORequest) of message GetAudioSourceConfigurationOptionsDeviceIORequest does not match the default value (GetAudioSourceConfigurationOptions)
        [System.ServiceModel.OperationContractAttribute(Name="DeviceIO.GetAudioSourceConfigurationOptions", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioSourceConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.GetAudioSourceConfigurationOptionsDeviceIOResponse GetAudioSourceConfigurationOptions(onvif10_deviceio.GetAudioSourceConfigurationOptionsDeviceIORequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAudioSourceConfigurationOptionsDeviceIORequest) of message GetAudioSourceConfigurationOptionsDeviceIORequest does not match the default value (GetAudioSourceConfigurationOptions)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Name="DeviceIO.GetAudioSourceConfigurationOptions", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioSourceConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioSourceConfigurationOptions(onvif10_deviceio.GetAudioSourceConfigurationOptionsDeviceIORequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.GetAudioSourceConfigurationOptionsDeviceIOResponse EndGetAudioSourceConfigurationOptions(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAudioOutputConfigurationOptionsDeviceIORequest) of message GetAudioOutputConfigurationOptionsDeviceIORequest does not match the default value (GetAudioOutputConfigurationOptions)
        [System.ServiceModel.OperationContractAttribute(Name="DeviceIO.GetAudioOutputConfigurationOptions", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioOutputConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.GetAudioOutputConfigurationOptionsDeviceIOResponse GetAudioOutputConfigurationOptions(onvif10_deviceio.GetAudioOutputConfigurationOptionsDeviceIORequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetAudioOutputConfigurationOptionsDeviceIORequest) of message GetAudioOutputConfigurationOptionsDeviceIORequest does not match the default value (GetAudioOutputConfigurationOptions)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Name="DeviceIO.GetAudioOutputConfigurationOptions", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioOutputConfigurationOptions", ReplyAction="*")]
        System.IAsyncResult BeginGetAudioOutputConfigurationOptions(onvif10_deviceio.GetAudioOutputConfigurationOptionsDeviceIORequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.GetAudioOutputConfigurationOptionsDeviceIOResponse EndGetAudioOutputConfigurationOptions(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (GetRelayOutputsDeviceIORequest) of message GetRelayOutputsDeviceIORequest does not match the default value (GetRelayOutputs)
        [System.ServiceModel.OperationContractAttribute(Name="Media.GetRelayOutputs", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetRelayOutputs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.GetRelayOutputsDeviceIOResponse GetRelayOutputs(onvif10_deviceio.GetRelayOutputsDeviceIORequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (GetRelayOutputsDeviceIORequest) of message GetRelayOutputsDeviceIORequest does not match the default value (GetRelayOutputs)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Name="Media.GetRelayOutputs", Action="http://www.onvif.org/ver10/deviceio/wsdl/GetRelayOutputs", ReplyAction="*")]
        System.IAsyncResult BeginGetRelayOutputs(onvif10_deviceio.GetRelayOutputsDeviceIORequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.GetRelayOutputsDeviceIOResponse EndGetRelayOutputs(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (SetRelayOutputSettingsDeviceIORequest) of message SetRelayOutputSettingsDeviceIORequest does not match the default value (SetRelayOutputSettings)
        [System.ServiceModel.OperationContractAttribute(Name="DeviceIO.SetRelayOutputSettings", Action="http://www.onvif.org/ver10/deviceio/wsdl/SetRelayOutputSettings", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.SetRelayOutputSettingsDeviceIOResponse SetRelayOutputSettings(onvif10_deviceio.SetRelayOutputSettingsDeviceIORequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SetRelayOutputSettingsDeviceIORequest) of message SetRelayOutputSettingsDeviceIORequest does not match the default value (SetRelayOutputSettings)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Name="DeviceIO.SetRelayOutputSettings", Action="http://www.onvif.org/ver10/deviceio/wsdl/SetRelayOutputSettings", ReplyAction="*")]
        System.IAsyncResult BeginSetRelayOutputSettings(onvif10_deviceio.SetRelayOutputSettingsDeviceIORequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.SetRelayOutputSettingsDeviceIOResponse EndSetRelayOutputSettings(System.IAsyncResult result);
        
        // CODEGEN: Generating message contract since the wrapper name (SetRelayOutputStateDeviceIORequest) of message SetRelayOutputStateDeviceIORequest does not match the default value (SetRelayOutputState)
        [System.ServiceModel.OperationContractAttribute(Name="DeviceIO.SetRelayOutputState", Action="http://www.onvif.org/ver10/deviceio/wsdl/SetRelayOutputState", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.ConfigurationEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Renmevik.Network.Onvif.WebService.DeviceEntity))]
        onvif10_deviceio.SetRelayOutputStateDeviceIOResponse SetRelayOutputState(onvif10_deviceio.SetRelayOutputStateDeviceIORequest request);
        
        // CODEGEN: Generating message contract since the wrapper name (SetRelayOutputStateDeviceIORequest) of message SetRelayOutputStateDeviceIORequest does not match the default value (SetRelayOutputState)
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Name="DeviceIO.SetRelayOutputState", Action="http://www.onvif.org/ver10/deviceio/wsdl/SetRelayOutputState", ReplyAction="*")]
        System.IAsyncResult BeginSetRelayOutputState(onvif10_deviceio.SetRelayOutputStateDeviceIORequest request, System.AsyncCallback callback, object asyncState);
        onvif10_deviceio.SetRelayOutputStateDeviceIOResponse EndSetRelayOutputState(System.IAsyncResult result);
    }
}
