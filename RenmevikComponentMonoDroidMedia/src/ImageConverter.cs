/*
 * Resizes images for the media component. The Uri overload checks its arguments, decodes the input
 * file into a Bitmap, passes it to the Bitmap overload to compute the target size, and writes the
 * result as JPEG at the profile's quality. The Bitmap overload may hand back its input unchanged,
 * so callers compare the two before recycling the original.
 */
using System;

using Android.Graphics;
using Renmevik.Common;
using Renmevik.Component.Media;

namespace Renmevik.Component.MonoDroidMedia
{
	internal class ImageConverter : DisposableObject, IImageConverter
	{
		protected override void DisposeDerived()
		{
		}

        public void ResizeImage(Uri inputPath, Uri outputPath, IImageEncodingProfile encodingProfile)
        {
            if (encodingProfile == null)
            {
                throw new MediaComponentException("ImageConverter.ResizeImage: invalid encoding profile (null)");
            }
            if (inputPath == null)
            {
                throw new MediaComponentException("ImageConverter.ResizeImage: inputPath == null");
            }
            if (outputPath == null)
            {
                throw new MediaComponentException("ImageConverter.ResizeImage: outputPath == null");
            }
            Bitmap inputImage = BitmapFactory.DecodeFile(inputPath.LocalPath);
            // A null from DecodeFile, as for a missing or undecodable file, is reported as
            // FileNotFoundException.
            if (inputImage == null)
            {
				throw new System.IO.FileNotFoundException("ImageConverter.ResizeImage " + inputPath);
            }

            var resizedImage = ResizeImage(inputImage, encodingProfile.MaxSize, (int)encodingProfile.Size.Width, (int)encodingProfile.Size.Height, encodingProfile.IsUpscalingAllowed);
            using (var image = new ImageWrapper(resizedImage))
            {
                image.WriteJPG(outputPath, encodingProfile.Quality);

                // The input is recycled only when a new bitmap was made; when ResizeImage returned
                // the input itself, that bitmap is the one just written.
                if (resizedImage != inputImage)
                {
                    inputImage.Recycle();
                    inputImage.Dispose();
                }
            }
        }

        internal Bitmap ResizeImage(Bitmap inputImage, int maxSize, int width, int height, bool upscalingAllowed)
        {
            // At least one of maxSize, width and height must be positive; a positive maxSize takes
            // precedence over width and height.
            if (maxSize <= 0 && width <= 0 && height <= 0)
            {
                throw new ArgumentException("ImageConverter.ResizeImage: maxSize <= 0 && width <= 0 && height <= 0");
            }

            double dwidth = 0.0;
            double dheight = 0.0;
            var aspect = inputImage.Width / (double)inputImage.Height;
            // maxSize bounds the longer side and keeps the aspect ratio: a 4000x3000 input with
            // maxSize 1000 gives aspect 1.333, width 1000 and height 750.
            if (maxSize > 0)
            {
                if (aspect >= 1.0)
                {
                    // landscape (wide)
                    dwidth = maxSize;
                    dheight = dwidth / aspect;
                }
                else
                {
                    // portrait (tall)
                    dheight = maxSize;
                    dwidth = dheight * aspect;
                }
            }
            else
            {
                dwidth = width;
                dheight = height;

                // calculate the missing dimension
                if (dwidth <= 0)
                {
                    dwidth = aspect * dheight;
                }
                else if (dheight <= 0)
                {
                    dheight = dwidth / aspect;
                }
            }
            var iwidth = (int)System.Math.Round(dwidth);
            var iheight = (int)System.Math.Round(dheight);

            // don't resize when the size hasn't changed
            if (iwidth == inputImage.Width && iheight == inputImage.Height)
            {
                return inputImage;
            }

            // don't resize to a larger size unless allowed
            if (!upscalingAllowed && inputImage.Width < iwidth && inputImage.Height < iheight)
            {
                return inputImage;
            }

            // filtering enabled for antialiasing
            var resizedImage = Bitmap.CreateScaledBitmap(inputImage, iwidth, iheight, true);
	    return resizedImage;
        }
    }
}
