using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Creates the extensions (view models) that presenter items carry.
    /// </summary>
    public interface IPresenterItemExtensionFactory
    {
        object CreateExtension(IPresenterItem presenterItem);
    }
}
