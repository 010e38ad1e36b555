using System;
using System.Collections.Generic;

using Renmevik.Library.Base;
using Renmevik.LibraryCore.WebServices;

namespace Renmevik.ViewModel.Session
{
  /// <summary>Bindable model that can be used to edit a keyword value based on a</summary>
  public class TemplatedKeywordEditViewModel : ViewModelBase, ITemplatedKeywordEditViewModel
  {
    /// <summary>Renmevik lib constructor</summary>
    public TemplatedKeywordEditViewModel(KeywordTemplateItem templateItem)
    {
      m_template = new KeywordTemplateViewModel(templateItem);
      // The default has to be applied before the restore point, so Restore returns to the default
      // rather than to an empty list.
      AssignDefaultIfNecessary();
      SetRestorePoint();
    }

    public string Category { get { return m_template.Category; } }
    public IKeywordTemplateViewModel Template { get { return m_template; } }

    /// <summary>Associated keywordlist</summary>
    public KeywordList Keyword
    {
      get
      {
        if(m_values == null || m_values.Count == 0)
          return null;

        // Empty entries are pruned from the live list on every read, so reading Keyword can change
        // Values.
        m_values.RemoveAll(x => string.IsNullOrEmpty(x));

        if(m_values.Count == 0)
          return null;

        // Each value becomes its own two-part keyword of category and value. Example: category
        // "Team" with values "A" and "B" gives [Team,A] and [Team,B].
        var keywordList = new KeywordList();
        foreach(var value in m_values)
        {
          var keyword = new Keyword();
          keyword.Add(Category);
          keyword.Add(value);
          keywordList.Add(keyword);
        }
        return keywordList;
      }
    }

    /// <summary>Whether we have a valid keyword set in the list or not</summary>
    public bool HasValue { get { return m_values != null && m_values.Count > 0; } }

    /// <summary>Determines whether the current object is valid or not</summary>
    public bool IsValid { get { return m_template.IsOptional || HasValue; } }

    /// <summary>Gets the currently entered value</summary>
    public string[] Values
    {
      get { return (m_values != null) ? m_values.ToArray() : null; }
      // We must not set the value, only use AddValue or Removevalue to setup objects
    }

    /// <summary>Add a keyword</summary>
    public void AddValue(string value)
    {
      // We don't allow to add the same value twice, nor an empty value
      if(string.IsNullOrEmpty(value) || m_values.Contains(value))
        return;

      m_values.Add(value);
      RaisePropertyChanged("Values");
      RaisePropertyChanged("Keyword");
      RaisePropertyChanged("HasValue");
      RaisePropertyChanged("IsValid");
    }

    /// <summary>Removes a keyword</summary>
    public void RemoveValue(string value)
    {
      if(!m_values.Contains(value))
        return;

      m_values.Remove(value);
      // Removing the last value of a required template puts the default back, so the entry stays
      // valid.
      AssignDefaultIfNecessary();
      RaisePropertyChanged("Values");
      RaisePropertyChanged("Keyword");
      RaisePropertyChanged("HasValue");
      RaisePropertyChanged("IsValid");
    }

    /// <summary>Values suggested by the template, lists only fixed suggested values based on the content of this.Value</summary>
    public string[] SuggestedValues
    {
      get
      {
        if(Template?.PredefinedValues == null) return null;

        // If we have a current selected value, we list only remaining values
        // BY DESIGN, legancy behavior
        var suggestedValues = new List<string>(Template.PredefinedValues);
        if(Values != null)
        {
          var selectedValues = new List<string>(Values);
          // Values already chosen are hidden from the suggestions, so each suggestion can be
          // picked only once.
          suggestedValues.RemoveAll(x => selectedValues.Contains(x));
        }
        return suggestedValues.ToArray();
      }
    }

    protected void AssignDefaultIfNecessary()
    {
      if(!m_template.IsOptional && (m_values == null || m_values.Count == 0))
      {
        if(!string.IsNullOrEmpty(m_template.DefaultValue))
          m_values.Add(m_template.DefaultValue);
      }
    }

    /// <summary>Sets the restore point to current values</summary>
    public void SetRestorePoint()
    {
      // Snapshots a copy, so later edits do not alter the restore point.
      m_restorationValues = new List<string>(m_values);
    }

    /// <summary>Restore the points</summary>
    public void Restore()
    {
      // Restores a copy, so the same restore point can be used more than once.
      m_values = new List<string>(m_restorationValues);
      RaisePropertyChanged("Values");
      RaisePropertyChanged("Keyword");
      RaisePropertyChanged("HasValue");
      RaisePropertyChanged("IsValid");
    }

    private KeywordTemplateViewModel m_template;
    private List<string> m_values = new List<string>();
    private List<string> m_restorationValues = new List<string>();
  }
}
