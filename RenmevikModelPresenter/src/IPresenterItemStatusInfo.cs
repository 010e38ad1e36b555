using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A status shown on a presenter item.
    /// </summary>
    public interface IPresenterItemStatusInfo
    {
        PresenterItemStatusInfoEnum StatusInfo { get; }
    }
}
