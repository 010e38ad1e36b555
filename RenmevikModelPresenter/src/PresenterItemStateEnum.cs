/*
 * Lists the states a presenter item reports through its State property; PIPlaylistBase, for one,
 * answers only Loading while growing and Loaded otherwise.
 */
namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Life-cycle state of a presenter item.
    /// </summary>
    public enum PresenterItemStateEnum
    {
        NotLoaded,
        NoData,
        Loading,
        Retrieving,
        Partial,
        PartiallyUpToDate,
        Loaded,
        Valid,
        UpToDate,
        UpToDateAndRolandDataRetrieved,
        Updating,
        UpdatingData,
        Saved,
        Creating,
        DeletionPending,
        Deleting,
        Deleted,
        MetaDeleted
    }
}
