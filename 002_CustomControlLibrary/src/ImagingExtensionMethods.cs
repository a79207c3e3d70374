/*
 * Extension methods on Image that save a copy of it to disk and forward thumbnail generation. The
 * path-only SaveCopy picks an ImageFormat from the file extension and passes it to the format
 * overload. That overload redraws the image into a new Bitmap and writes it through a FileStream
 * that creates or overwrites the file, logging and rethrowing any failure.
 */
using CustomFunctions;
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace CustomControlLibrary
{
    public static class ImagingExtensionMethods
    {
        public static void SaveCopy(this Image ii, string filePath)
        {
            // The extension match ignores case, so "PHOTO.JPG" is saved as JPEG, while ".jpeg",
            // ".tif" or no extension fall through to Image.Save on the original image rather than
            // on a copy.
            if (filePath.ToLower().EndsWith(".jpg"))
                ii.SaveCopy(filePath, ImageFormat.Jpeg);
            else if (filePath.ToLower().EndsWith(".png"))
                ii.SaveCopy(filePath, ImageFormat.Png);
            else if (filePath.ToLower().EndsWith(".bmp"))
                ii.SaveCopy(filePath, ImageFormat.Bmp);
            else if (filePath.ToLower().EndsWith(".gif"))
                ii.SaveCopy(filePath, ImageFormat.Gif);
            else
                ii.Save(filePath);
        }

        public static void SaveCopy(this Image ii, string filePath, ImageFormat imageFormat)
        {
            try
            {
                using (var copyImage = new Bitmap(ii))
                {
                    // through a managed stream, which maps a Windows-style path under Mono as GDI+ does not
                    using (var fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create))
                        copyImage.Save(fs, imageFormat);
                }
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine("SaveCopy()::Error attempting to create image::" + ex.Message);
                // The error is logged first and then propagated, so callers still receive the
                // exception.
                throw ex;
            }
        }

        /// <summary>
        /// image.GenerateThumbnail(size): see Imaging.GenerateThumbnail
        /// </summary>
        public static Image GenerateThumbnail(this Image original, Size size)
        {
            return Imaging.GenerateThumbnail(original, size);
        }
    }
}
