/*
 * Declares the signature of handlers for FreezeManager's FreezeContextChanged event.
 */
namespace Renmevik.Model.Session
{
    public delegate void FreezeContextChangedHandler(object sender, FreezeContextChangedArgs e);
}
