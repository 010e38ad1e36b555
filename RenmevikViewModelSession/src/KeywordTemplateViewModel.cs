using System;
using System.Collections.Generic;

using Renmevik.LibraryCore.WebServices;
using Renmevik.ViewModel;

namespace Renmevik.ViewModel.Session
{
  /// <summary>Model for keyword templates used by smart recorders</summary>
  public class KeywordTemplateViewModel : ViewModelBase, IKeywordTemplateViewModel
  {
    /// <summary>Builds the object based on a database item</summary>
    public KeywordTemplateViewModel(KeywordTemplateItem templateItem)
    {
      // The template is stored without a null check; the property getters below dereference it.
      m_templateItem = templateItem;

      // Works on a copy, so values added by the user never reach the template's own list.
      if(m_templateItem?.ValueList != null)
        m_predefinedValues = new List<string>(m_templateItem.ValueList);
      else
        m_predefinedValues = new List<string>();
    }

    /// <summary>Underlying category</summary>
    public string Category { get { return m_templateItem.CategoryKeyword; } }

    /// <summary>Default value in the hierarchy</summary>
    public string DefaultValue { get { return m_templateItem.DefaultValue; } }

    /// <summary>Says if can be empty or not</summary>
    public bool IsOptional { get { return m_templateItem.IsOptional; } }

    /// <summary>Predefined values if any</summary>
    public string[] PredefinedValues
    {
      get
      {
        // Null means the template defines no value list; an empty array means a list exists but
        // nothing matches.
        if(m_templateItem.ValueList == null)
          return null;

        if(string.IsNullOrEmpty(m_filterString))
          return m_predefinedValues.ToArray();

        lock(accesslock)
        {
          // The filtered list is cached until the filter changes, and is built case-insensitively
          // on substring match.
          if(m_predefinedFilteredValues == null)
          {
            Predicate<string> condition = (string x) => { return x.Contains(m_filterString, StringComparison.InvariantCultureIgnoreCase); };
            m_predefinedFilteredValues = m_predefinedValues.FindAll(condition);
          }
          return m_predefinedFilteredValues.ToArray();
        }
      }
    }

    /// <summary>Do we allow users to enter custom values</summary>
    public bool CanAddValue { get { return m_templateItem.ValueListValidity == KeywordTemplateItem.ValueListValidityEnum.AllowValueToBeAdded; } }

    /// <summary>Method called when the user entered a custom value</summary>
    public void AddValue(string value)
    {
      if(!CanAddValue) return;
      if(string.IsNullOrEmpty(value)) return;  // We don't allow empty values to be added to the list of possible values
      if(m_predefinedValues.Contains(value)) return;  // We don't allow duplicate values to be added to the list of possible values
      
      // Drops the cached filtered list so a value added while a filter is active is shown.
      lock(accesslock)
      {
        m_predefinedValues.Add(value);
        m_predefinedFilteredValues = null;
      }

      RaisePropertyChanged("PredefinedValues"); 
    }


    /// <summary>User entered filter</summary>
    public string Filter
    {
      get { return m_filterString; }
      set
      {
        if(m_filterString == value)
          return;

        m_filterString = value;

        lock(accesslock)
        {
          // Drops the cache under the lock so a concurrent getter cannot return results for the
          // old filter.
          m_predefinedFilteredValues = null;
        }
        RaisePropertyChanged("Filter");
        RaisePropertyChanged("PredefinedValues");
      }
    }

    /// <summary>Clears the filter</summary>
    public void ClearFilter()
    {
      if(string.IsNullOrEmpty(m_filterString))
        return;

      m_filterString = null;
      
      lock(accesslock)
      {
        m_predefinedFilteredValues = null;
      }
      RaisePropertyChanged("Filter");
      RaisePropertyChanged("PredefinedValues");
    }

    private string m_filterString;

    private KeywordTemplateItem m_templateItem;
    private List<string> m_predefinedValues;
    private List<string> m_predefinedFilteredValues;

    private object accesslock = new object();
  }
}
