using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Progress of a background job on a presenter item.
    /// </summary>
    public interface IPresenterItemJobStatus : INotifyPropertyChanged
    {

    }
}
