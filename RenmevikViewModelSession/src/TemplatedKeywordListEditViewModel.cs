using System.Collections.Generic;
using System.Linq;

using Renmevik.Common;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Session
{
  /// <summary>Bindable model that can be used to edit a list of keywords based on a keywordList templates</summary>
  public class TemplatedKeywordListEditViewModel : ViewModelBase, ITemplatedKeywordListEditViewModel
  {
    /// <summary>Default constructor</summary>
    public TemplatedKeywordListEditViewModel()
    {
    }

    /// <summary>Renmevik lib constructor</summary>
    public TemplatedKeywordListEditViewModel(KeywordTemplates templates)
    {
      // Building goes through BuildFrom so that each child's validity changes are forwarded.
      BuildFrom(templates);
    }

    /// <summary>Sets the keyword templates</summary>
    public KeywordTemplates KeywordTemplates
    {
      // Setting rebuilds every editor, so entered values and restore points are lost.
      set { BuildFrom(value); }
    }
    
    /// <summary>Associated KeywordTemplateEditViewModels</summary>
    public List<ITemplatedKeywordEditViewModel> TemplatedKeywordEditViewModels
    {
      get { return m_templatedKeywordEditViewModels; }
    }

    /// <summary>Whether templates have been assigned</summary>
    public bool HasTemplates { get { return m_templatedKeywordEditViewModels.Count > 0; } }

    /// <summary>Associated keywordlist</summary>
    public KeywordList Keywords
    {
      get
      {
        var keywordList = new KeywordList();
        foreach(var templatedKeywordEditViewModel in m_templatedKeywordEditViewModels)
        {
          // Children are taken in template order; those without a value or with only empty entries
          // add nothing.
          if(templatedKeywordEditViewModel.HasValue && templatedKeywordEditViewModel.Keyword != null)
            keywordList.AddRange(templatedKeywordEditViewModel.Keyword);
        }
        if(keywordList.Count == 0)
          // We return null if we don't have any valid keyword in the list (initialized list but no values assigned)
          return null;

        return keywordList;
      }
    }

    /// <summary>Determines whether the current object is valid or not</summary>
    public bool IsValid
    {
      get
      {
        foreach(var templatedKeywordEditViewModel in m_templatedKeywordEditViewModels)
        {
          if(!templatedKeywordEditViewModel.IsValid)
            return false;
        }
        // An empty template set counts as valid.
        return true;
      }
    }

    /// <summary>Builds the object from a list of keywords</summary>
    protected void BuildFrom(KeywordTemplates templates)
    {
      // Unsubscribes from the old editors first, so discarded children no longer raise IsValid
      // here.
      Clear();

      if(templates != null)
      {
        foreach(var templateItem in templates)
        {
          var editor = new TemplatedKeywordEditViewModel(templateItem);
          editor.PropertyChanged += OnAKeywordViewModelPropertyChanged;
          m_templatedKeywordEditViewModels.Add(editor);
        }
      }
      RaisePropertyChanged("TemplatedKeywordEditViewModels");
      RaisePropertyChanged("IsValid");
      RaisePropertyChanged("HasTemplates");
    }

    /// <summary>Clears out all associated objects</summary>
    private void Clear()
    {
      foreach(var templatedKeywordEditViewModel in m_templatedKeywordEditViewModels)
      {
        templatedKeywordEditViewModel.PropertyChanged -= OnAKeywordViewModelPropertyChanged;
      }
      m_templatedKeywordEditViewModels.Clear();
    }

    /// <summary>Check value of keyword view model to check validity</summary>
    private void OnAKeywordViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Only a child's IsValid change is forwarded; other child properties do not notify listeners
      // of this object.
      if(BindableObject.IsProperty(sender, e, "IsValid"))
        RaisePropertyChanged("IsValid");
    }

    public void SetRestorePoint()
    {
      foreach(var child in m_templatedKeywordEditViewModels)
      {
        child.SetRestorePoint();
      }
    }

    public void Restore()
    {
      foreach(var child in m_templatedKeywordEditViewModels)
      {
        child.Restore();
      }
    }

    private readonly List<ITemplatedKeywordEditViewModel> m_templatedKeywordEditViewModels = new List<ITemplatedKeywordEditViewModel>();
  }
}
