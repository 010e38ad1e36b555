/*
 * Contract for data capture templates kept under a repository path. It loads them, lists them per
 * supported device model, and keeps one default per device. Templates can also be deleted,
 * installed or imported. InstallTemplates takes several paths and returns an int, while
 * ImportTemplate takes one path and returns a bool.
 */
using System;
using System.Collections.Generic;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// The data capture templates installed in a repository.
    /// </summary>
    public interface IDataCaptureTemplateManager
    {
        string Repository { get; set; }
        IList<DataDeviceModel> SupportedDevices { get; }
        IList<IDataCaptureTemplate> GetTemplatesForDevice(DataDeviceModel deviceModel);
        IEnumerable<IDataCaptureTemplate> DataCaptureTemplates { get; }
        IDataCaptureTemplateSettings Settings { set; }
        IDataCaptureTemplate GetDefaultForDevice(DataDeviceModel model);
        bool SetDefaultForDevice(IDataCaptureTemplate template);
        void DeleteTemplate(IDataCaptureTemplate template);
        int InstallTemplates(string[] paths);
        bool ImportTemplate(string path);
        void LoadFromRepository();
    }
}
