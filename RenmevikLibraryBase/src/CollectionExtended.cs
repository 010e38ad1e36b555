/*
 * Four yes-or-no sharing rights, exposed as data-contract members under their property names.
 */
using System;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The sharing rights of a collection.
    /// </summary>
    [DataContract]
    public class CollectionExtended
    {
        [DataMember]
        public bool IsCommentable { get; set; }
        [DataMember]
        public bool IsDownloadable { get; set; }
        [DataMember]
        public bool IsEmbedable { get; set; }
        [DataMember]
        public bool IsSubscribable { get; set; }
    }
}
