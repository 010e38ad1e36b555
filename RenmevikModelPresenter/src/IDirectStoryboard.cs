using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// A storyboard built directly from one media file.
    /// </summary>
    public interface IDirectStoryboard : IStoryboard
    {

    }
}
