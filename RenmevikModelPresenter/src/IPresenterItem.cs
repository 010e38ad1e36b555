using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Common;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// One piece of content as the screens see it: a match, its scenes, segments and sectors, a collection, a channel, a playlist.
    /// </summary>
    public interface IPresenterItem : INotifyPropertyChanged
    {
        long Id { get; }
        string Name { get; set; }
        string Description { get; set; }
        DCPReference ContentReference { get; set; }
        IPresenterItem Parent { get; set; }
        IPresenterContext PresenterContext { get; }

        /// <summary>
        /// The object the view model layer hangs on the item (its view model); null until one is set.
        /// </summary>
        IAggregatedObject Extension { get; set; }
        DateTime CreatedDate { get; }
        DateTime ModifiedDate { get; set; }
        PresenterItemStateEnum State { get; }
        bool IsPlayable { get; }
        KeywordList KeywordList { get; }
        bool IsKeywordListNull { get; }
        string Thumbnail { get; }

        int GetChildCount();
        IPresenterItem GetChild(int index);
        void Accept(IPresenterItemVisitor visitor);
    }
}
