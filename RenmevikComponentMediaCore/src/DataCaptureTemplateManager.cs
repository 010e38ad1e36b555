/*
 * Keeps a process-wide list of data capture templates loaded from every file in the Repository
 * folder. Most public members load the list lazily on first use. InstallTemplates copies files
 * into the folder and then drops the list, so the next access reloads it from disk. At load time
 * the optional Settings object supplies the default template for each device. ConsolidateDefaults
 * then makes sure every device that has templates has one flagged as default. Repository, and
 * Settings if used, must be set before first access, because LoadFromRepository does not create
 * the list while Repository is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.Component.Media;
using System.IO;
using Renmevik.Common;

namespace Renmevik.Component.MediaCore
{
    public class DataCaptureTemplateManager : BindableObject, IDataCaptureTemplateManager
    {
        private List<DataCaptureTemplate> m_dataCaptureTemplates;

        /// <summary>
        /// Singleton - private constructor
        /// </summary>
        private DataCaptureTemplateManager()
        {
        }

        /// <summary>
        /// Singleton instance accessor
        /// </summary>
        public static DataCaptureTemplateManager Instance
        {
            get
            {
                return Nested.s_instance;
            }
        }

        /// <summary>
        /// The runtime runs this static constructor once, on the first read of Instance, which
        /// creates the single manager lazily.
        /// </summary>
        private class Nested
        {
            internal static readonly DataCaptureTemplateManager s_instance;

            static Nested()
            {
                s_instance = new DataCaptureTemplateManager();
            }
        }

        /// <summary>
        /// The default file extensions for Data Capture Template files
        /// </summary>
        public static string[] FileExtensions
        {
            // Builds a new array on each read, so a caller that changes its copy does not affect
            // other callers.
            get { return new string[] { "ddct" }; }
        }

        /// <summary>
        /// Data capture templates folder
        /// </summary>
        public string Repository
        { get; set; }

        /// <summary>
        /// Returns null, not an empty list, when no templates are loaded. Otherwise it lists the
        /// distinct device models in load order: templates for MoveSense, PocketPro, MoveSense give
        /// [MoveSense, PocketPro].
        /// </summary>
        public IList<DataDeviceModel> SupportedDevices
        {
            get
            {
                if (m_dataCaptureTemplates == null)
                {
                    LoadFromRepository();
                }
                if (m_dataCaptureTemplates.Count == 0)
                {
                    return null;
                }
                List<DataDeviceModel> devices = new List<DataDeviceModel>();
                foreach (var t in m_dataCaptureTemplates)
                {
                    if (!devices.Contains(t.DeviceModel))
                    {
                        devices.Add(t.DeviceModel);
                    }
                }
                return devices;
            }
        }

        /// <summary>
        /// Returns null only when the whole list is empty. If templates exist only for other
        /// devices, the result is an empty list, so callers test for both.
        /// </summary>
        public IList<IDataCaptureTemplate> GetTemplatesForDevice(DataDeviceModel deviceModel)
        {
            if (m_dataCaptureTemplates == null)
            {
                LoadFromRepository();
            }

            if (m_dataCaptureTemplates.Count == 0)
            {
                return null;
            }

            List<IDataCaptureTemplate> rv = new List<IDataCaptureTemplate>();
            foreach (var t in m_dataCaptureTemplates)
            {
                if (t.DeviceModel == deviceModel)
                {
                    rv.Add(t);
                }
            }
            return rv;
        }

        public IEnumerable<IDataCaptureTemplate> DataCaptureTemplates
        {
            get
            {
                if (m_dataCaptureTemplates == null)
                {
                    LoadFromRepository();
                }
                // The result is not a copy. Enumerating it reads the manager's current list at
                // that moment.
                return m_dataCaptureTemplates.Cast<IDataCaptureTemplate>();
            }
        }

        /// <summary>
        /// Only the manager reads this. LoadFromRepository uses it to flag stored defaults, and
        /// SetDefaultForDevice uses it to persist a new default. Setting it after a load flags
        /// nothing until the next load.
        /// </summary>
        public IDataCaptureTemplateSettings Settings
        { private get; set; }

        /// <summary>
        /// Returns the flagged default, or the device's first template if none is flagged. After
        /// ConsolidateDefaults, one template per device is normally flagged.
        /// </summary>
        public IDataCaptureTemplate GetDefaultForDevice(DataDeviceModel model)
        {
            if (m_dataCaptureTemplates == null)
            {
                LoadFromRepository();
            }
            var templates = GetTemplatesForDevice(model);
            if ((templates == null) || (templates.Count == 0))
            {
                return null;
            }
            foreach (var t in templates)
            {
                if (t.IsDefault)
                {
                    return t;
                }
            }
            return templates[0];
        }

        /// <summary>
        /// Matches by Id among the device's templates. If no template has that Id, First throws
        /// InvalidOperationException rather than returning false.
        /// </summary>
        public bool SetDefaultForDevice(IDataCaptureTemplate template)
        {
            if (m_dataCaptureTemplates == null)
            {
                LoadFromRepository();
            }
            DataDeviceModel model = template.DeviceModel;
            IList<IDataCaptureTemplate> templates = GetTemplatesForDevice(model);
            if ((templates == null) || (templates.Count == 0))
            {
                return false;
            }
            DataCaptureTemplate defaultTemplate = templates.First(x => x.Id == template.Id) as DataCaptureTemplate;
            if (defaultTemplate == null)
            {
                return false;
            }
            // Clears every flag for the device before setting the chosen one, so each device keeps
            // a single default.
            foreach (var t in templates)
            {
                (t as DataCaptureTemplate).IsDefault = false;
            }
            defaultTemplate.IsDefault = true;
            if (Settings != null)
            {
                Settings.SetDefaultTemplateForDevice(template.DeviceModel, template.Id);
            }
            return true;
        }

        /// <summary>
        /// The file is deleted before the object leaves the list. Templates not in the list, and
        /// objects of other classes, are ignored.
        /// </summary>
        public void DeleteTemplate(IDataCaptureTemplate template)
        {
            if (m_dataCaptureTemplates == null)
            {
                LoadFromRepository();
            }
            if ((m_dataCaptureTemplates == null) || !m_dataCaptureTemplates.Contains(template))
            {
                return;
            }

            var templateImp = template as DataCaptureTemplate;
            if (templateImp == null)
            {
                return;
            }
            templateImp.Delete();
            m_dataCaptureTemplates.Remove(templateImp);
            // Consolidation is needed only when the removed template was the default, so the
            // device's next template takes that role.
            if (templateImp.IsDefault)
            {
                ConsolidateDefaults();
            }
            if (GetTemplatesForDevice(templateImp.DeviceModel) == null)
            {
                RaisePropertyChanged("SupportedDevices");
            }
            RaisePropertyChanged("DataCaptureTemplates");
        }

        /// <summary>
        /// Counts every path that exists, including files already in the repository and copies that
        /// failed and were logged; missing paths are skipped. For example, paths [a exists, b
        /// missing, c copy throws] return 2. Throws InvalidOperationException when Repository is
        /// unset and ArgumentException when the folder cannot be created.
        /// </summary>
        public int InstallTemplates(string[] paths)
        {
            if ((paths == null) || (paths.Length == 0))
            {
                return 0;
            }

            if (string.IsNullOrEmpty(Repository))
            {
                Logger.LogError("DataCaptureTemplateManager.InstallTemplates. The repository path has not been initialized.");
                throw new InvalidOperationException("DataCaptureTemplateManager.InstallTemplates. The repository path has not been initialized.");
            }
            if (!Directory.Exists(Repository))
            {
                try
                {
                    Directory.CreateDirectory(Repository);
                }
                catch (Exception e)
                {
                    Logger.LogError(string.Format("DataCaptureTemplateManager.InstallTemplates. Could not create template repository {0}. Reason: {1}", Repository, e));
                    throw new ArgumentException(string.Format("DataCaptureTemplateManager.InstallTemplates. Could not create template repository {0}. Reason: ", Repository), e);
                }
            }

            int copiedFile = 0;
            foreach (string path in paths)
            {
                try
                {
                    if (!File.Exists(path))
                    {
                        continue;
                    }
                    string file = Path.GetFileName(path);
                    string destPath = Path.Combine(Repository, file);
                    // Full paths are compared ignoring case. A file that already sits in the
                    // repository is then neither deleted nor copied; without this check the delete
                    // would remove the source itself.
                    bool samePath = string.Equals(Path.GetFullPath(path), Path.GetFullPath(destPath), StringComparison.OrdinalIgnoreCase);
                    if (!samePath && File.Exists(destPath))
                    {
                        // File.Copy without overwrite throws when the destination exists, so any
                        // older copy is removed first.
                        File.Delete(destPath);
                    }
                    if (!samePath)
                    {
                        File.Copy(path, destPath);
                    }
                }
                catch (Exception e)
                {
                    Logger.LogError(string.Format("DataCaptureTemplateManager.Install: an error occured while attempting to copy file {0} to repository. Reason: {1}", path, e));
                }
                ++copiedFile;
            }
            // Dropping the list makes the next access reload from disk and pick up the new files.
            // No change events are raised here; ImportTemplate raises them.
            if (m_dataCaptureTemplates != null)
            {
                m_dataCaptureTemplates.Clear();
                m_dataCaptureTemplates = null;
            }
            return copiedFile;
        }

        public bool ImportTemplate(string path)
        {
            // True only when the single path was counted by InstallTemplates.
            bool rv = (InstallTemplates(new string[] { path }) == 1);
            if (rv)
            {
                RaisePropertyChanged("SupportedDevices");
                RaisePropertyChanged("DataCaptureTemplates");
            }
            return rv;
        }

        /// <summary>
        /// Load from repository
        /// </summary>
        public void LoadFromRepository()
        {
            // With no Repository, any existing list is left exactly as it was, even null.
            if (string.IsNullOrEmpty(Repository))
            {
                return;
            }
            if (m_dataCaptureTemplates != null)
            {
                m_dataCaptureTemplates.Clear();
                m_dataCaptureTemplates = null;
            }
            // A missing folder still leaves an empty list, which the other members report as null
            // or none.
            m_dataCaptureTemplates = new List<DataCaptureTemplate>();
            if (!Directory.Exists(Repository))
            {
                return;
            }
            // Every file is tried whatever its extension. Files that fail to parse make
            // CreateFromFile return null and are skipped.
            string[] templates = Directory.GetFiles(Repository);
            if ((templates == null) || (templates.Length == 0))
            {
                return;
            }
            foreach (string t in templates)
            {
                var dct = DataCaptureTemplate.CreateFromFile(t);
                if (dct != null)
                {
                    // ignore duplicates
                    if (null == m_dataCaptureTemplates.Find(x => dct.Id == x.Id))
                    {
                        // The first file seen with a given Id wins, and later files with the same
                        // Id (compared case-sensitively) are dropped. The stored default Id below
                        // is compared ignoring case.
                        m_dataCaptureTemplates.Add(dct);
                        if ((Settings != null) && (string.Compare(Settings.GetDefaultTemplateForDevice(dct.DeviceModel), dct.Id, true) == 0))
                        {
                            dct.IsDefault = true;
                        }
                    }
                }
            }
            // Gives every device without a stored default its first template as default.
            ConsolidateDefaults();
        }

        /// <summary>
        /// Returns at once when no templates are loaded. Otherwise, for each device that has
        /// templates but none flagged, it flags the first one in list order.
        /// </summary>
        private void ConsolidateDefaults()
        {
            if (SupportedDevices == null)
            {
                return;
            }

            foreach(var d in SupportedDevices)
            {
                var templates = GetTemplatesForDevice(d);
                if ((templates == null) || (templates.Count == 0))
                {
                    continue;
                }
                bool hasDefault = false;
                foreach (var t in templates)
                {
                    if (t.IsDefault)
                    {
                        hasDefault = true;
                        break;
                    }
                }
                if (!hasDefault)
                {
                    (templates[0] as DataCaptureTemplate).IsDefault = true;
                }
            }
        }
    }
}
