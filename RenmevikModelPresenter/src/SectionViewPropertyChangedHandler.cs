using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised when a property of one view of a section changes.
    /// </summary>
    public delegate void SectionViewPropertyChangedHandler(IPresenterItemSection section, int viewIndex, string propertyName);
}
