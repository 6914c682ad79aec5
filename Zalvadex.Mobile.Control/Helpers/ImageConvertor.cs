using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;

namespace Zalvadex.Mobile.Control.Helpers
{
    public static class ImageConvertor
    {
        /// <summary>
        /// Splits a base64 image holding two images side by side into its two halves, through the platform's
        /// IImageService. Null for an empty icon or when no IImageService is registered.
        /// </summary>
        public static List<ImageSource> SplitImageFromBase64(string base64)
        {
            if (string.IsNullOrEmpty(base64))
                return null;
            return DependencyService.Get<IImageService>()?
                .SplitByteArrayImage(Convert.FromBase64String(base64), 2)
                .Select(bytes => ImageSource.FromStream(() => new MemoryStream(bytes)))
                .ToList();
        }
    }
}
