/*
 * Re-exposes the common SceneDataSourceManager in the web presenter namespace, passing the scene
 * to its base unchanged.
 */
using Renmevik.Model.Presenter;
using Renmevik.Model.PresenterCommon;
using Renmevik.Model.WebSession;

using Renmevik.Library.Base;

namespace Renmevik.Model.WebPresenter
{
    public class SceneDataSourceManager : Model.PresenterCommon.SceneDataSourceManager
    {
        public SceneDataSourceManager(IPresenterItemScene scene) : base(scene) { }
    }
}
