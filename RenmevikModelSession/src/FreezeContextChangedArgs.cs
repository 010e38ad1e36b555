using System;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// Says which freeze contexts changed.
    /// </summary>
    public class FreezeContextChangedArgs : EventArgs
    {
        public FreezeContextChangedArgs(FreezeContext changedContexts)
        {
            ChangedContexts = changedContexts;
        }

        public FreezeContext ChangedContexts { get; private set; }

        /// <summary>True when one of the changed contexts is in the given set.</summary>
        public bool IsRelatedTo(FreezeContext contexts)
        {
            return (ChangedContexts & contexts) != 0;
        }

        /// <summary>True when one of the changed contexts is in the given set of bits.</summary>
        public bool IsRelatedTo(int contexts)
        {
            return IsRelatedTo((FreezeContext)contexts);
        }
    }
}
