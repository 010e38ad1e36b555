using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A sector of a storyboard: it plays a presenter item.
    /// </summary>
    public interface IStoryboardSector : IPresenterItemSector
    {
        IPresenterItem PresenterItem { get; }
        Renmevik.Model.Drawing.ISectorNode SectorNode { get; }
    }
}
