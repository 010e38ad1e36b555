/*
 * Pairs a match with a collection and whether that link is added or removed;
 * PIMatchUpdateOwnerVisitor emits these.
 */
namespace Renmevik.Model.LocalPresenter
{
    public class PIMatchUpdateOwnerAction
    {
        public PIMatch PIMatch
        {
            get;
            set;
        }

        public OwnerAction OwnerAction
        {
            get;
            set;
        }

        public PICollection PICollection
        {
            get;
            set;
        }
    }
}
