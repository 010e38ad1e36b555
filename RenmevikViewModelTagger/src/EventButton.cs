/*
 * Holds one tagging button's label, position, duration, preroll and color as bindable properties
 * and round-trips them through XML. Each setter raises a change notification only when the value
 * really changes, so DeepCopyTo and Load notify only for fields that differ. Save writes the times
 * as invariant tick counts and the color as its enum name, which Load parses back.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Renmevik.Common;
using Renmevik.Windows.Media;
using Renmevik.Model.Data;
using Renmevik.Model.Video;
using Renmevik.Player;
using Renmevik.Component.Media;
using Renmevik.Model.Drawing;
using Renmevik.MathLib;
using Renmevik.ViewModel.DrawingTools;
using System.Windows.Media;
using Renmevik.ViewModel.Media;
using Renmevik.Windows.Windows;
using Renmevik.DrawingLib;
using Renmevik.Model.Presenter;
using Renmevik.Model.Annotation;

namespace Renmevik.ViewModel.Tagger
{
    public class EventButton : BindableObject
    {
        /// <summary>
        /// Position and color start at -1 ticks and enum value -1 rather than at zero.
        /// </summary>
        private TimeSpan m_position = new TimeSpan(-1);
        private TimeSpan m_duration;
        private TimeSpan m_preroll;
        private string m_label;
        private ColorTag m_color = (ColorTag)(-1);

        /// <summary>
        /// These element names double as the property names given to RaisePropertyChanged, so
        /// renaming one changes both the XML format and the binding notifications.
        /// </summary>
        private const string TOP_ELEMENT_NAME = "EventButton";
        private const string LABEL_ELEMENT_NAME = "Label";
        private const string POSITION_ELEMENT_NAME = "Position";
        private const string DURATION_ELEMENT_NAME = "Duration";
        private const string PREROLL_ELEMENT_NAME = "Preroll";
        private const string COLOR_ELEMENT_NAME = "Color";

        public TimeSpan Position
        {
            get { return m_position; }
            set
            {
                if (m_position == value) return;
                m_position = value;
                RaisePropertyChanged(POSITION_ELEMENT_NAME);
            }
        }

        public TimeSpan Duration
        {
            get { return m_duration; }
            set
            {
                if (m_duration == value) return;
                m_duration = value;
                RaisePropertyChanged(DURATION_ELEMENT_NAME);
            }
        }

        public TimeSpan Preroll
        {
            get { return m_preroll; }
            set
            {
                if (m_preroll == value) return;
                m_preroll = value;
                RaisePropertyChanged(PREROLL_ELEMENT_NAME);
            }
        }

        public string Label
        {
            get { return m_label; }
            set
            {
                if (m_label == value) return;
                m_label = value;
                RaisePropertyChanged(LABEL_ELEMENT_NAME);
            }
        }

        public ColorTag Color
        {
            get { return m_color; }
            set
            {
                if (m_color == value) return;
                m_color = value;
                RaisePropertyChanged(COLOR_ELEMENT_NAME);
            }
        }

        /// <summary>
        /// Copies through the target's setters, so the target raises change events for each field
        /// whose value differs.
        /// </summary>
        public void DeepCopyTo(EventButton eventButton)
        {
            eventButton.Color = Color;
            eventButton.Duration = Duration;
            eventButton.Preroll = Preroll;
            eventButton.Label = Label;
            eventButton.Position = Position;
        }

        public void Load(System.Xml.XmlReader reader)
        {
            // ReadStartElement throws unless the reader is on an EventButton element.
            reader.ReadStartElement(TOP_ELEMENT_NAME);
            // Children may come in any order; unknown ones are skipped and missing ones leave the
            // current values, e.g. data without Preroll keeps the old preroll.
            while (reader.IsStartElement())
            {
                // Time elements hold tick counts, e.g. 15000000 for 1.5 s; Color must be a
                // ColorTag name, otherwise Enum.Parse throws.
                if (reader.Name == POSITION_ELEMENT_NAME)
                    Position = TimeSpan.FromTicks(reader.ReadElementContentAsLong());
                else if (reader.Name == LABEL_ELEMENT_NAME)
                    Label = reader.ReadElementContentAsString();
                else if (reader.Name == PREROLL_ELEMENT_NAME)
                    Preroll = TimeSpan.FromTicks(reader.ReadElementContentAsLong());
                else if (reader.Name == DURATION_ELEMENT_NAME)
                    Duration = TimeSpan.FromTicks(reader.ReadElementContentAsLong());
                else if (reader.Name == COLOR_ELEMENT_NAME)
                    Color = (ColorTag)Enum.Parse(typeof(ColorTag), reader.ReadElementContentAsString());
                else
                    reader.Skip();
            }
            reader.ReadEndElement();
        }

        public void Save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(TOP_ELEMENT_NAME);
            writer.WriteElementString(LABEL_ELEMENT_NAME, Label);
            // Ticks are formatted with the invariant culture so the number reads back the same on
            // any locale; a null Label is written as an empty element and loads back as an empty
            // string.
            writer.WriteElementString(POSITION_ELEMENT_NAME, Position.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteElementString(DURATION_ELEMENT_NAME, Duration.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteElementString(PREROLL_ELEMENT_NAME, Preroll.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteElementString(COLOR_ELEMENT_NAME, Color.ToString());
            writer.WriteFullEndElement();
        }
    }
}
