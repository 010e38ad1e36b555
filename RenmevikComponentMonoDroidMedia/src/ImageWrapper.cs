/*
 * Wraps an Android Bitmap as a reference-counted media image that can be saved as a JPEG file.
 * Disposal through the ref-counted base frees the bitmap, and WriteJPG compresses it straight into
 * a file stream.
 */
using System;

using AM = Android.Media;

using Android.Graphics;
using Java.Nio;
using Uri = Android.Net.Uri;
using Color = Android.Graphics.Color;
using AView = Android.Views;

using ADrawable = Android.Graphics.Drawables;
using Matrix = Android.Graphics.Matrix;
using Java.Interop;
using System.IO;
using Renmevik.Component.Media;
using Renmevik.Common;

namespace Renmevik.Component.MonoDroidMedia
{
	// ImageWrapper class is using Android.Graphics.Bitmap
	internal class ImageWrapper :RefCountedDisposableObject, Renmevik.Component.Media.IImage
	{
		private Bitmap mBitmap;

		public ImageWrapper( Bitmap bitmap )
		{
			mBitmap = bitmap;
		}

		protected override void DisposeDerived()
		{
			if( mBitmap != null ) {
				// Recycle frees the bitmap's pixel memory before the managed peer is disposed.
				mBitmap.Recycle();
				mBitmap.Dispose();
				mBitmap = null;
			}
		}

		public bool WriteJPG( System.Uri path, double quality )
		{
			if( mBitmap != null ) {
				FileStream fileStream = null;

				try {
					fileStream = new FileStream( path.AbsolutePath, FileMode.Create );
					// Quality is taken as a fraction and scaled to the 0 to 100 range that
					// Compress expects, e.g. 0.85 becomes 85.
					mBitmap.Compress( Bitmap.CompressFormat.Jpeg, (int)( 100 * quality ), fileStream );
					return true;
				}
				catch( System.Exception e ) {
					Logger.LogError( "Got exception in WriteJPG" + e.StackTrace );
				}
				finally {
					if( fileStream != null ) {
						// The stream is closed on success and on failure, and a failure is only
						// logged before false is returned.
						fileStream.Close();
						fileStream = null;
					}
				}
			}

			return false;
		}

		public bool WritePNG( System.Uri path )
		{
			return false;
		}
	}
}
