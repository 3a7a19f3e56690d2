/*
 * Shows the photos stored for one entity in a grid, starts a camera app to add more, and can save
 * the device's position for the entity's building when a photo is taken. OnCreate reads the intent
 * extras and loads photo records from PhotoData; GetFromSDCard then keeps only the files in the
 * pictures folder whose names match those records, and a GalleryAdapter shows them. Taking a photo
 * runs FirstPhotoGpsLocationCheck, which may open location settings or start LocationManager
 * updates, and then CameraActivity, which puts the target file in PhotoList.FileInDirectory.
 * OnActivityResult then scans that file, stores an EntityPhoto and calls Refresh. The position
 * comes from this class as ILocationListener, with the geolocator plugin as a fallback.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Models;
using Eldavel.Mobile.Shared.Environment;
using Eldavel.Mobile.Shared.Logging;
using com.refractored.fab;
using Java.IO;
using Newtonsoft.Json;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Runtime;

namespace Eldavel.Mobile.Shared.Droid
{
    [Activity(Label = "PhotoListActivity")]
    public class PhotoListActivity : Activity, ILocationListener
    {
        /// <summary>
        /// Set only by GetCurrenLocationAsync; it is read in OnActivityResult only after the
        /// LocationManager wait gave no fix.
        /// </summary>
        Position _position;
        TextView lblFooter;
        GridView lstImage;
        ProgressDialog _progress;
        /// <summary>
        /// Copied into each EntityPhoto that OnActivityResult creates.
        /// </summary>
        int taskid;
        bool addButtonVisibility;
        bool deleteButtonVisibility;
        bool menuVisibility;
        /// <summary>
        /// -1 means no limit; CameraActivity checks this before opening the camera.
        /// </summary>
        int maxPhotoCount = -1;
        string entityId = string.Empty, address = string.Empty, heading = string.Empty, maxCountErrorMsg = string.Empty;
        /// <summary>
        /// Minimum distance passed to the update request in UpdateLocation; StartGps asks with zero
        /// distance instead.
        /// </summary>
        private static float MIN_DISTANCE_CHANGE_FOR_UPDATES = 1;
        /// <summary>
        /// Same array the GalleryAdapter is built from, so a grid position indexes straight into it
        /// in LstView_ItemClick.
        /// </summary>
        private File[] ListFile { get; set; }

        /// <summary>
        /// Photo records for the entity; GetFromSDCard filters files by their ImageFileName, and
        /// the item click maps a file name back to a PhotoID.
        /// </summary>
        List<EntityPhoto> lstEntityPhotos = new List<EntityPhoto>();
        /// <summary>
        /// Set only in StartGps; while false, UpdateLocation does nothing, so no LocationManager
        /// fix can arrive.
        /// </summary>
        bool isGPSEnabled;
        /// <summary>
        /// Last fix, from OnLocationChanged or GetLastKnownLocation; once it is non-null,
        /// UpdateLocation stops asking for updates.
        /// </summary>
        Location location;
        /// <summary>
        /// Set only when GetBestProvider finds nothing; otherwise null, and UpdateLocation falls
        /// back to the GPS provider.
        /// </summary>
        string locationProvider;
        LocationManager locationManager;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // On recreation, the configuration and the pending capture file are restored
                // before anything else, so a camera result that arrives afterwards can still find
                // PhotoList.FileInDirectory.
                if (savedInstanceState != null)
                {
                    Initialization.Run(JsonConvert.DeserializeObject<ApplicationConfig>(savedInstanceState.GetString("ApplicationConfig")), null, null, null, JsonConvert.DeserializeObject<Eldavel.Mobile.Shared.Models.AppConfig>(savedInstanceState.GetString("AppConfig")));
                    PhotoList.FileInDirectory = (File)savedInstanceState.GetSerializable("FileInDirectory");
                }

                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.PhotoList);

                // An empty entity id loads no records, so the grid stays empty, and captured
                // photos get no EntityPhoto row.
                entityId = Intent.GetStringExtra("entityid") ?? string.Empty;
                taskid = Intent.GetIntExtra("taskid", 0);
                address = Intent.GetStringExtra("subheading") ?? string.Empty;
                heading = Intent.GetStringExtra("heading");
                maxPhotoCount = Intent.GetIntExtra("maxcount", -1);
                addButtonVisibility = Intent.GetBooleanExtra("addbuttonvisibility", true);
                menuVisibility = Intent.GetBooleanExtra("menuvisibility", true);
                deleteButtonVisibility = Intent.GetBooleanExtra("deletebuttonvisibility", true);
                maxCountErrorMsg = Intent.GetStringExtra("maxcounterrormsg") ?? string.Empty;

                if (entityId != string.Empty)
                {
                    var title = new ActionBarActivity(this, heading ?? Constants.HEADING_PHOTOLIST, address, -1) { MenuVisibility = menuVisibility };
                    // The computed title text is put back into this activity's own intent.
                    Intent.PutExtra("actionBarTitle", title.TitleTextView.Text);

                    // Both queries are combined; a record returned by both appears twice, since
                    // nothing removes duplicates.
                    var storedPhotos = PhotoData.GetAllPhotosByEntityId(entityId);
                    storedPhotos.AddRange(PhotoData.GetPhotosByEntityId(entityId));
                    lstEntityPhotos = new List<EntityPhoto>();
                    if (storedPhotos.Any())
                    {
                        lstEntityPhotos.AddRange(storedPhotos);
                    }
                }
                CreateObjectForControls();

                GetFromSDCard();

                if (ListFile.Length != 0)
                {
                    lstImage.Adapter = new GalleryAdapter(this, this.ListFile);
                    lblFooter.Visibility = ViewStates.Invisible;
                }
                else if (addButtonVisibility && savedInstanceState == null)
                {
                    if (IsThereAnAppToTakePictures() == true)
                    {
                        // True means location settings were opened; the camera is then started
                        // from OnActivityResult when the user returns.
                        if (FirstPhotoGpsLocationCheck() == true) return;
                        CameraActivity();
                    }
                    else
                    {
                        Util.MessageBox(this, Constants.MSG_CAMERANOTAVAILABLE, ToastLength.Long);
                    }
                }
                else
                {
                    ErrorMsgVisibilityCheck(lstImage.Count);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(nameof(PhotoListActivity), "OnCreate", string.Empty, ex, ex.StackTrace);
            }
        }

        protected override async void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            try
            { 
                // Coming back from the single-photo view reloads the records and files.
                if (requestCode == Constants.ACT_PHOTOVIEWACTIVITY)
                {
                    Refresh();
                }
                else if (requestCode == Constants.SYS_GPSSETTINGS && !string.IsNullOrWhiteSpace(Settings.Secure.GetString(ContentResolver, Settings.Secure.LocationProvidersAllowed)))
                {
                    // Reached only when the user returns from location settings with at least one
                    // provider allowed; returning with none falls to the final else, which only
                    // refreshes.
                    CameraActivity();
                }
                else if (requestCode == Constants.SYS_ACTIONIMAGECAPTURE && resultCode == Result.Ok)
                {
                    _progress = Util.ShowProgressDialog(this);
                    _progress.Show();

                    // Asks the media scanner to index the new file so other apps can see it.
                    var mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                    var contentUri = Android.Net.Uri.FromFile(PhotoList.FileInDirectory);
                    mediaScanIntent.SetData(contentUri);
                    SendBroadcast(mediaScanIntent);

                    if (entityId != string.Empty)
                    {
                        EntityPhoto photo = new EntityPhoto();

                        photo.EntityID = entityId.ToInt32();
                        // The last URI segment is the file name CameraActivity built, which is the
                        // name GetFromSDCard later matches against the folder.
                        photo.ImageFileName = contentUri.LastPathSegment;
                        photo.ImageExtension = "jpg";
                        photo.Timestamp = DateTime.Now;
                        photo.TaskID = taskid;

                        //use current location to apply to building.
                        if (PhotoData.CheckLatLangForBuilding(entityId.ToInt32()))
                        {
                            string geoLocation = string.Empty;
                            try
                            {
                                // This fetches a fix only if StartGps ran earlier through
                                // FirstPhotoGpsLocationCheck; otherwise location stays null and
                                // the wait below runs out.
                                UpdateLocation();
                                if (location == null)
                                {
                                    //wait until location is updated.
                                    for (int i = 0; i < Constants.MAGICNUMBER_TEN; i++)
                                    {
                                        // Polls once a second, up to Constants.MAGICNUMBER_TEN
                                        // times, and ends early once a fix is in; the await keeps
                                        // the UI thread free while waiting.
                                        await Task.Delay(1000);
                                        UpdateLocation();

                                        if (location != null)
                                        {
                                            break;
                                        }
                                    }
                                }
                                if (location != null)
                                {
                                    // Stored as "latitude,longitude" through ToString, so the
                                    // decimal separator follows the current culture.
                                    geoLocation = location.Latitude.ToString() + "," + location.Longitude.ToString();
                                    StopUsingGPS();
                                }
                                else
                                {
                                    // Fallback when the LocationManager gave no fix: its updates
                                    // stop, and the geolocator plugin is asked, which can throw
                                    // GeolocationException.
                                    StopUsingGPS();
                                    await GetCurrenLocationAsync();
                                    // If the plugin left _position null, nothing is stored.
                                    if (_position != null)
                                        geoLocation = _position.Latitude.ToString() + "," + _position.Longitude.ToString();
                                }

                                if (!geoLocation.IsNullOrEmpty())
                                    PhotoData.UpdateLongLatForBuilding(geoLocation, entityId.ToInt32());
                            }
                            catch (GeolocationException ex)
                            {
                                // The case is chosen by matching text in the exception message; a
                                // message with neither word only hides the progress dialog.
                                if (ex.Message.StringContains("Unavailable"))
                                {
                                    Util.MessageBox(this, Constants.MSG_ENABLEGPS, ToastLength.Long);
                                    var intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                                    ErrorMsgVisibilityCheck(lstImage.Count);
                                    // Started without a result code, so returning from settings
                                    // here does not reach the SYS_GPSSETTINGS branch.
                                    StartActivity(intent);
                                }
                                if (ex.Message.StringContains("Unauthorized"))
                                {
                                    Util.MessageBox(this, Constants.MSG_ENABLEPERMISSIONFORGPS, ToastLength.Long);
                                }
                                // After either catch the photo is still stored below, without a
                                // position for the building.
                                _progress.Hide();
                            }
                            catch (Exception ex)
                            {
                                Logger.LogException(nameof(PhotoListActivity), "OnActivityResult", string.Empty, ex, ex.StackTrace);
                                ErrorMsgVisibilityCheck(lstImage.Count);
                                _progress.Hide();
                            }
                            finally
                            {
                                // The dialog is hidden on every path out of the location block.
                                _progress.Hide();
                            }
                        }

                        // If the insert fails, the image stays on disk but has no record, so
                        // GetFromSDCard will not list it.
                        if (PhotoData.InsertPhoto(photo))
                        {
                            var outputFormat = Bitmap.CompressFormat.Jpeg.ToString();
                            mediaScanIntent.PutExtra("outputFormat", outputFormat);
                        }
                        else
                        {
                            Util.MessageBox(this, Constants.MSG_IMAGENOTSAVED, ToastLength.Long);
                        }
                    }
                    else
                    {
                        // this is need later when the server has a working set without change requested changes.
                        var outputFormat = Bitmap.CompressFormat.Jpeg.ToString();
                        mediaScanIntent.PutExtra("outputFormat", outputFormat);
                    }

                    _progress.Hide();
                    //load new pictures
                    Refresh();
                }
                else
                {
                    // Every other result, including a cancelled capture, only reloads the grid.
                    Refresh();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Any menu item, the action bar's home included, closes the screen.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            OnBackPressed();
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Location updates stop before the activity closes; no result is set for the caller.
        /// </summary>
        public override void OnBackPressed()
        {
            StopUsingGPS();
            Finish();
        }

        /// <summary>
        /// Read back at the top of OnCreate when the activity is recreated.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutString("AppConfig", JsonConvert.SerializeObject(Initialization.AppConfiguration.AppConfig));
            outState.PutString("ApplicationConfig", JsonConvert.SerializeObject(Initialization.AppConfiguration.ApplicationConfig));
            outState.PutSerializable("FileInDirectory", PhotoList.FileInDirectory);
            base.OnSaveInstanceState(outState);
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
        }

        void LstView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var imagename = ListFile[e.Position].Name;
            // Looks up the record whose file name matches; the extra falls back to the file name
            // only when this gives no value.
            int? imagenameid =  lstEntityPhotos?.Where(x => x.ImageFileName == imagename).Select(x => x.PhotoID).FirstOrDefault();

            var intent = new Intent(this, typeof(PhotoViewActivity));
            intent.PutExtra("Id", ListFile[e.Position].AbsolutePath);
            intent.PutExtra("entityid", entityId);
            intent.PutExtra("imagenameID", imagenameid.HasValue ? imagenameid.ToString() : imagename);
            intent.PutExtra("heading", heading);
            intent.PutExtra("subheading", address);
            intent.PutExtra("deletebuttonvisibility", deleteButtonVisibility);
            intent.PutExtra("menuvisibility", menuVisibility);

            // The result code sends control to Refresh when PhotoViewActivity closes.
            StartActivityForResult(intent, Constants.ACT_PHOTOVIEWACTIVITY);
        }

        /// <summary>
        /// The floating button takes the same route as the automatic start in OnCreate: camera
        /// check, location check, then capture.
        /// </summary>
        void OpenCam(object s, EventArgs e)
        {
            if (IsThereAnAppToTakePictures() == true)
            {
                if (FirstPhotoGpsLocationCheck() == true) return;
                CameraActivity();
            }
            else
            {
                Util.MessageBox(this, Constants.MSG_CAMERANOTAVAILABLE, ToastLength.Long);
            }
        }


        /// <summary>
        /// Records are added to the current list and never replace it; the list is reset only when
        /// both queries return nothing.
        /// </summary>
        void Refresh()
        {
            var storedPhotos = PhotoData.GetAllPhotosByEntityId(entityId);
            storedPhotos.AddRange(PhotoData.GetPhotosByEntityId(entityId));
            if (storedPhotos.Any())
            {
                lstEntityPhotos.AddRange(storedPhotos);
            }
            else
            {
                lstEntityPhotos = new List<EntityPhoto>();
            }
            // Controls are looked up again and handlers rebound; removing before adding keeps one
            // subscription per handler across refreshes.
            CreateObjectForControls();

            GetFromSDCard();
            // A new adapter is built from the newly filtered ListFile on each refresh.
            lstImage.Adapter = new GalleryAdapter(this, this.ListFile);

            ErrorMsgVisibilityCheck(lstImage.Count);
        }

        void ErrorMsgVisibilityCheck(int count)
        {
            // A count of zero shows the no-image label and removes the grid from layout; any other
            // count does the opposite.
            if (count == 0)
            {
                lblFooter.Visibility = ViewStates.Visible;
                lstImage.Visibility = ViewStates.Gone;
            }
            else
            {
                lblFooter.Visibility = ViewStates.Gone;
                lstImage.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Lists only files in the pictures folder whose names match a stored photo, newest name
        /// first; with no entity id there are no stored photos, so ListFile is empty.
        /// </summary>
        void GetFromSDCard()
        {
            Java.IO.File defaultLocation;

            // The folder is created first so the listing has a directory; PhotoList.Dir set here
            // is also where CameraActivity puts new files.
            FileService.CreateDirectory(AppSettings.PicturesPath);
            PhotoList.Dir = new Java.IO.File(AppSettings.PicturesPath);


            defaultLocation = PhotoList.Dir;
            if (!defaultLocation.IsDirectory) return;

            var storageFile = defaultLocation.ListFiles();

            // A file is kept only if its exact name equals some record's ImageFileName.
            ListFile = storageFile?.Where(item => lstEntityPhotos.Select(x => x.ImageFileName).Contains(item.Name))?.OrderByDescending(x => x.Name).ToArray();
        }

        bool IsThereAnAppToTakePictures()
        {
            // MatchDefaultOnly limits the query to activities that accept implicit intents, which
            // is how the capture intent is sent.
            Intent intent = new Intent(MediaStore.ActionImageCapture);
            IList<Android.Content.PM.ResolveInfo> availableActivities =
                this.PackageManager.QueryIntentActivities(intent, Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);
            return availableActivities != null && availableActivities.Count > 0;
        }

        void CameraActivity()
        {
            try
            {
                int count = PhotoData.PhotoCount(entityId);
                // Blocks a capture that would exceed the limit: with a limit of 5, a count of 5
                // gives 5 < 6 and is refused, while a count of 4 gives 5 < 5 and is allowed.
                if (maxPhotoCount != -1 && maxPhotoCount < count + 1)
                {
                    Util.MessageBox(this, maxCountErrorMsg, ToastLength.Long);
                    return;
                }

                // The name joins a timestamp and the user's PersonID; OnActivityResult stores this
                // same name as ImageFileName.
                var filename = string.Format("{0}_{1}.jpg", DateTime.Now.ToDateTimeString(Constants.FORMAT_DATETIMEDEFAULT), AppSettings.LocalUser.PersonID);

                Intent intent = new Intent(MediaStore.ActionImageCapture);
                // Kept in PhotoList rather than in a field so it can be saved in
                // OnSaveInstanceState and read by OnActivityResult.
                PhotoList.FileInDirectory = new File(PhotoList.Dir, filename);
                // The camera receives a FileProvider content URI under the
                // Initialization.FileProvider authority and writes the full image there.
                intent.PutExtra(MediaStore.ExtraOutput, Android.Support.V4.Content.FileProvider.GetUriForFile(this, Initialization.FileProvider, PhotoList.FileInDirectory));
                intent.PutExtra("return-data", true);
                StartActivityForResult(intent, Constants.SYS_ACTIONIMAGECAPTURE);
            }
            catch (Exception ex)
            {

            }
        }

        void CreateObjectForControls()
        {
            lstImage = FindViewById<GridView>(Resource.Id.galleryList);
            lblFooter = FindViewById<TextView>(Resource.Id.NoImage);

            lstImage.FastScrollEnabled = true;

            var fab = (FloatingActionButton)this.FindViewById(Resource.Id.fab);
            // The button is attached to the grid only once.
            if (!fab.IsAttachedToWindow) { fab.AttachToListView(lstImage); }
            fab.Visibility = addButtonVisibility ? ViewStates.Visible : ViewStates.Invisible;
            fab.Click -= OpenCam;
            fab.Click += OpenCam;

            lstImage.ItemClick -= LstView_ItemClick;
            lstImage.ItemClick += LstView_ItemClick;
        }

        bool FirstPhotoGpsLocationCheck()
        {
            // Location matters only when the data layer reports that the building still needs a
            // position.
            if (entityId != string.Empty && PhotoData.CheckLatLangForBuilding(entityId.ToInt32()))
            {
                if (string.IsNullOrWhiteSpace(Settings.Secure.GetString(ContentResolver, Settings.Secure.LocationProvidersAllowed)))
                {
                    Util.MessageBox(this, Constants.MSG_ENABLEGPS, ToastLength.Short);
                    var intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                    ErrorMsgVisibilityCheck(lstImage.Count);
                    // Started for a result, so returning from settings reaches the SYS_GPSSETTINGS
                    // branch of OnActivityResult.
                    StartActivityForResult(intent, Constants.SYS_GPSSETTINGS);
                    return true;
                }
                else
                {
                    //Initialize gps to get location is they have it turned on already
                    StartGps();
                }
            }
            return false;
        }

        /// <summary>
        /// Exceptions from the plugin, such as GeolocationException, pass to the caller in
        /// OnActivityResult.
        /// </summary>
        public async Task GetCurrenLocationAsync()
        {
            // Get current position
            _position = await CrossGeolocator.Current.GetPositionAsync();
        }

        public void UpdateLocation()
        {
            try
            {
                if (this.isGPSEnabled)
                {
                    if (this.location == null)
                    {
                        // Requests updates with a one-millisecond minimum time, using this
                        // activity as the listener, then reads the last known fix at once instead
                        // of waiting for a callback.
                        locationManager.RequestLocationUpdates(this.locationProvider ?? LocationManager.GpsProvider, 1, MIN_DISTANCE_CHANGE_FOR_UPDATES, this);
                        if (locationManager != null)
                        {
                            location = locationManager.GetLastKnownLocation(this.locationProvider ?? LocationManager.GpsProvider);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(nameof(PhotoListActivity), "UpdateLocation", string.Empty, ex, ex.StackTrace);
            }
        }

        void StartGps()
        {
            this.locationManager = (LocationManager)this.GetSystemService(Context.LocationService);
            Criteria locationCriteria = new Criteria();
            locationCriteria.Accuracy = Accuracy.Fine;
            //set that best available providor will be auto selected.

            string bestProvider = this.locationManager.GetBestProvider(locationCriteria, true);
            if (bestProvider != null)
            {
                // The best enabled provider for fine accuracy reports every change, with no time
                // or distance threshold.
                locationManager.RequestLocationUpdates(bestProvider, 0, 0, this);
            }
            else
            {
                // With no best provider, the first enabled one is taken and only its last known
                // fix is read; no updates are requested on this path.
                var availableProviders = this.locationManager.GetProviders(locationCriteria, true);
                if (availableProviders.Any())
                {
                    this.locationProvider = availableProviders.First();
                    OnLocationChanged(locationManager.GetLastKnownLocation(this.locationProvider));
                }
            }
            // getting GPS status
            this.isGPSEnabled = this.locationManager.IsProviderEnabled(LocationManager.GpsProvider);
        }

        public void StopUsingGPS()
        {
            // Does nothing when StartGps never ran, since locationManager is then null.
            if (locationManager != null)
            {
                locationManager.RemoveUpdates(this);
            }
        }

        public void OnLocationChanged(Location location)
        {
            // A null fix, for example a missing last-known location passed from StartGps, leaves
            // an earlier fix in place.
            if (location != null)
            {
                this.location = location;
            }
        }

        /// <summary>
        /// Provider and status callbacks are ignored; only OnLocationChanged feeds the location.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {

        }

        public void OnProviderEnabled(string provider)
        {

        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {

        }

        /// <summary>
        /// These lifecycle overrides only forward to the base class.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            // Location updates started for a capture end with the screen, however it closes.
            StopUsingGPS();
            base.OnDestroy();
        }
    }
}
