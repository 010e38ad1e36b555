
namespace Renmevik.Component.Media
{
    /// <summary>
    /// Where the default template of each device model is kept.
    /// </summary>
    public interface IDataCaptureTemplateSettings
    {
        string GetDefaultTemplateForDevice(DataDeviceModel deviceModel);
        void SetDefaultTemplateForDevice(DataDeviceModel deviceModel, string templateId);
    }
}
