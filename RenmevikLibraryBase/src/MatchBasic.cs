/*
 * Carries the summary fields of a match as a data-contract object. DeepCopyTo copies each of these
 * fields into another instance.
 */
using System;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Summary of a match (document) as the server lists it; a trailer match has a trailer video path.
    /// </summary>
    [DataContract]
    public class MatchBasic : ContentBase
    {
        /// <summary>
        /// Each DataMember property is part of the serialized contract, and the property name
        /// serves as the member name because no Name is given.
        /// </summary>
        [DataMember]
        public long Id { get; set; }
        [DataMember]
        public long ContentPoolId { get; set; }
        [DataMember]
        public long CollectionId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public DateTime ModifiedDate { get; set; }
        [DataMember]
        public string Thumbnail { get; set; }
        [DataMember]
        public bool HasTrailer { get; set; }
        [DataMember]
        public string Trailer { get; set; }
        [DataMember]
        public int AnnotationCount { get; set; }
        [DataMember]
        public int AttachmentCount { get; set; }
        [DataMember]
        public long OverallMediaSizeInBytes { get; set; }
        [DataMember]
        public long OverallVideoDuration { get; set; }
        [DataMember]
        public int TotalViewCount { get; set; }

        /// <summary>
        /// Copies every field into target (the fields are values or strings).
        /// </summary>
        public void DeepCopyTo(MatchBasic target)
        {
            // Plain assignment is a full copy here because every field is a value type or an
            // immutable string. A new field must be added here, or the target keeps its old value.
            target.Id = Id;
            target.ContentPoolId = ContentPoolId;
            target.CollectionId = CollectionId;
            target.Name = Name;
            target.Description = Description;
            target.Date = Date;
            target.ModifiedDate = ModifiedDate;
            target.Thumbnail = Thumbnail;
            target.HasTrailer = HasTrailer;
            target.Trailer = Trailer;
            target.AnnotationCount = AnnotationCount;
            target.AttachmentCount = AttachmentCount;
            target.OverallMediaSizeInBytes = OverallMediaSizeInBytes;
            target.OverallVideoDuration = OverallVideoDuration;
            target.TotalViewCount = TotalViewCount;
        }
    }
}
