namespace Renmevik.Model.LocalPresenter
{
    /// <summary>
    /// This is an adapter between the ITaggingPanel of the library
    /// and the XML representation implemented in the model (TI)
    /// </summary>
    public class TaggingPanelWrapperFactory : Library.ITaggingFactory2, Library.ITaggingFactory
    {
        /// <summary>
        /// Without a kind, always produces the standard wrapper.
        /// </summary>
        public Library.Base.ITaggingPanel CreateTaggingPanel()
        {
            return new TaggingPanelWrapper();
        }

        /// <summary>
        /// Only eTaggingPro selects the pro wrapper; every other kind falls back to the standard
        /// wrapper.
        /// </summary>
        public Renmevik.Library.Base.ITaggingPanel CreateTaggingPanel(Library.Base.TaggingTemplateKindEnum kind)
        {
            if (kind == Library.Base.TaggingTemplateKindEnum.eTaggingPro)
            {
                return new TaggingPanelProWrapper();
            }
            return new TaggingPanelWrapper();
        }
    }

}
