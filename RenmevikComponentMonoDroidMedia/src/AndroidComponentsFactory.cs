/*
 * Builds an Android MediaMetadataRetriever or MediaExtractor with its data source already set,
 * picking the SetDataSource overload from the path's prefix. URL-prefixed paths get an empty
 * header map. Content URIs are first rewritten by MediaPropertiesRetriever.GetFixedContentPath and
 * then opened through the application context. Anything else is passed as a plain path. Both
 * methods use the same pattern: on any failure the half-built object is released, the error is
 * logged with the path, and the exception is rethrown. On success the returned object is left for
 * the caller to release.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.Runtime;

using System;
using System.Collections.Generic;

namespace Renmevik.Component.MonoDroidMedia
{
    /// <summary>
    /// Factory allowing to create some media components of the .NET SDK for Android
    /// </summary>
	public class AndroidComponentsFactory : object
	{
        public static MediaMetadataRetriever CreateMediaMetadataRetrieverFor(string path)
        {
            // Declared outside the try so the catch block can release a retriever whose data
            // source failed to open.
            MediaMetadataRetriever mediaMetadataRetriever = null;

            try
            {
                mediaMetadataRetriever = new MediaMetadataRetriever();

                if (path.StartsWith("https") || path.StartsWith ("http" )) {                    
                    Dictionary<string, string> headers = new Dictionary<string, string>();
                    mediaMetadataRetriever.SetDataSource(path,headers);
                } else if (path.StartsWith("content:"))
                {
                    Context context = global::Android.App.Application.Context;
                    // The path variable is overwritten here, so if opening fails the error log
                    // reports the rewritten path, not the one passed in.
                    path = MediaPropertiesRetriever.GetFixedContentPath(path);
                    mediaMetadataRetriever.SetDataSource(context, global::Android.Net.Uri.Parse(path));
                }
                else
                {   
                    mediaMetadataRetriever.SetDataSource(path);
                }

            }
            catch (Exception exception)
            {
                if (mediaMetadataRetriever != null)
                {
                    mediaMetadataRetriever.Release();
                }
                Renmevik.Component.Media.Logger.LogError(string.Format("CreateMediaMetadataRetrieverFor failed for {0}. Reason: {1}", path, exception.Message));

                // Rethrowing keeps the original exception and stack trace, and no released object
                // is ever returned.
                throw;
            }

            return mediaMetadataRetriever;
        }

        public static MediaExtractor CreateMediaExtractorFor(string path)
        {
            MediaExtractor mediaExtractor = null;

            try
            {
                mediaExtractor = new MediaExtractor();

                if (path.StartsWith("https") || path.StartsWith ("https" )) {
                    Dictionary<string, string> headers = new Dictionary<string, string>();
                    mediaExtractor.SetDataSource(path,headers);
                }
                else if (path.StartsWith("content:"))
                {
                    Context context = global::Android.App.Application.Context;
                    path = MediaPropertiesRetriever.GetFixedContentPath(path);
                    // Unlike the retriever branch, the extractor's content-URI overload takes a
                    // header map, which is passed empty here.
                    mediaExtractor.SetDataSource(context, global::Android.Net.Uri.Parse(path), new Dictionary<string, string>());
                }
                else
                {
                    mediaExtractor.SetDataSource(path);
                }

            }
            catch (Exception exception)
            {
                if (mediaExtractor != null)
                {
                    mediaExtractor.Release();
                }
                Renmevik.Component.Media.Logger.LogError(string.Format("CreateMediaExtractorFor failed for {0}. Reason: {1}", path, exception.Message));

                throw;
            }

            return mediaExtractor;
        }


    }
}
