using System;
using System.Collections.Generic;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Raised when a scene list could not be loaded.
    /// </summary>
    public delegate void SceneListLoadErrorHandler(object sender, object userState, Exception exception);
}
