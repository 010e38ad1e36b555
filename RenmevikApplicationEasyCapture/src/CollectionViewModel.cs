/*
 * Wraps an uploadable collection view model so it can sit in a list, exposing it through VM and
 * giving its Name as the row text through ToString.
 */
using Renmevik.ViewModel.Publisher;

namespace Renmevik.Application.EasyCapture
{
    internal class CollectionViewModel
    {
        private IUploadableCollectionViewModel vm_;

        public CollectionViewModel(IUploadableCollectionViewModel vm)
        {
            vm_ = vm;
        }

        public IUploadableCollectionViewModel VM
        {
            get
            {
                return vm_;
            }
        }

        public override string ToString()
        {
            return vm_.Name;
        }
    }
}
