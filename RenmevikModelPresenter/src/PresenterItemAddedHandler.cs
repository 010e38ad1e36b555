using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised when a child joins a document or a section.
    /// </summary>
    public delegate void PresenterItemAddedHandler(IPresenterItem presenterItem);
}
