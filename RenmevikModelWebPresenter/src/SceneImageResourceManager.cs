/*
 * Web presenter subclass of the common SceneImageResourceManager that adds nothing beyond
 * forwarding the scene.
 */
using Renmevik.Model.Presenter;

namespace Renmevik.Model.WebPresenter
{
    public class SceneImageResourceManager : Model.PresenterCommon.SceneImageResourceManager
    {
        public SceneImageResourceManager(IPresenterItemScene scene) : base(scene) { }
    }
}
