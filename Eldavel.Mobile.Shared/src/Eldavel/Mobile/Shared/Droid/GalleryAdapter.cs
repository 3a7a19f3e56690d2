/*
 * Shows image files as rows of an adapter view, one row per file, with the array position serving
 * as both index and item id. Each row shows the file's EXIF thumbnail. The thumbnail is rotated by
 * the shared image processor to match the EXIF orientation tag. A file with no thumbnail, or one
 * that raises any exception while being read, shows the png drawable instead. The activity is held
 * only to inflate new rows.
 */
using Android.App;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Widget;
using Eldavel.Mobile.Shared.Logging;
using Eldavel.Mobile.Shared.Models;
using Java.IO;
using Java.Util;
using System;

namespace Eldavel.Mobile.Shared.Droid
{
    [Activity(Label = "GalleryAdapter")]
    public sealed class GalleryAdapter : BaseAdapter
    {
        private readonly Activity _activity;
        private readonly File[] _items;

        public GalleryAdapter(Activity act, File[] items)
        {
            _activity = act;
            _items = items;
            NotifyDataSetChanged();
        }

        public override int Count
        {
            get { return _items.Length; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return _items[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled row is reused as it is and only a missing one is inflated, so the scale
            // type and padding below are reapplied to every row either way.
            View view = convertView ?? _activity.LayoutInflater.Inflate(Resource.Layout.PhotoListRow, parent, false);
            ImageView imageView = view.FindViewById<ImageView>(Resource.Id.imageRow);
            imageView.SetScaleType(ImageView.ScaleType.CenterCrop);
            imageView.SetPadding(Constants.MAGICNUMBER_EIGHT, Constants.MAGICNUMBER_EIGHT, Constants.MAGICNUMBER_EIGHT, Constants.MAGICNUMBER_EIGHT);
            try
            {
                // Reading the tags opens the file at this path, so an unreadable file raises here
                // and ends in the catch below.
                ExifInterface exif = new ExifInterface(_items[position].AbsolutePath);
                if (exif != null && exif.HasThumbnail)
                {
                    byte[] thumb = exif.GetThumbnail();
                    Android.Graphics.Bitmap thumbnail = Android.Graphics.BitmapFactory.DecodeByteArray(thumb, 0, thumb.Length);
                    string orientString = exif.GetAttribute(ExifInterface.TagOrientation);

                    // The orientation string is null when the file has no orientation tag. The
                    // processor's result is cast back to a Bitmap before display.
                    Android.Graphics.Bitmap orientedBitmap = (Android.Graphics.Bitmap)AppSettings.ImageProcessor.SetImageOrientation(thumbnail, orientString);

                    imageView.SetImageBitmap(orientedBitmap);
                }
                else
                {
                    imageView.SetImageResource(Resource.Drawable.png);
                }
            }
            catch (Exception ex)
            {
                // The error is logged and the row gets the fallback image, so one bad file does
                // not stop the row from being returned.
                Logger.LogException("GalleryAdapter", "GetView", string.Empty, ex, ex.StackTrace, false, true);
                imageView.SetImageResource(Resource.Drawable.png);
            }
        return view;
        }
    }
}
