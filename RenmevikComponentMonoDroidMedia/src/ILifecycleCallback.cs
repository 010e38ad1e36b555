/*
 * Hooks for resume and pause lifecycle events.
 */
namespace Renmevik.Component.MonoDroidMedia
{
    using Android.App;
    using Android.OS;
    using Android.Widget;

    public interface ILifecycleCallback
    {
        void OnResume();
        void OnPause();
    }
}
