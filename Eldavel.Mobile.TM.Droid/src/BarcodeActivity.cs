using Android.App;
using Android.Content;
using Android.OS;

namespace Eldavel.Mobile.Shared.Android
{
    /// <summary>
    /// Asks the device's barcode scanner for one code and returns it as the "code" extra with
    /// Result.Ok, or Result.Canceled when no code was read.
    /// </summary>
    [Activity(Label = "Scan barcode")]
    public class BarcodeActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            StandIn.BarcodeScanner.Request(OnScanned);
        }

        public override void OnBackPressed()
        {
            StandIn.BarcodeScanner.Cancel();
        }

        private void OnScanned(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                SetResult(Result.Canceled);
            }
            else
            {
                Intent data = new Intent();
                data.PutExtra("code", code);
                SetResult(Result.Ok, data);
            }
            Finish();
        }
    }
}
