using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A storyboard: a document of sectors played one after another.
    /// </summary>
    public interface IStoryboard : IPresenterItemDocument
    {
        int ChildCount { get; }
        ReadOnlyObservableCollection<IPresenterItem> Children { get; }
        string TempName { get; set; }

        void Clear();
        void DeepCopyTo(IStoryboard target);
    }
}
