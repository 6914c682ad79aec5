/*
 * Cuts an encoded image into vertical strips of equal width and returns each strip as PNG bytes,
 * as the Android implementation of IImageService. The image is decoded once into a bitmap, and
 * then each strip is copied out, compressed and added to the list in left-to-right order.
 */
using System.Collections.Generic;
using Android.Graphics;
using System.IO;
using Zalvadex.Mobile.Control.Helpers;

namespace Zalvadex.Mobile.Client.Droid.Helpers
{
    public class AndroidImageService : IImageService
    {
        public List<byte[]> SplitByteArrayImage(byte[] image, int partCount)
        {
            var parts = new List<byte[]>();
            BitmapFactory.Options options = new BitmapFactory.Options();

            using (Bitmap imageBmp = BitmapFactory.DecodeByteArray(image, 0, image.Length, options))
            {
                // Integer division drops the remainder, so a 100 px wide image split into 3 gives
                // 33 px strips and the last pixel column is left out. A partCount of 0 throws
                // DivideByZeroException.
                int partWidth = imageBmp.Width / partCount;

                for (int i = 0; i < partCount; i++)
                {
                    var matrix = new Matrix();

                    // Strip i starts at x = partWidth * i and spans the full height. The default
                    // Matrix is the identity, so pixels are copied without transformation.
                    using (Bitmap imageResult = Bitmap.CreateBitmap(imageBmp, partWidth * i, 0, partWidth, imageBmp.Height, matrix, true))
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            imageResult.Compress(Bitmap.CompressFormat.Png, 100, stream);
                            parts.Add(stream.ToArray());
                        }
                    }
                }
                return parts;
            }
        }
    }
}
