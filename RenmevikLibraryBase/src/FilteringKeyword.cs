using System;
using System.Runtime.Serialization;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A keyword offered for filtering, with how much content holds it.
    /// </summary>
    [DataContract]
    public class FilteringKeyword
    {
    }
}
