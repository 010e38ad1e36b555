/*
 * Holds auto-completion data for persisted settings: a map from name to timestamp, plus three
 * lists of stable names for match, scene and segment. The map is stored as strings in
 * NamesForSerialization for XML serialization. The Names property converts it to and from DateTime
 * using DATETIME_FORMAT on each access. Validate should run after loading, since it upgrades older
 * data based on the Version attribute and then stamps the latest version.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using Renmevik.Common;
using System.Runtime.Serialization;

namespace Renmevik.ViewModel.Tagger
{
    [Serializable]
    public class AutoCompletionSettings : BindableObject, IAutoCompletionSettings
    {
        /// <summary>
        /// All collections start empty, so a fresh instance never returns null from its getters;
        /// Names can yield null only after NamesForSerialization is set to null.
        /// </summary>
        public AutoCompletionSettings()
        {
            m_namesForSerialization = new SerializableDictionary<string, string>();
            m_stableNamesForMatch = new List<String>();
            m_stableNamesForScene = new List<String>();
            m_stableNamesForSegment = new List<string>();
        }


        #region IAutoCompletionSettings
        SerializableDictionary<string, string> m_namesForSerialization;

        /// <summary>
        /// Serialized form of Names, with each value a timestamp string in DATETIME_FORMAT; unlike
        /// the other setters, this one raises no change notification.
        /// </summary>
        public SerializableDictionary<string, string> NamesForSerialization
        {
            get { return m_namesForSerialization; }
            set { m_namesForSerialization = value; }
        }

        [XmlIgnore()]
        public SortedDictionary<string, DateTime> Names
        {
            // Builds a new sorted copy on every read, so editing the returned dictionary leaves
            // the stored strings unchanged; a value that does not match DATETIME_FORMAT makes
            // ParseExact throw.
            get
            {
                SortedDictionary<string, DateTime> sDictionary = null;

                if (m_namesForSerialization != null)
                {
                    var dict = m_namesForSerialization.ToDictionary(x => x.Key, x => DateTime.ParseExact(x.Value, DATETIME_FORMAT, null, System.Globalization.DateTimeStyles.AdjustToUniversal));
                    sDictionary = new SortedDictionary<string, DateTime>(dict);
                }

                return sDictionary;
            }
            set
            {
                // A null assignment leaves the stored names unchanged but still raises the change
                // notification.
                if (value != null)
                {
                    var dict = value.ToDictionary(x => x.Key, x => x.Value.ToString(DATETIME_FORMAT));
                    m_namesForSerialization = new SerializableDictionary<string, string>(dict);
                }
            
                RaisePropertyChanged("Names");
            }
        }

        List<String> m_stableNamesForMatch;

        public List<String> StableNamesForMatch
        {
            get { return m_stableNamesForMatch; }
            set
            {
                m_stableNamesForMatch = value;
                RaisePropertyChanged("StableNamesForMatch");
            }
        }

        List<String> m_stableNamesForScene;

        public List<String> StableNamesForScene
        {
            get { return m_stableNamesForScene; }
            set
            {
                m_stableNamesForScene = value;
                RaisePropertyChanged("StableNamesForScene");
            }
        }

        List<String> m_stableNamesForSegment;

        public List<String> StableNamesForSegment
        {
            get { return m_stableNamesForSegment; }
            set
            {
                m_stableNamesForSegment = value;
                RaisePropertyChanged("StableNamesForSegment");
            }
        }

        #endregion

        #region Version

        const string LATEST_VERSION = "1.2";
        const string DATETIME_FORMAT = "yyyy-MM-ddTHH:mm:ss.fffffffZ";

        #region IVersionableSettings

        /// <summary>
        /// Stays the value for XML that has no Version attribute, and Validate then treats that
        /// data as the 1.0 format.
        /// </summary>
        string m_version = "1.0";     

        public void Validate()
        {
            Version ver = new Version(Version);
            Version latestVer = new Version(LATEST_VERSION);

            // Only 1.0 data is reset, which clears the names and the match and segment lists but
            // keeps the scene list; version 1.1 is only restamped. Fields are set directly, so no
            // change notifications fire, and a Version string that System.Version cannot parse
            // makes its constructor throw.
            if (ver < latestVer)
            {
                //Validate what needs to be validated
                if (ver == new Version("1.0"))
                {
                    // reset from 1.0 format
                    m_namesForSerialization = new SerializableDictionary<string, string>();
                    m_stableNamesForMatch = new List<string>();
                    m_stableNamesForSegment = new List<string>();
                }
            }

            Version = LATEST_VERSION;
        }

        #endregion

        [XmlAttribute("Version")]
        public string Version
        {
            get { return m_version; }
            set { m_version = value; }
        }

        #endregion

        #region ISerializable
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            throw new NotImplementedException();            
        }

        #endregion
    }
}
