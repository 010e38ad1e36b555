/*
 * Says whether a match-collection link is added or removed.
 */
namespace Renmevik.Model.LocalPresenter
{
    public enum OwnerAction
    {
        Add,
        Remove
    }
}
