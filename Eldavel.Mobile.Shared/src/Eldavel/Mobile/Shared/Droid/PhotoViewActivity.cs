using System;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Shared.Data;
using Eldavel.Mobile.Shared.Logging;
using Java.IO;
using Java.Lang;
using Java.Nio;
using Java.Nio.Channels;
using Exception = System.Exception;
using File = System.IO.File;
using Path = System.IO.Path;
using Debug = System.Diagnostics.Debug;

namespace Eldavel.Mobile.Shared.Droid
{
    /// <summary>
    ///     To be used to show photo images. Can alo allow to delete the images based on the parameter.  Menu is enabled and
    ///     used to navigate to photo list screen.
    /// </summary>
    [Activity(Label = "PhotoViewActivity")]
    public class PhotoViewActivity : Activity
    {
        string _filePath;
        string _imageName;
        private string _entityId;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PhotoView);
            var btnImageDelete = FindViewById<Button>(Resource.Id.btnImgPhotoDelete);
            btnImageDelete.Click += btnImageDelete_Click;

            _filePath = Intent.GetStringExtra("Id") ?? string.Empty;
            _imageName = Intent.GetStringExtra("imagenameID") ?? string.Empty;
            _entityId = Intent.GetStringExtra("entityid") ?? string.Empty;
            string subheading = Intent.GetStringExtra("subheading") ?? string.Empty;
            string heading = Intent.GetStringExtra("heading"); ;
            bool deleteButtonVisibility = Intent.GetBooleanExtra("deletebuttonvisibility", true);
            bool menuVisibility = Intent.GetBooleanExtra("menuvisibility", true);

            // The delete button is hidden only when an entity id was passed and the caller asked
            // to hide it; without an entity id it always stays visible.
            if (_entityId != string.Empty && !deleteButtonVisibility)
                btnImageDelete.Visibility = ViewStates.Invisible;
            // The last character of the heading is dropped, so a heading of "Photos" shows as
            // "Photo"; with no heading the same trim is applied to the photo list heading.
            ActionBarActivity viewImageActionBar = new ActionBarActivity(this,  //copying the context
                                                                   heading?.Substring(0, heading.Length - 1) ?? 
                                                                        Constants.HEADING_PHOTOLIST.Substring(0, Constants.HEADING_PHOTOLIST.Length - 1),
                                                                        subheading, -1)
            { MenuVisibility = menuVisibility };

            // The shown title is written back into this activity's own intent so later code
            // reading "actionBarTitle" sees it.
            Intent.PutExtra("actionBarTitle", viewImageActionBar.TitleTextView.Text); 
            
            // Not awaited, so OnCreate returns while the image is still decoding; errors are
            // handled inside LoadImage.
            LoadImage();
        }
        #region Methods
        /// <summary>
        /// Trigegred on Back Button Click Functions. 
        /// </summary>
        /// <returns>
        ///     <para>Action Performed: Trigerred on pressing  back button and navigates to room photo screen.</para>
        /// </returns>
        public override void OnBackPressed()
        {
            OpenPhotoList();
        }

        /// <summary>
        ///     Triggered on menu item selection is performed. 
        /// </summary>
        /// <param name="item">- The selected menu item is returned and checked for performing the action.</param>
        /// <returns>
        ///     <para>Action Performed: Trigerred on menu item selection .</para>
        /// </returns>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Any menu item, including the home arrow, closes the screen the same way as the back
            // button.
            OnBackPressed();
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        ///     .Event gets triggered on clicking delete button after user is prompted for confirmation on image deletion.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">EventArgs - Allows to implement event on button click.</param>
        /// <returns>
        ///     <para>Action Performed: Trigerred on clicking delete button.</para>
        /// </returns>
        void btnImageDelete_Click(object sender, EventArgs e)
        {
            Util.MessageBox(this, Constants.ALERT_CONFIRMDELETEIMAGE, ConfirmDialogResponse,
                Constants.LABEL_DELETE, Constants.LABEL_CANCEL, Constants.ALERT_DELETEPHOTO);
        }

        /// <summary>
        ///     Triggered based on the user confirmation of deleting image
        /// </summary>
        /// <param name="response">True in case the user confirmed the deletion</param>
        private void ConfirmDialogResponse(bool response)
        {
            if (!response)
                return;

            // The database row is deleted only when an entity id was passed, and the id is taken
            // from the image name extra. If that delete fails, the file is kept and the screen
            // stays open.
            if (_entityId != string.Empty && !PhotoData.DeletePhotoById(_imageName.ToInt32()))
            {
                Util.MessageBox(this, Constants.ERR_IMAGENOTDELETED, ToastLength.Long);
                return;
            }

            // Without an entity id, only the file is removed.
            File.Delete(_filePath);
            this.Finish();
        }
        #endregion

        /// <summary>
        ///     Gets the Bitmap options of image.
        /// </summary>
        private async Task<BitmapFactory.Options> GetBitmapOptionsOfImageAsync()
        {
            try
            {
                // With InJustDecodeBounds set, the decode fills only OutWidth and OutHeight and
                // allocates no pixels.
                var options = new BitmapFactory.Options { InJustDecodeBounds = true };
                // The result will be null because InJustDecodeBounds == true.
                using (var memoryDataStream = new MemoryStream(File.ReadAllBytes(_filePath)))
                {
                    await BitmapFactory.DecodeStreamAsync(memoryDataStream, null, options);
                    return options;
                }
            }
            catch (Exception exception) when (exception != null)
            {
                Logger.LogException(nameof(PhotoViewActivity), nameof(GetBitmapOptionsOfImageAsync),
                    exception: exception, StackTrace: exception.StackTrace, restScore: false, isSoftException: true);
            }
            // A null result tells LoadImage that the file could not be read, so it shows a message
            // and closes.
            return null;
        }

        /// <summary>
        ///     Load and resize bitmap to reduce memory load, grabage collections and on screen scrolling.
        /// </summary>
        /// <param name="options">BitmapFactory Options</param>
        /// <param name="reqWidth">Device width to be matched</param>
        /// <param name="reqHeight">Device height to be matched</param>
        /// <returns>Resized Bitmap</returns>
        private async Task<Bitmap> LoadScaledDownBitmapForDisplayAsync(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            // The options object from the bounds pass is reused, so its sample size and
            // InJustDecodeBounds flag must be reset before the full decode.
            options.InSampleSize = CalculateInSampleSize(options, reqWidth, reqHeight);
            options.InJustDecodeBounds = false;
            using (var memoryDataStream = new MemoryStream(File.ReadAllBytes(_filePath)))
            {
                Bitmap bitmap = await BitmapFactory.DecodeStreamAsync(memoryDataStream, null, options);

                // Orientation comes from the file's EXIF data, because the decoded bitmap does not
                // carry it.
                var exif = new ExifInterface(_filePath);
                string orient = exif.GetAttribute(ExifInterface.TagOrientation);

                return (Bitmap)AppSettings.ImageProcessor.SetImageOrientation(bitmap, orient);
            }
        }

        /// <summary>
        ///     Calculate the sample size of image based on the device height and width.
        /// </summary>
        /// <param name="options">BitmapFactory options</param>
        /// <param name="reqWidth">Device width to be matched</param>
        /// <param name="reqHeight">Device height to be matched</param>
        /// <returns>Calculcated Image Sample Size</returns>
        private static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            float height = options.OutHeight;
            float width = options.OutWidth;
            double inSampleSize = 1D;

            // Example with a requested size of 150×150: a 1200×800 image halves to 600×400. 600/2
            // and 400/2 are both above 150, so the size doubles to 2; 600/4 and 400/4 are both
            // above 150, so it doubles to 4; 400/8 is 50, which stops the loop. The result is 4,
            // giving a 300×200 decode.
            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = (int)(height / 2);
                int halfWidth = (int)(width / 2);

                // Calculate the largest inSampleSize value that is a power of 2 and keeps both
                // height and width larger than the requested height and width.
                while ((halfHeight / inSampleSize) > reqHeight
                     && (halfWidth / inSampleSize) > reqWidth)
                {
                    inSampleSize *= Constants.MAGICNUMBER_TWO;
                }
            }
            // The loop only ever doubles, so the result is 1 or a power of two.
            return (int)inSampleSize;
        }

        /// <summary>
        /// Loads the image from file stream and inserts into the image view.
        /// </summary>
        private async Task LoadImage()
        {
            ImageView imgEnlarge = FindViewById<ImageView>(Resource.Id.imgEnlarge);
            Bitmap bitmap;
            ProgressDialog progress = null;
            try
            {
                // The progress dialog is shown before any decode, so it must be dismissed on both
                // the success and the failure paths.
                progress = Util.ShowProgressDialog(this);
                progress.Show();

                BitmapFactory.Options options = await GetBitmapOptionsOfImageAsync();

                if (options != null)
                {
                    bitmap = await LoadScaledDownBitmapForDisplayAsync(options, Constants.MAGICNUMBER_ONEFIFTY, Constants.MAGICNUMBER_ONEFIFTY);
                    imgEnlarge.SetImageBitmap(bitmap);
                    imgEnlarge.SetScaleType(ImageView.ScaleType.FitCenter);
                }
                else
                {
                    Util.MessageBox(this, Constants.MSG_IMAGENOTAVAILABLE, ToastLength.Long);
                    OpenPhotoList();
                }
                progress.Dismiss();
            }
            catch (Exception e) when (e != null)
            {
                // On any failure a bundled drawable is shown instead.
                progress?.Dismiss();
                bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.png);
                imgEnlarge.SetImageBitmap(bitmap);
                imgEnlarge.SetScaleType(ImageView.ScaleType.FitCenter);
                Logger.LogException(nameof(PhotoViewActivity), nameof(LoadImage), exception: e, StackTrace: e.StackTrace, restScore: false, isSoftException: true);
                Util.MessageBox(this, Constants.ERR_IMAGENOTLOADED, ToastLength.Long);
            }
        }

        /// <summary>
        ///     Function to finish the current activity and open photo list screen.
        /// </summary>
        /// <returns>
        ///     <para>Action Performed1.Finish current activity.</para>
        ///     <para>2.  Room Photo list screen is displayed.</para>
        /// </returns>
        private void OpenPhotoList()
        {
            Finish();
        }
    }
}
