/*
 * A remote-presenter collection type that adds no behaviour to the web presenter collection; both
 * internal constructors pass straight through to the base class.
 */
using Renmevik.Model.WebPresenter;
using Renmevik.Library.Base;
using Renmevik.Model.Drawing;
using Renmevik.Model.PresenterCommon;
using Renmevik.Model.LibraryExtension;

namespace Renmevik.Model.RemotePresenter
{
    public class PICollection : Renmevik.Model.WebPresenter.PICollection
    {
        internal PICollection() : base()
        {
        }

        internal PICollection(CollectionBasic collectionBasic)
            : base(collectionBasic)
        {
        }
    }
}
