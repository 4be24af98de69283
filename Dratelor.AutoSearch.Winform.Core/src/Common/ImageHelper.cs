/*
 * Converts between base64 text, GDI+ bitmaps and encoded image bytes, turning any failure into a
 * null return. Base64ToImage decodes the text into a Bitmap. ImageToByteArray re-encodes an image
 * in its own format when GetImageFormat recognizes it, and as JPEG otherwise.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace Dratelor.AutoSearch.Winform.Core.Common
{
    public class ImageHelper
    {
        public static Bitmap Base64ToImage(string base64)
        {
            Bitmap bitmap = null;
            try
            {
                if (string.IsNullOrEmpty(base64))
                {
                    return bitmap;
                }
                // Invalid base64, or bytes that are not an image, throw here; the empty catch
                // turns that into a null result.
                var imageBytes = Convert.FromBase64String(base64);
                // The stream is left open: GDI+ may still read from a Bitmap's source stream later.
                var memoryStream = new MemoryStream(imageBytes);
                bitmap = new Bitmap(memoryStream);
            }
            catch (Exception e)
            {
            }

            return bitmap;
        }

        public static byte[] ImageToByteArray(Image img)
        {
            byte[] arr = null;
            MemoryStream ms = null;

            try
            {
                ms = new MemoryStream();
                // A null image gives null, not an empty array.
                if (img != null)
                {
                    using (Bitmap bitmap = new Bitmap(img))
                    {
                        // The format is read from the original image because a Bitmap built in
                        // memory reports MemoryBmp as its RawFormat.
                        var imageFormat = GetImageFormat(img.RawFormat);
                        bitmap.Save(ms, imageFormat);
                    }
                    ms.Flush();
                    arr = ms.ToArray();
                }

            }
            catch (Exception e)
            {
            }
            finally
            {
                // The stream is closed on success, on failure and for a null image. ToArray has
                // already copied the bytes.
                if (ms != null)
                {
                    ms.Close();
                }
            }
            return arr;
        }
        /// <summary>
        /// 默认 jpg
        /// </summary>
        /// <param name="srcImgFormat"></param>
        /// <returns></returns>
        public static ImageFormat GetImageFormat(ImageFormat srcImgFormat)
        {
            // JPEG is the fallback. For example, an image drawn in memory has RawFormat MemoryBmp,
            // which is not in the list below, so it is saved as JPEG.
            ImageFormat format = ImageFormat.Jpeg;

            if (srcImgFormat == null)
            {
                return format;
            }

            if (srcImgFormat.Equals(ImageFormat.Bmp) ||
                srcImgFormat.Equals(ImageFormat.Gif) ||
                srcImgFormat.Equals(ImageFormat.Icon) ||
                srcImgFormat.Equals(ImageFormat.Jpeg) ||
                srcImgFormat.Equals(ImageFormat.Png) ||
                srcImgFormat.Equals(ImageFormat.Tiff) ||
                srcImgFormat.Equals(ImageFormat.Wmf) ||
                srcImgFormat.Equals(ImageFormat.Exif) ||
                srcImgFormat.Equals(ImageFormat.Emf))
            {
                return srcImgFormat;
            }

            return format;
        }
    }
}
