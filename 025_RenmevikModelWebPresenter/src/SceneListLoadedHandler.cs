using System;
using System.Collections.Generic;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// The scenes of a SceneListRetriever were refreshed from the web service.
    /// </summary>
    public delegate void SceneListLoadedHandler(List<IPresenterItemScene> piScenes, object userState);
}
