using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A sector of a playlist section: it plays a presenter item.
    /// </summary>
    public interface IPlaylistSector : IPresenterItemSector
    {
        IPresenterItem PresenterItem { get; }
    }
}
