using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised when a child leaves a document or a section, with the index it had.
    /// </summary>
    public delegate void PresenterItemRemovedHandler(IPresenterItem presenterItem, int index);
}
