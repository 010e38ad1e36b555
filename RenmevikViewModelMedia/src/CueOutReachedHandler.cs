/*
 * Declares a callback delegate that takes no arguments and returns nothing.
 */
namespace Renmevik.ViewModel.Media
{
    public delegate void CueOutReachedHandler();
}
