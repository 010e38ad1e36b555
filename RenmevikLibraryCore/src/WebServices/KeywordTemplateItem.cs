using System.Collections.Generic;

namespace Renmevik.LibraryCore.WebServices
{
    /// <summary>
    /// One keyword of a channel's keyword template: its category, default value, whether it may
    /// stay empty, and the values offered for it.
    /// </summary>
    public class KeywordTemplateItem
    {
        /// <summary>Whether users may add values that the list does not offer.</summary>
        public enum ValueListValidityEnum
        {
            OnlyValuesFromList = 0,
            AllowValueToBeAdded = 1,
        }

        public string CategoryKeyword { get; set; }
        public string DefaultValue { get; set; }
        public bool IsOptional { get; set; }
        /// <summary>The offered values; null when the template offers none.</summary>
        public List<string> ValueList { get; set; }
        public ValueListValidityEnum ValueListValidity { get; set; }
    }
}
