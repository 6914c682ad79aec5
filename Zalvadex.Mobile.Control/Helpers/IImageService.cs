using System.Collections.Generic;

namespace Zalvadex.Mobile.Control.Helpers
{
    /// <summary>
    /// Platform image work (the Android head's AndroidImageService).
    /// </summary>
    public interface IImageService
    {
        /// <summary>Splits an encoded image into partCount equal-width strips, each as PNG bytes.</summary>
        List<byte[]> SplitByteArrayImage(byte[] image, int partCount);
    }
}
