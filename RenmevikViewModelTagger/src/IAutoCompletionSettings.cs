using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Renmevik.Model.Data;
using Renmevik.Reporter;

namespace Renmevik.ViewModel.Tagger
{
    /// <summary>
    /// Settings used for the auto-completion of names
    /// </summary>
    public interface IAutoCompletionSettings : IVersionableSettings, ISettings, INotifyPropertyChanged, ISerializable
    {
        /// <summary>
        /// Names with their last usage time
        /// </summary>
        SortedDictionary<string, DateTime> Names { get; set; }

        /// <summary>
        /// Stable names for matches
        /// </summary>
        List<string> StableNamesForMatch { get; set; }

        /// <summary>
        /// Stable names for scenes
        /// </summary>
        List<string> StableNamesForScene { get; set; }

        /// <summary>
        /// Stable names for segments
        /// </summary>
        List<string> StableNamesForSegment { get; set; }
    }
}
