/*
 * Produces a still Bitmap from a media file at a position, optionally resized, and either wraps it
 * as an in-memory image or writes it as JPEG to the descriptor's destination. On the dispatcher
 * thread, for non-http paths, a MediaMetadataRetriever grabs the frame; otherwise an
 * ImageExtractor decodes it through MediaCodec. Resizing is handed to the Bitmap overload of
 * ImageConverter.ResizeImage.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Media;

using Renmevik.Common;
using Renmevik.Component.Media;

namespace Renmevik.Component.MonoDroidMedia
{
	// See https://code.google.com/p/chromium/codesearch#chromium/src/base/android/java/src/org/chromium/base/ContentUriUtils.java&sq=package:chromium
	//   look for getImageContentUriFromFilePath http://code.tutsplus.com/tutorials/image-resizing-made-easy-with-android-intentservice--cms-22640


	internal class ImageFromFileCreator : DisposableObject, IImageCreator
	{
		private Context m_context;

		public ImageFromFileCreator(Context context)
		{
			m_context = context;
		}

		protected override void DisposeDerived()
		{
		}

		/// <summary>
		/// File Uris are passed as local paths, other Uris as their string form.
		/// </summary>
		IImage IImageCreator.CreateMemoryImage(Uri mediaPath, FrameRate frameRate, VideoOrientationEnum videoOrientation, ThumbnailDescriptor thumbnailDescriptor)
		{
			var bitmap = CreateBitmap(mediaPath.IsFile ? mediaPath.LocalPath : mediaPath.ToString(), thumbnailDescriptor.Position, thumbnailDescriptor.MaxSize, thumbnailDescriptor.Size.Width, thumbnailDescriptor.Size.Height, thumbnailDescriptor.IsUpscalingAllowed,  videoOrientation);
			return new ImageWrapper(bitmap);
		}

		bool IImageCreator.CreateFileImage(Uri mediaPath, FrameRate frameRate, VideoOrientationEnum videoOrientation, ThumbnailDescriptor thumbnailDescriptor)
		{
			var bitmap = CreateBitmap(mediaPath.IsFile ? mediaPath.LocalPath : mediaPath.ToString(), thumbnailDescriptor.Position, thumbnailDescriptor.MaxSize, thumbnailDescriptor.Size.Width, thumbnailDescriptor.Size.Height, thumbnailDescriptor.IsUpscalingAllowed, videoOrientation);
			using (var image = new ImageWrapper(bitmap))
			{
				// A failed write is logged and reported as false rather than thrown.
				if (!image.WriteJPG(thumbnailDescriptor.DestPath, thumbnailDescriptor.Quality))
				{
					Logger.LogError("Could not save image");
					return false;
				}
			}
			return true;
		}


		internal Bitmap CreateBitmap(string filePath, long position, double maxSize, double width, double height, bool isUpscalingAllowed, VideoOrientationEnum videoOrientation)
		{
			Bitmap bitmap = null;
			bool isHttps = filePath.StartsWith("http:") || filePath.StartsWith("https:");

			// Note: bitmaps need to be created on the dispatcher thread
			bool isCheckAccess = ExtendedDispatcher.Dispatcher.CheckAccess();
			// for file url try method with accurate position last
			if (isCheckAccess && !isHttps)
			{
				// GetFrameAtTime takes microseconds, so the position is divided by 10, e.g.
				// 50000000 becomes 5000000.
				long mediaRetrieverPosition = position / 10;
				MediaMetadataRetriever retirever = null;
				try
				{
					retirever = AndroidComponentsFactory.CreateMediaMetadataRetrieverFor(filePath);
				}
				catch (Exception e)
				{
					retirever = null;
					Logger.LogError("ImageFromFileCreator.CreateBitmap: MediaMetadataRetriever.SetSource failed for " + filePath + " with exception " + e.Message);
					throw;
				}
				// Closest is tried first and ClosestSync when that returns null; null from both
				// throws, and Release in finally frees the retriever on every path.
				const Option metadataRetrieverOption = Option.Closest;
				try
				{
				bitmap = retirever.GetFrameAtTime(mediaRetrieverPosition, metadataRetrieverOption);

				if (bitmap == null)
				{
					// try closest sync
					bitmap = retirever.GetFrameAtTime(mediaRetrieverPosition, Option.ClosestSync);

					if (bitmap == null)
					{
						Logger.LogError("MediaMetadataRetriever.GetFrameAtTime returned a null bitmap for path " + filePath);
						throw new MediaComponentException("bitmap == null");
					}
				}
				}
				finally
				{
					retirever.Release();
				}
			}
			else
			{
				// this is broken on Android 4.1 Phones, most likely returns wrong or distorted image buffers
				bitmap = ExtractImage(filePath, position, videoOrientation);
			}

			// don't resize when the size hasn't changed
			if (maxSize <= 0.0 && width <= 0.0 && height <= 0.0)
			{
				return bitmap;
			}

			if (bitmap == null)
			{
				return null;
			}

			var imageConverter = new ImageConverter();
			var resizedBitmap = imageConverter.ResizeImage(bitmap, (int) maxSize, (int)width, (int)height, isUpscalingAllowed);
			if (resizedBitmap == null)
			{
                Logger.LogError("ImageConverter.ResizeImage returned a null bitmap for path " + filePath + "(width " + width.ToString() + " height " + height.ToString());
				throw new MediaComponentException("resizedBitmap == null");
			}

			// ResizeImage returns its input when it does not scale, so the original is recycled
			// only when a new bitmap was made.
			if (resizedBitmap != bitmap)
			{
				bitmap.Recycle();
				bitmap.Dispose();
			}

            bitmap = null;

				imageConverter.Dispose();
				imageConverter = null;

            return resizedBitmap;
		}

		private Bitmap ExtractImage(string filePath, long position, VideoOrientationEnum videoOrientation)
		{
			ImageExtractor extractor = new ImageExtractor();
			Bitmap bitmap = extractor.ExtractImage(filePath, position, videoOrientation);
			extractor.Dispose();
			return bitmap;
		}
	}
}
