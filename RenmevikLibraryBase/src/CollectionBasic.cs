using System;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Summary of a collection of matches in a content pool.
    /// </summary>
    [DataContract]
    public class CollectionBasic : ContentBase
    {
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public long ContentPoolId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string Thumbnail { get; set; }

        /// <summary>
        /// Copies every field into target (the fields are values or strings).
        /// </summary>
        public void DeepCopyTo(CollectionBasic target)
        {
            target.Id = Id;
            target.ContentPoolId = ContentPoolId;
            target.Name = Name;
            target.Description = Description;
            target.Thumbnail = Thumbnail;
        }
    }
}
