using System.ComponentModel;

namespace Renmevik.ViewModel.Session
{
    /// <summary>
    /// One keyword template: its category, default value and the values it offers, which a filter
    /// narrows.
    /// </summary>
    public interface IKeywordTemplateViewModel : INotifyPropertyChanged
    {
        string Category { get; }
        string DefaultValue { get; }
        bool IsOptional { get; }
        string[] PredefinedValues { get; }
        bool CanAddValue { get; }
        void AddValue(string value);
        string Filter { get; set; }
        void ClearFilter();
    }
}
