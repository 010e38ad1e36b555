/*
 * Loads one data capture template from an XML file whose root element is DataCaptureTemplate. The
 * root's attributes supply the id, title, description, version, device and deletability, and the
 * root's inner XML is kept as text. Instances come only from CreateFromFile, which runs
 * LoadFromFile and then Load, so a failed load gives null instead of a half-filled object. The
 * device proxy configuration is built from the stored inner XML the first time it is read, with
 * the class chosen by DeviceModel. Delete removes the file recorded after a successful load.
 */
using System;
using System.IO;
using System.Xml;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
    public class DataCaptureTemplate : IDataCaptureTemplate
    {
        /// <summary>
        /// XmlReader matches these element and attribute names case-sensitively, so "title" would
        /// not fill Title.
        /// </summary>
        private const string DCT_ROOT_ELEMENT_NAME = "DataCaptureTemplate";
        private const string DCT_ROOT_ID_ATTRIBUTE_NAME = "id";
        private const string DCT_ROOT_TITLE_ATTRIBUTE_NAME = "Title";
        private const string DCT_ROOT_DESCRIPTION_ATTRIBUTE_NAME = "Description";
        private const string DCT_ROOT_VERSION_ATTRIBUTE_NAME = "Version";
        private const string DCT_ROOT_DEVICE_ATTRIBUTE_NAME = "Device";
        private const string DCT_ROOT_CANDELETE_ATTRIBUTE_NAME = "CanDelete";

        /// <summary>
        /// XML configuration associated with this template
        /// </summary>
        private string m_xmlDataSourceDeviceProxyConfiguration;
        /// <summary>
        /// Configuration loaded from XML
        /// </summary>
        private IDataSourceDeviceProxyConfiguration m_dataSourceDeviceProxyConfiguration;

        /// <summary>
        /// The file this template was loaded from
        /// </summary>
        private string m_srcFilePath;

        /// <summary>
        /// These defaults stay when the attributes are absent or unparsable: DeviceModel stays
        /// UNKNOWN and CanDelete stays true.
        /// </summary>
        private DataCaptureTemplate()
        {
            DeviceModel = DataDeviceModel.UNKNOWN;
            CanDelete = true;
        }

        /// <summary>
        /// Returns null when the file is missing or any load step fails, so callers must check for
        /// null before use.
        /// </summary>
        internal static DataCaptureTemplate CreateFromFile(string filepath)
        {
            bool rv;
            // File existence check
            if (!File.Exists(filepath))
            {
                return null;
            }
            var dct = new DataCaptureTemplate();
            rv = dct.LoadFromFile(filepath);
            if (!rv)
            {
                return null;
            }
            return dct;
        }

        public string Id { get; private set; }

        public DataDeviceModel DeviceModel { get; private set; }

        public string DeviceModelName
        {
            get { return DeviceModelToName(DeviceModel); }
        }

        public string Title { get; private set; }

        public string Description { get; private set; }

        public bool IsDefault { get; internal set; }

        public Version Version { get; private set; }
        
        public bool CanDelete { get; private set; }

        /// <summary>
        /// Built on the first read and cached. For UNKNOWN or any other model nothing is cached, so
        /// every read throws NotSupportedException. The chosen class receives the inner XML
        /// captured by Load, which is an empty string for a root with no children.
        /// </summary>
        public IDataSourceDeviceProxyConfiguration DataSourceDeviceProxyConfiguration
        {
            get
            {
                if (m_dataSourceDeviceProxyConfiguration == null)
                {
                    if (DeviceModel == DataDeviceModel.WahooMoveSense)
                    {
                        m_dataSourceDeviceProxyConfiguration = new MoveSenseDataSourceProxyConfiguration(m_xmlDataSourceDeviceProxyConfiguration);
                    }
                    else if (DeviceModel == DataDeviceModel.TagHeuerPocketPro)
                    {
                        m_dataSourceDeviceProxyConfiguration = new PocketProDataSourceProxyConfiguration(m_xmlDataSourceDeviceProxyConfiguration);
                    }
                    else if (DeviceModel == DataDeviceModel.AsiFieldWiz)
                    {
                        m_dataSourceDeviceProxyConfiguration = new FieldWizDataSourceProxyConfiguration(m_xmlDataSourceDeviceProxyConfiguration);
                    }
                    else
                    {
                        throw new System.NotSupportedException(string.Format("DataSourceDeviceProxy configuration for {0} is not supported.", DeviceModel));
                    }
                }
                return m_dataSourceDeviceProxyConfiguration;
            }
        }

        /// <summary>
        /// Only removes the file on disk; the object stays usable in memory, and the manager drops
        /// it from its own list. Nothing happens when the file is already gone.
        /// </summary>
        public void Delete()
        {
            if (!File.Exists(m_srcFilePath))
            {
                return;
            }
            File.Delete(m_srcFilePath);
        }
        
        private bool LoadFromFile(string path)
        {
            if (!File.Exists(path))
                return false;
            using (XmlReader xmlReader = XmlReader.Create(path))
            {
                if (!Load(xmlReader))
                {
                    Logger.LogError(string.Format("The data capture template {0} could not be loaded. Please verify its validity.", path));
                    return false;
                }
                xmlReader.Close();
            }
            // The path is recorded only after Load succeeds, so Delete can only target a file that
            // parsed as a template.
            m_srcFilePath = path;
            return true;
        }

        private bool Load(XmlReader xmlReader)
        {
            try
            {
                // IsStartElement first moves past the declaration, whitespace and comments. Any
                // other root name returns false, and LoadFromFile logs the failure.
                if (!xmlReader.IsStartElement(DCT_ROOT_ELEMENT_NAME))
                {
                    return false;
                }
                Title = xmlReader.GetAttribute(DCT_ROOT_TITLE_ATTRIBUTE_NAME);
                Description = xmlReader.GetAttribute(DCT_ROOT_DESCRIPTION_ATTRIBUTE_NAME);
                Id = xmlReader.GetAttribute(DCT_ROOT_ID_ATTRIBUTE_NAME);
                string canDeleteAttributeValue = xmlReader.GetAttribute(DCT_ROOT_CANDELETE_ATTRIBUTE_NAME);
                // TryParse accepts "true" or "false" in any case. For other text the if fails and
                // CanDelete keeps its default of true.
                bool canDelete = true;
                if (!string.IsNullOrEmpty(canDeleteAttributeValue) && (bool.TryParse(canDeleteAttributeValue, out canDelete)))
                {
                    CanDelete = canDelete;
                }
                // Version needs at least major.minor, so "1" throws. The catch below then makes
                // the whole template fail to load, while "1.0" works.
                string version = xmlReader.GetAttribute(DCT_ROOT_VERSION_ATTRIBUTE_NAME);
                if (!string.IsNullOrEmpty(version))
                {
                    Version = new Version(version);
                }
                // The comparison ignores case against the enum names, so "wahoomovesense" matches.
                // A missing attribute (null) matches none of them and yields UNKNOWN.
                string device = xmlReader.GetAttribute(DCT_ROOT_DEVICE_ATTRIBUTE_NAME);
                // let's grab the device type
                if (String.Compare(device, DataDeviceModel.WahooMoveSense.ToString(), true) == 0)
                {
                    DeviceModel = DataDeviceModel.WahooMoveSense;
                }
                else if (String.Compare(device, DataDeviceModel.TagHeuerPocketPro.ToString(), true) == 0)
                {
                    DeviceModel = DataDeviceModel.TagHeuerPocketPro;
                }
                else if (String.Compare(device, DataDeviceModel.AsiFieldWiz.ToString(), true) == 0)
                {
                    DeviceModel = DataDeviceModel.AsiFieldWiz;
                }
                else
                {
                    DeviceModel = DataDeviceModel.UNKNOWN;
                }
                // Reads the markup of the root's children as one string and keeps it for the
                // lazily built proxy configuration.
                m_xmlDataSourceDeviceProxyConfiguration = xmlReader.ReadInnerXml();
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(string.Format("DataCaptureTemplate. Could not load template file. Reason: {0}", e.ToString()));
                return false;
            }
        }

        /// <summary>
        /// These display names are fixed strings and do not follow the enum member names.
        /// </summary>
        private string DeviceModelToName(DataDeviceModel model)
        {
            if (model == DataDeviceModel.WahooMoveSense)
            {
                return "Suntoo - Movesense";
            }
            if (model == DataDeviceModel.TagHeuerPocketPro)
            {
                return "TagHeuer - PocketPro";
            }
            if (model == DataDeviceModel.AsiFieldWiz)
            {
                return "Asi - FieldWiz";
            }
            return "Unknown";
        }
    }
}
