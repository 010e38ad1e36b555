using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// Imports videos of the device's gallery: shows the import progress (GalleryImporterProgressFragment)
    /// and closes when the import has finished. The controller leaves the user here while it runs.
    /// </summary>
    [Activity(Label = "@string/app_name")]
    public class GalleryImporterActivity : AppCompatActivity
    {
        public GalleryImporterActivity()
        {
        }

        protected GalleryImporterActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.simple_list_screen);
            GalleryImporterProgressFragment.ProxyStatic.ImportFinished += OnImportFinished;
            if (savedInstanceState == null)
                GalleryImporterProgressFragment.Create().Show(SupportFragmentManager, "GalleryImporterProgressFragment");
        }

        protected override void OnDestroy()
        {
            GalleryImporterProgressFragment.ProxyStatic.ImportFinished -= OnImportFinished;
            base.OnDestroy();
        }

        private void OnImportFinished(FragmentActivity activity, bool result)
        {
            if (activity == this)
                Finish();
        }
    }
}
