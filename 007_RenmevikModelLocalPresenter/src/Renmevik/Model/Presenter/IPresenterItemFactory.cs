using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Renmevik.Library.Base;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Creates presenter items.
    /// </summary>
    public interface IPresenterItemFactory
    {
        IPresenterItemMatch CreateTempMatch(bool bCreateExtension);
        IPresenterItemScene CreateTempScene(bool bCreateExtension);
        IPresenterItemSegment CreateTempSegment(bool bCreateExtension);
        IStoryboard CreateStoryboard(IPresenterItemMatch container, bool bCreateExtension);
        IDirectStoryboard CreateDirectStoryboard(bool bCreateExtension);
        IPresenterItemMatch LoadMatch(string serializationFile, bool bCreateExtension);
    }
}
