using System;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Summary of a scene: its media paths and the part of them it plays (CueIn to CueOut, reference time units).
    /// </summary>
    [DataContract]
    public class SceneBasic
    {
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public string MediaPath { get; set; }
        [DataMember]
        public string PreviewPath { get; set; }
        [DataMember]
        public string PDPreviewPath { get; set; }
        [DataMember]
        public long CueIn { get; set; }
        [DataMember]
        public long CueOut { get; set; }
    }
}
