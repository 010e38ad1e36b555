/*
 * Declares a visitor: one Visit method that takes any presenter item, whatever its kind.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Visits presenter items.
    /// </summary>
    public interface IPresenterItemVisitor
    {
        void Visit(IPresenterItem presenterItem);
    }
}
