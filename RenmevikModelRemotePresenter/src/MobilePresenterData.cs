using System;
using System.IO;
using Renmevik.Model.WebPresenter;
using Renmevik.Model.PresenterCommon;

namespace Renmevik.Model.RemotePresenter
{
    /// <summary>
    /// Model root for the mobile presenter; constructing it wipes media cached by earlier views.
    /// </summary>
    public class MobilePresenterData : Renmevik.Model.WebPresenter.MobilePresenterData
    {
        public MobilePresenterData(string uiCulture, string[] supportedUICultures, ICommonPresenterItemFactory presenterItemFactory)
            : base(null, uiCulture, supportedUICultures, null, presenterItemFactory)
        {
            // clear cached medias from earlier views
            ClearMediaCache();
        }

        /// <summary>
        /// Deletes every cached media folder one level below the base path; only files directly
        /// inside each folder are removed first, so a folder holding a subfolder makes
        /// Directory.Delete throw and stops the whole sweep.
        /// </summary>
        protected void ClearMediaCache()
        {
            // Any exception ends the cleanup early, leaving the remaining folders for a later run.
            try
            {
                // enumerate cached media folders
                if (Directory.Exists(m_mediaManager.CachedMediaDirBasePath)==true)
                {
                    var directories = Directory.EnumerateDirectories(m_mediaManager.CachedMediaDirBasePath);
                    foreach (var directory in directories)
                    {
                        // delete every file in the folder
                        var files = Directory.EnumerateFiles(directory);
                        foreach (var file in files)
                        {
                            File.Delete(file);
                        }

                        // delete the folder itself
                        Directory.Delete(directory);
                    }
                }
            }
            catch (Exception)
            {
                // iOS and Android would throw an exception if the folder doesn't exist or
                // if an IO error occurs (media is in use).  We will just bail out.
            }
        }
    }
}
