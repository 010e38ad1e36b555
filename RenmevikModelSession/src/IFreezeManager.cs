namespace Renmevik.Model.Session
{
    /// <summary>
    /// Counts the reasons for which the user interface is frozen. Each Freeze must be paired with
    /// an Unfreeze of the same context.
    /// </summary>
    public interface IFreezeManager
    {
        void Freeze(FreezeContext freezeContext);
        void Unfreeze(FreezeContext freezeContext);

        /// <summary>True while at least one context of the set is frozen.</summary>
        bool HasAtLeastOneFreezeContext(FreezeContext freezeContexts);
        bool HasAtLeastOneFreezeContext(int freezeContexts);

        event FreezeContextChangedHandler FreezeContextChanged;
    }
}
