/*
 * Parses the proxy configuration XML for a MoveSense sensor into per-subscription sample rates and
 * output flows, plus the device configuration, drawing documents and data streams handled by the
 * base class. The string is parsed only on the first accessor call: Load finds the
 * ProxyConfiguration root and dispatches each child section to its loader. The device
 * configuration is kept as raw XML and turned into a configuration object on first request.
 * Subscriptions are matched by enum member name, and a missing entry falls back to a default rate
 * or a null flow list.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore
{
    /// <summary>
    /// This type needs to be public so that the app layer can understand the spec of the sensor data collector configuration (schemaLocation attribute in the config.xml)
    /// </summary>
    public class MoveSenseDataSourceProxyConfiguration : DataSourceDeviceProxyConfigurationBase
    {
        private static string DPC_SUBSCRIPTIONS_ELEMENT_NAME = "Subscriptions";

        /// <summary>
        /// Member names double as XML element names in the Subscriptions section, so renaming a
        /// member changes the XML that is accepted.
        /// </summary>
        public enum Subscription
        {
            Acceleration,
            Gyroscope,
            Magnetometer,
            Imu6,
            Imu9,
            ECG,
        }

        /// <summary>
        /// Outer XML of the DeviceConfiguration element, including its own tags; it stays null if
        /// the element is absent.
        /// </summary>
        private string m_xmlDataSourceDeviceConfiguration;
        private MovesSenseDataSourceDeviceConfiguration m_dataSourceDeviceConfiguration;

        private static string SUBSCRIPTION_RATE_ATTRIBUTE_NAME = "SampleRate";
        /// <summary>
        /// Holds only rates that parsed as integers, so a subscription with no valid SampleRate has
        /// no key here.
        /// </summary>
        private readonly Dictionary<Subscription, int> m_subscriptionRates = new Dictionary<Subscription, int>();
        
        private static string SUBSCRIPTIONFLOW_ELEMENT_NAME = "Flow";
        private static string FLOWDESTINATION_ATTRIBUTE_NAME = "Destination";
        /// <summary>
        /// Holds only subscriptions with at least one flow, so no key maps to an empty list.
        /// </summary>
        private readonly Dictionary<Subscription, List<SubscriptionFlow>> m_subscriptionFlows = new Dictionary<Subscription, List<SubscriptionFlow>>();

        public MoveSenseDataSourceProxyConfiguration(string xmlConfiguration)
            : base(xmlConfiguration)
        {
        }


        #region IDataSourceDeviceProxyConfiguration Implementation

        /// <summary>
        /// Built once from the stored device XML after parsing, then returned on every later call.
        /// </summary>
        public override IDataSourceDeviceConfiguration DataSourceDeviceConfiguration
        {
            get
            {
                LoadXmlIfRequired();

                if (m_dataSourceDeviceConfiguration == null)
                    m_dataSourceDeviceConfiguration = new MovesSenseDataSourceDeviceConfiguration(m_xmlDataSourceDeviceConfiguration);

                return m_dataSourceDeviceConfiguration;
            }
        }

        #endregion IDataSourceDeviceProxyConfiguration Implementation

        /// <summary>
        /// Get the MoveSense subscription rate
        /// </summary>
        /// <param name="subscription">The subscription </param>
        /// <returns> Return the rate in Hertz</returns>
        public int GetSubscriptionRate(Subscription subscription)
        {
            // For example, <Gyroscope SampleRate="52"> gives 52 for Gyroscope, while an
            // Acceleration element with no SampleRate, or a non-numeric one, gives the default
            // 104.
            LoadXmlIfRequired();

            if (!m_subscriptionRates.ContainsKey(subscription))
                return 104;
            return m_subscriptionRates[subscription];
        }

        /// <summary>
        /// Get the Subscription Flows
        /// </summary>
        /// <param name="subscription">The subscription </param>
        /// <returns> Return the subscription flows or null if the flows are not defined for the subscription</returns>
        public List<SubscriptionFlow> GetSubscriptionFlows(Subscription subscription)
        {
            // Returns the stored list instance itself, so changes made by a caller affect later
            // calls.
            LoadXmlIfRequired();

            if (!m_subscriptionFlows.ContainsKey(subscription))
                return null;
            return m_subscriptionFlows[subscription];
        }

        /// <summary>
        /// Only ProxyConfiguration root elements are read; any other root is skipped without error,
        /// leaving every setting at its default.
        /// </summary>
        protected override void Load(string xmlString)
        {
            using (TextReader stringReader = new StringReader(xmlString))
            {
                using (var reader = XmlReader.Create(stringReader))
                {
                    while (reader.IsStartElement())
                    {
                        if (reader.Name == DPC_PROXYCONFIGURATION_ELEMENT_NAME)
                        {
                            reader.ReadStartElement();
                            Load(reader);
                            reader.ReadEndElement();
                        }
                        else
                        {
                            reader.Skip();
                        }
                    }
                    reader.Close();
                }
                stringReader.Close();
            }
        }

        /// <summary>
        /// Handles the children of ProxyConfiguration in any order and skips unknown ones;
        /// ReadOuterXml both captures DeviceConfiguration and moves past it, so that branch needs
        /// no Skip.
        /// </summary>
        private void Load(XmlReader reader)
        {
            while (reader.IsStartElement())
            {
                if (reader.Name == DPC_DEVICECONFIGURATION_ELEMENT_NAME)
                {
                    m_xmlDataSourceDeviceConfiguration = reader.ReadOuterXml();
                }
                else if (reader.Name == DPC_SUBSCRIPTIONS_ELEMENT_NAME)
                {
                    reader.ReadStartElement();
                    LoadSubscriptionsConfiguration(reader);
                    reader.ReadEndElement();
                }
                else if (reader.Name == DPC_DRAWINGDOCUMENTS_ELEMENT_NAME)
                {
                    reader.ReadStartElement();
                    LoadDrawingDocuments(reader);
                    reader.ReadEndElement();
                }
                else if (reader.Name == DPC_DATASOURCECONFIGURATION_ELEMENT_NAME)
                {
                    reader.ReadStartElement();
                    LoadDataSourceConfiguration(reader);
                    reader.ReadEndElement();
                }
                else
                {
                    reader.Skip();
                }
            }
        }

        /// <summary>
        /// Each known element gives its rate from the attribute and then its flows from its
        /// children; the attribute is read first because ReadStartElement leaves the start tag.
        /// </summary>
        private void LoadSubscriptionsConfiguration(XmlReader reader)
        {
            while (reader.IsStartElement())
            {
                // The comparison uses Subscription.ToString, so the element must be spelled
                // exactly as the member, for example Imu6 and not IMU6.
                if (reader.Name == Subscription.Acceleration.ToString())
                {
                    var rate = reader.GetAttribute(SUBSCRIPTION_RATE_ATTRIBUTE_NAME);
                    if (!string.IsNullOrEmpty(rate))
                    {
                        int rateValue;
                        // A second element for the same subscription with a valid rate makes
                        // Dictionary.Add throw ArgumentException; an unparsable rate is dropped
                        // silently and the default applies.
                        if (int.TryParse(rate, out rateValue))
                            m_subscriptionRates.Add(Subscription.Acceleration, rateValue);
                    }
                        
                    // ReadStartElement and ReadEndElement assume the subscription element has
                    // child content. An empty element such as <Acceleration/> has no end tag, so
                    // it is skipped instead.
                    if (reader.IsEmptyElement)
                    {
                        reader.Skip();
                        continue;
                    }
                    reader.ReadStartElement();
                    LoadSubscriptionFlows(Subscription.Acceleration, reader);
                    reader.ReadEndElement();
                }
                else if (reader.Name == Subscription.Gyroscope.ToString())
                {
                    var rate = reader.GetAttribute(SUBSCRIPTION_RATE_ATTRIBUTE_NAME);
                    if (!string.IsNullOrEmpty(rate))
                    {
                        int rateValue;
                        if (int.TryParse(rate, out rateValue))
                            m_subscriptionRates.Add(Subscription.Gyroscope, rateValue);
                    }

                    if (reader.IsEmptyElement)
                    {
                        reader.Skip();
                        continue;
                    }
                    reader.ReadStartElement();
                    LoadSubscriptionFlows(Subscription.Gyroscope, reader);
                    reader.ReadEndElement();
                }
                else if (reader.Name == Subscription.Magnetometer.ToString())
                {
                    var rate = reader.GetAttribute(SUBSCRIPTION_RATE_ATTRIBUTE_NAME);
                    if (!string.IsNullOrEmpty(rate))
                    {
                        int rateValue;
                        if (int.TryParse(rate, out rateValue))
                            m_subscriptionRates.Add(Subscription.Magnetometer, rateValue);
                    }

                    if (reader.IsEmptyElement)
                    {
                        reader.Skip();
                        continue;
                    }
                    reader.ReadStartElement();
                    LoadSubscriptionFlows(Subscription.Magnetometer, reader);
                    reader.ReadEndElement();
                }
                else if (reader.Name == Subscription.Imu6.ToString())
                {
                    var rate = reader.GetAttribute(SUBSCRIPTION_RATE_ATTRIBUTE_NAME);
                    if (!string.IsNullOrEmpty(rate))
                    {
                        int rateValue;
                        if (int.TryParse(rate, out rateValue))
                            m_subscriptionRates.Add(Subscription.Imu6, rateValue);
                    }

                    if (reader.IsEmptyElement)
                    {
                        reader.Skip();
                        continue;
                    }
                    reader.ReadStartElement();
                    LoadSubscriptionFlows(Subscription.Imu6, reader);
                    reader.ReadEndElement();
                }
                else if (reader.Name == Subscription.Imu9.ToString())
                {
                    var rate = reader.GetAttribute(SUBSCRIPTION_RATE_ATTRIBUTE_NAME);
                    if (!string.IsNullOrEmpty(rate))
                    {
                        int rateValue;
                        if (int.TryParse(rate, out rateValue))
                            m_subscriptionRates.Add(Subscription.Imu9, rateValue);
                    }

                    if (reader.IsEmptyElement)
                    {
                        reader.Skip();
                        continue;
                    }
                    reader.ReadStartElement();
                    LoadSubscriptionFlows(Subscription.Imu9, reader);
                    reader.ReadEndElement();
                }
                else if (reader.Name == Subscription.ECG.ToString())
                {
                    var rate = reader.GetAttribute(SUBSCRIPTION_RATE_ATTRIBUTE_NAME);
                    if (!string.IsNullOrEmpty(rate))
                    {
                        int rateValue;
                        if (int.TryParse(rate, out rateValue))
                            m_subscriptionRates.Add(Subscription.ECG, rateValue);
                    }

                    if (reader.IsEmptyElement)
                    {
                        reader.Skip();
                        continue;
                    }
                    reader.ReadStartElement();
                    LoadSubscriptionFlows(Subscription.ECG, reader);
                    reader.ReadEndElement();
                }
                else
                {
                    // Unknown subscription names, including ones that differ only in case, are
                    // skipped along with their content.
                    reader.Skip();
                }
            }
        }

        /// <summary>
        /// Called with the reader inside a subscription element; the loop stops at that element's
        /// end tag, which the caller consumes.
        /// </summary>
        private void LoadSubscriptionFlows(Subscription subscription, XmlReader reader)
        {
            List<SubscriptionFlow> subscriptionFlows = new List<SubscriptionFlow>();

            while (reader.IsStartElement())
            {
                if (reader.Name == SUBSCRIPTIONFLOW_ELEMENT_NAME)
                {
                    var destination = reader.GetAttribute(FLOWDESTINATION_ATTRIBUTE_NAME);
                    // Flows without a Destination are dropped, so a subscription whose flows all
                    // lack one gets no entry, and GetSubscriptionFlows returns null for it.
                    if (!string.IsNullOrEmpty(destination))
                    {
                        var subscriptionFlow = new SubscriptionFlow
                        {
                            DataStream = destination,
                        };
                        subscriptionFlows.Add(subscriptionFlow);
                    }
                    reader.Skip();
                }
                else
                {
                    reader.Skip();
                }
            }

            // A subscription element listed twice with flows both times makes this Add throw
            // ArgumentException.
            if (subscriptionFlows.Count > 0)
                m_subscriptionFlows.Add(subscription, subscriptionFlows);
        }
    }

    /// <summary>
    /// One destination for a subscription's data; DataStream can be set only inside this assembly,
    /// as the parser does.
    /// </summary>
    public class SubscriptionFlow
    {
        public string DataStream { get; internal set; }        
    }
}
