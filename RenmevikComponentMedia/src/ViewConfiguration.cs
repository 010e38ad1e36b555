namespace Renmevik.Component.Media
{
    /// <summary>
    /// Describes which view is enabled and how an invalid new view index is handled.
    /// </summary>
    public class ViewConfiguration
    {
        /// <summary>
        /// Clone copies all three fields.
        /// </summary>
        public ViewConfiguration Clone()
        {
            var res = new ViewConfiguration();

            res.EnabledViewIndex = EnabledViewIndex;
            res.KeepCurrentViewEnabledIfNewViewIndexIsInvalid = KeepCurrentViewEnabledIfNewViewIndexIsInvalid;
            res.FallbackViewIndex = FallbackViewIndex;
            return res;
        }

        public int EnabledViewIndex;

        /// <summary>
        /// Should the internal enabled view index be updated to the new view index?
        /// </summary>
        public bool KeepCurrentViewEnabledIfNewViewIndexIsInvalid = true;

        /// <summary>
        /// If KeepCurrentViewEnabledIfNewViewIndexIsInvalid is set to true, the current enabled view index
        /// will prevail unless its value is invalid. In that case, this value will be used.
        /// </summary>
        public int FallbackViewIndex;
    }
}
