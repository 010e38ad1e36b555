using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised when a child of a document or a section moves.
    /// </summary>
    public delegate void PresenterItemMovedHandler(IPresenterItem presenterItem, int oldIndex, int newIndex);
}
