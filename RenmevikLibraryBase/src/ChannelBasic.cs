using System;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Summary of a channel (content pool).
    /// </summary>
    [DataContract]
    public class ChannelBasic : ContentBase
    {
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string Thumbnail { get; set; }

        /// <summary>
        /// Copies every field into target (the fields are values or strings).
        /// </summary>
        public void DeepCopyTo(ChannelBasic target)
        {
            target.Id = Id;
            target.Name = Name;
            target.Description = Description;
            target.Thumbnail = Thumbnail;
        }
    }
}
