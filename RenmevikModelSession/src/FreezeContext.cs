using System;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// The reasons for which the user interface is frozen (one bit each, so sets of them can be
    /// tested together).
    /// </summary>
    [Flags]
    public enum FreezeContext
    {
        None = 0,
        FROZEN_EDITION_STATE = 1 << 0,
        FROZEN_ITEM_LISTER = 1 << 1,
        NavigationGroupRetrieve = 1 << 2,
        PresenterItemList = 1 << 3,
        MediaOrDataBufferingOrDownloading = 1 << 4,
        ServicesDetailsFreeze = 1 << 5,
        ServicesMatchKeywordFreeze = 1 << 6,
        ServicesAddAnnotationFreeze = 1 << 7,
        ServicesEditAnnotationFreeze = 1 << 8,
        ServicesDeleteAnnotationFreeze = 1 << 9,
        ServicesAddAttachmentFreeze = 1 << 10,
        ServicesDeleteAttachmentFreeze = 1 << 11,

        /// <summary>Every context except the data retrievals of the listers.</summary>
        AllExceptRetrieve = FROZEN_EDITION_STATE | MediaOrDataBufferingOrDownloading | ServicesDetailsFreeze
            | ServicesMatchKeywordFreeze | ServicesAddAnnotationFreeze | ServicesEditAnnotationFreeze
            | ServicesDeleteAnnotationFreeze | ServicesAddAttachmentFreeze | ServicesDeleteAttachmentFreeze,
    }
}
