using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Describes one change to a document so that it can be updated without a full reload.
    /// </summary>
    public interface IDocumentFastUpdateHint
    {

    }
}
