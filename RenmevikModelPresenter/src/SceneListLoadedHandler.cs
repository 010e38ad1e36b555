using System;
using System.Collections.Generic;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised with the scenes a list retriever loaded.
    /// </summary>
    public delegate void SceneListLoadedHandler(List<IPresenterItemScene> presenterItemSceneList, object userState);
}
