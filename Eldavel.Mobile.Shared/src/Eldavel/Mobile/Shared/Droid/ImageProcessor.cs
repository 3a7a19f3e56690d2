using Eldavel.Mobile.Shared.Image;
using Android.Graphics;
using Android.Media;
using System.IO;
using Android.Views;

namespace Eldavel.Mobile.Shared.Droid
{
    /// <summary>
    /// Image Processor for manipulating Images
    /// </summary>
    public class ImageProcessor : IImageProcessor<object>
    {
        /// <summary>
        /// Loads the image and collect Bitmap options, rotates the images and creates the thumbnail
        /// </summary>
        /// <param name="fileName">File name of thumbnail to be generated</param>
        public void LoadAndResizeBitmap(string fileName)
        {
            BitmapFactory.Options options = new BitmapFactory.Options{InJustDecodeBounds = true};
            BitmapFactory.DecodeFile(fileName, options);

            ExifInterface exif = new ExifInterface(fileName);

            // A thumbnail is written only when the EXIF data has one embedded; otherwise no file
            // is created and the bounds decode above is unused.
            if (exif != null && exif.HasThumbnail)
            {
                byte[] data = exif.GetThumbnail();
                Bitmap thumbnail = BitmapFactory.DecodeByteArray(data, 0, data.Length);
                string orient = exif.GetAttribute(ExifInterface.TagOrientation);
                SaveImage(SetImageOrientation(thumbnail, orient), fileName);
            }
        }

        /// <summary>
        /// Saves the images in jpeg format with reduced resolution
        /// </summary>
        /// <param name="bitmap">Image to be saved as the thumbnail</param>
        /// <param name="fileName">File name of thumbnail to be saved</param>
        public void SaveImage(object bitmap, string fileName)
        {
            // The last four characters of the name are replaced, which assumes a three-letter
            // extension. For example, "a.jpg" becomes "a_thumb.jpg".
            fileName = fileName.Substring(0, fileName.Length - Constants.MAGICNUMBER_FOUR) + "_thumb.jpg";
            // An existing thumbnail is deleted first, because CreateNew throws if the file is
            // already there.
            if (File.Exists(fileName)) File.Delete(fileName);
            using (var stream = new FileStream(fileName, FileMode.CreateNew))
                ((Bitmap)bitmap).Compress(Bitmap.CompressFormat.Jpeg, Constants.MAGICNUMBER_FIFTY, stream);
        }

        /// <summary>
        /// Rotate or resize the images based on the Image parameters
        /// </summary>
        /// <param name="thumbnail">Thumbnail or the Image to position the rotation</param>
        /// <param name="orientation">Rotation parameter</param>
        /// <returns>Image with proper orientation</returns>
        public object SetImageOrientation(object thumbnail, string orientation)
        {
            Matrix matrix = new Matrix();

            // EXIF orientations "3", "6" and "8" rotate the image clockwise by 180, 90 and 270
            // degrees. Every other value, including null, returns the input bitmap unchanged.
            switch (orientation)
            {
                case "0":
                    break;
                case "3":
                case "6":
                case "8":
                    matrix.PreRotate(orientation == "6" ? Constants.MAGICNUMBER_NINETY : orientation == "3" ? 180 : 270);
                    // CreateBitmap returns a new bitmap; the source bitmap is not recycled here.
                    thumbnail = Bitmap.CreateBitmap((Bitmap)thumbnail, 0, 0,
                     ((Bitmap)thumbnail).Width, ((Bitmap)thumbnail).Height, matrix,
                     false);

                    matrix.Dispose();
                    matrix = null;
                    break;
                case "1":
                    break;
            }
            return thumbnail;
        }
    }
}
