using System.Collections.Generic;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The scenes of one document; Parent is that document.
    /// </summary>
    public class SceneList : List<Scene>
    {
        public SceneList(Document parent)
        {
            Parent = parent;
        }

        public Document Parent { get; private set; }
    }
}
