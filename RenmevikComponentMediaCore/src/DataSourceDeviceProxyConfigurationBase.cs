/*
 * Provides the lazy XML parsing shared by data source device proxy configurations. A derived class
 * implements Load to walk its own XML and calls the protected helpers here for the drawing
 * document and data source sections they have in common. Every public accessor first calls
 * LoadXmlIfRequired, which runs Load on the stored XML string once per instance, so parsing waits
 * until the first read and the lists are filled before they are returned. Drawing documents are
 * looked up by mode and orientation, with a fallback to the first one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Renmevik.Component.Media;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.MediaCore
{
    public abstract class DataSourceDeviceProxyConfigurationBase : IDataSourceDeviceProxyConfiguration
    {
        /// <summary>
        /// Element names shared with derived parsers, which compare them to reader.Name exactly, so
        /// case matters.
        /// </summary>
        protected static string DPC_PROXYCONFIGURATION_ELEMENT_NAME = "ProxyConfiguration";
        protected static string DPC_DEVICECONFIGURATION_ELEMENT_NAME = "DeviceConfiguration";
        protected static string DPC_DRAWINGDOCUMENTS_ELEMENT_NAME = "DrawingDocuments";
        protected static string DPC_DATASOURCECONFIGURATION_ELEMENT_NAME = "DataSourceConfiguration";

        /// <summary>
        /// Raw XML given at construction; it is not parsed until the first accessor runs.
        /// </summary>
        protected string m_xmlConfiguration;
        /// <summary>
        /// Set only after Load returns, so if Load throws, the next accessor parses again.
        /// </summary>
        private bool m_isLoaded;

        public abstract IDataSourceDeviceConfiguration DataSourceDeviceConfiguration { get; }

        protected abstract void Load(string xmlString);  

        protected DataSourceDeviceProxyConfigurationBase(string xmlConfiguration)
        {
            m_xmlConfiguration = xmlConfiguration;
        }

        #region IDataSourceDeviceProxyConfiguration Implementation

        private static string DATASTREAMCONFIGURATION_ELEMENT_NAME = "DataStreamConfiguration";
        private static string DATASTREAMTAG_ATTRIBUTE_NAME = "Tag";

        /// <summary>
        /// Data streams configured for collection from the sensor.
        /// </summary>
        private List<string> m_dataStreamConfigurations = new List<string>();
        /// <summary>
        /// Holds the Tag values of DataStreamConfiguration elements in document order; the same
        /// list instance is returned each time, so callers see and can change the cached contents.
        /// </summary>
        public virtual IList<string> DataStreams
        {
            get
            {
                LoadXmlIfRequired();
                return m_dataStreamConfigurations;
            }
        }

        #region Drawing Document

        private class DrawingDocumentDescriptor
        {
            internal DrawingDocumentMode Mode;
            internal DrawingDocumentOrientation Orientation;
            internal IDocument DrawingDocument;

            public DrawingDocumentDescriptor(DrawingDocumentMode mode, DrawingDocumentOrientation orientation, IDocument drawingDocument)
            {
                Mode = mode;
                Orientation = orientation;
                DrawingDocument = drawingDocument;
            }
        }

        private static string DPC_DRAWINGDOCUMENT_ELEMENT_NAME = "DrawingDocument";
        private static string DPC_DRAWINGDOCUMENT_MODE_ATTRIBUTE_NAME = "Mode";
        private static string DPC_DRAWINGDOCUMENT_ORIENTATION_ATTRIBUTE_NAME = "Orientation";

        private List<DrawingDocumentDescriptor> m_drawingDocuments = new List<DrawingDocumentDescriptor>();

        /// <summary>
        /// Returns the first document whose mode and orientation both match, otherwise the first
        /// loaded document, and null only when none were loaded; for example, with only a
        /// Regular/Native document loaded, every requested pair returns that document.
        /// </summary>
        public IDocument GetDrawingDocument(DrawingDocumentMode drawingDocumentMode, DrawingDocumentOrientation drawingDocumentOrientation)
        {
            LoadXmlIfRequired();

            if (m_drawingDocuments.Count == 0)
                return null;

            foreach (var drawingDocument in m_drawingDocuments)
            {
                if (drawingDocument.Mode == drawingDocumentMode && drawingDocument.Orientation == drawingDocumentOrientation)
                    return drawingDocument.DrawingDocument;
            }

            return m_drawingDocuments[0].DrawingDocument;
        }

        #endregion     
        
        #endregion IDataSourceDeviceProxyConfiguration Implementation

        protected void LoadXmlIfRequired()
        {
            if (m_isLoaded) return;

            Load(m_xmlConfiguration);
            m_isLoaded = true;
        }

        /// <summary>
        /// Expects the reader just inside the DrawingDocuments element; the loop ends at its end
        /// tag, which the caller consumes, and children other than DrawingDocument are skipped
        /// along with their content.
        /// </summary>
        protected void LoadDrawingDocuments(XmlReader reader)
        {
            while (reader.IsStartElement())
            {
                if (reader.Name == DPC_DRAWINGDOCUMENT_ELEMENT_NAME)
                {
                    var drawingDocumentDescriptor = LoadDrawingDocument(reader);
                    m_drawingDocuments.Add(drawingDocumentDescriptor);
                }
                else
                {
                    reader.Skip();
                }
            }
        }

        /// <summary>
        /// Attributes are read while the reader is still on the start tag, because ReadStartElement
        /// moves past it; a missing or empty Mode or Orientation keeps Regular or Native.
        /// </summary>
        private DrawingDocumentDescriptor LoadDrawingDocument(XmlReader reader)
        {            
            var mode = DrawingDocumentMode.Regular;
            var orientation = DrawingDocumentOrientation.Native;

            var modeString = reader.GetAttribute(DPC_DRAWINGDOCUMENT_MODE_ATTRIBUTE_NAME);
            if (!string.IsNullOrEmpty(modeString ))
                Enum.TryParse<DrawingDocumentMode>(modeString, out mode);

            var orientationString = reader.GetAttribute(DPC_DRAWINGDOCUMENT_ORIENTATION_ATTRIBUTE_NAME);
            if (!string.IsNullOrEmpty(orientationString))
                Enum.TryParse<DrawingDocumentOrientation>(orientationString, out orientation);

            var drawingDocument = new Document();
            reader.ReadStartElement();
            // The deserializer fills the new Document from the element's content, and
            // ReadEndElement then consumes the element's end tag.
            var deserializer = new XMLDeserializer(reader);
            deserializer.Read(drawingDocument);
            reader.ReadEndElement();

            var drawingDocumentDescriptor = new DrawingDocumentDescriptor(mode, orientation, drawingDocument);
            return drawingDocumentDescriptor;
        }

        /// <summary>
        /// Collects the Tag attribute of each DataStreamConfiguration child and ignores those
        /// without one; Skip moves past each element and its children either way, so nested content
        /// is never parsed.
        /// </summary>
        protected void LoadDataSourceConfiguration(XmlReader reader)
        {
            while (reader.IsStartElement())
            {
                if (reader.Name == DATASTREAMCONFIGURATION_ELEMENT_NAME)
                {
                    var dataSourceConfigurationTypeString = reader.GetAttribute(DATASTREAMTAG_ATTRIBUTE_NAME);
                    if (!string.IsNullOrEmpty(dataSourceConfigurationTypeString))
                    {
                        // Keep the data source tag config. It probably is just an ID, but we don't need any more information at the moment. 
                        m_dataStreamConfigurations.Add(dataSourceConfigurationTypeString);
                    }
                    reader.Skip();
                }
                else
                {
                    reader.Skip();
                }
            }
        }
    }
}
