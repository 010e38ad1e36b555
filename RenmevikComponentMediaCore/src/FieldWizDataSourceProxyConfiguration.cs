/*
 * Proxy configuration for the AsiFieldWiz model, created by DataCaptureTemplate from its inner
 * XML. Load reads nothing, and DataSourceDeviceConfiguration always returns null.
 */
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
    public class FieldWizDataSourceProxyConfiguration : DataSourceDeviceProxyConfigurationBase
    {
        public FieldWizDataSourceProxyConfiguration(string xmlConfiguration)
            : base(xmlConfiguration)
        {
        }

        public override IDataSourceDeviceConfiguration DataSourceDeviceConfiguration
        {
            get
            {
                return null;
            }
        }

        protected override void Load(string xmlString)
        {
        }
    }
}
