using System;
using System.Collections.Generic;
using Renmevik.Model.Presenter;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// A SceneListRetriever failed; the scenes and user state may be null.
    /// </summary>
    public delegate void SceneListLoadErrorHandler(List<IPresenterItemScene> piScenes, object userState, Exception exception);
}
