/*
 * Drives the asset list, the asset details and the no-access screens through a scripted Phone,
 * then checks both the screen text it returns and the SQLite database at AppSettings.DbPath. The
 * Phone takes text commands such as type, tap, item, scan, menu and dialog. Each test owns one
 * Phone in a using block. The raw SQL helpers open a fresh connection per call, so a row changed
 * between UI steps is committed before the next step runs. Open and Scan chain the common steps:
 * filtering to one asset, and passing a code through the barcode screen, which leaves a dialog or
 * the resulting screen for the caller.
 */
using System.Linq;
using Android.Widget;
using Eldavel.Mobile.Shared;
using Eldavel.Mobile.TM.Droid;
using StandIn;

namespace Eldavel.Tests
{
    /// <summary>
    /// The asset list, the asset details with their barcode actions, and the no-access screen, run as a user would.
    /// Sample assets: 70 Kitchen Sink Tap (EV000070, building 30), 71 Staff Shower (EV000071, building 30),
    /// 72 Calorifier 1 (no barcode, building 31).
    /// </summary>
    public class AssetTests
    {
        /// <summary>
        /// Runs one scalar query on a short-lived connection; args bind to ? placeholders. T must
        /// suit the column, for example int for Flag or COUNT(*) and string for Barcode.
        /// </summary>
        static T Q<T>(string sql, params object[] args)
        {
            using var db = new SQLiteConnection(AppSettings.DbPath);
            return db.ExecuteScalar<T>(sql, args);
        }

        /// <summary>
        /// Like Q but for statements with no result; the tests use it to give the data a state the
        /// sample assets lack, such as a shared barcode or a cleared flag.
        /// </summary>
        static void X(string sql, params object[] args)
        {
            using var db = new SQLiteConnection(AppSettings.DbPath);
            db.Execute(sql, args);
        }

        /// <summary>
        /// Passes only when first occurs in screen and its first occurrence comes before the first
        /// occurrence of second. If second is missing, IndexOf gives -1 and the check fails too.
        /// The whole screen is the failure message, so a wrong order shows what was drawn.
        /// </summary>
        static void Before(string screen, string first, string second)
        {
            Assert.True(screen.IndexOf(first) >= 0 && screen.IndexOf(first) < screen.IndexOf(second), screen);
        }

        /// <summary>
        /// Filters the list by the name and opens row 0, asserting that the details screen came up.
        /// If the filter leaves several rows, the first in the current sort order is the one
        /// opened.
        /// </summary>
        static string Open(Phone phone, string assetName)
        {
            phone.Do("type editTextInput " + assetName);
            string screen = phone.Do("item lvAssetList 0");
            Assert.Contains("AssetDetailsActivity", screen);
            return screen;
        }

        /// <summary>
        /// Requires that the button opened the barcode screen, then feeds the code as the scan
        /// result. The returned screen may be a dialog that the caller must answer.
        /// </summary>
        static string Scan(Phone phone, string button, string code)
        {
            Assert.Contains("BarcodeActivity", phone.Do("tap " + button));
            return phone.Do("scan " + code);
        }

        [Fact]
        public void AssetListFiltersSortsAndScans()
        {
            using var phone = new Phone();
            // Matching ignores case here: lowercase "shower" finds "Staff Shower" and drops the
            // other names.
            string screen = phone.Do("type editTextInput shower");
            Assert.Contains("Staff Shower", screen);
            Assert.DoesNotContain("Kitchen Sink Tap", screen);
            screen = phone.Do("type editTextInput zzz");
            Assert.Contains("rowNoResult", screen);
            Assert.Contains("No result found", screen);
            // Clearing the search brings back the full list in the default name order: Calorifier
            // 1, Kitchen Sink Tap, Staff Shower.
            screen = phone.Do("tap imgClearBarcodeSearch");
            Assert.DoesNotContain("rowNoResult", screen);
            Before(screen, "Calorifier 1", "Kitchen Sink Tap");
            Before(screen, "Kitchen Sink Tap", "Staff Shower");

            // The menu marks the active sort with [x]. Choosing entry one orders the rows by
            // location code, which shows here as Boiler Room, Changing Room, Kitchen.
            Assert.Contains("two \"Sort by name\" [x]", phone.Do("tap btnMenu"));
            screen = phone.Do("menu one");
            Before(screen, "Boiler Room", "Changing Room");
            Before(screen, "Changing Room", "Kitchen");
            Assert.Contains("one \"Sort by location code\" [x]", phone.Do("tap btnMenu"));

            // An unknown code only raises a message dialog, which must be dismissed before the
            // next scan.
            screen = Scan(phone, "ScanBarcodeSearch", "NOPE");
            Assert.Contains("No asset matches this barcode", screen);
            phone.Do("dialog positive");
            // A matching scan opens that asset and confirms it: Confirm turns into a disabled
            // Confirmed button. Only asset 71's Flag becomes 1, while asset 70 stays at 0.
            screen = Scan(phone, "ScanBarcodeSearch", "EV000071");
            Assert.Contains("AssetDetailsActivity", screen);
            Assert.Contains("\"Staff Shower (", screen);
            Assert.Contains("confirmButton Button \"Confirmed\" disabled", screen);
            Assert.Equal(1, Q<int>("SELECT Flag FROM Asset WHERE AssetID = 71"));
            Assert.Equal(0, Q<int>("SELECT Flag FROM Asset WHERE AssetID = 70"));
        }

        [Fact]
        public void AssetListKeepsSortAndConfirmsEveryMatch()
        {
            using var phone = new Phone();
            phone.Do("menu one");
            // the next start of the list uses the saved choice
            Host.Start(typeof(AssetListActivity));
            // RunUntilIdle lets the freshly started list finish drawing before its screen is read.
            Host.RunUntilIdle();
            string screen = phone.Do("screen");
            Before(screen, "Staff Shower", "Kitchen Sink Tap");
            Assert.Contains("one \"Sort by location code\" [x]", phone.Do("tap btnMenu"));
            // Back to the name sort, which the first test showed ticked by default.
            phone.Do("menu two");

            // a barcode shared by two assets (other buildings) confirms both and narrows the list to them
            X("UPDATE Asset SET Barcode = 'EV000070' WHERE AssetID = 72");
            // Tasks 101 and 103 leave status 0 while task 102 keeps it, and both assets sharing
            // the code get Flag 1.
            screen = Scan(phone, "ScanBarcodeSearch", "EV000070");
            Assert.Contains("AssetDetailsActivity", screen);
            Assert.Equal(2, Q<int>("SELECT COUNT(*) FROM Asset WHERE Flag = 1 AND AssetID IN (70, 72)"));
            Assert.Equal(0, Q<int>("SELECT COUNT(*) FROM Task WHERE TaskID IN (101, 103) AND TaskStatusID = 0"));
            Assert.Equal(0, Q<int>("SELECT TaskStatusID FROM Task WHERE TaskID = 102"));
            // The list sits under the details screen in Host.Stack; Last picks the most recently
            // started list. Its adapter holding 2 rows is the narrowed result.
            var list = (AssetListActivity)Host.Stack.Last(a => a is AssetListActivity);
            Assert.Equal(2, list.FindViewById<ListView>(Resource.Id.lvAssetList).Adapter.Count);
        }

        [Fact]
        public void AssetDetailsShowAndConfirm()
        {
            using var phone = new Phone();
            // Each stored field is echoed in its own view. The due date is shown unformatted as a
            // timestamp.
            string screen = Open(phone, "kitchen");
            Assert.Contains("idText TextView \"70\"", screen);
            Assert.Contains("textViewType TextView \"Water Outlet\"", screen);
            Assert.Contains("textViewLocation TextView \"Kitchen\"", screen);
            Assert.Contains("areaTextView EditText \"Ground Floor\"", screen);
            Assert.Contains("editBarcode EditText \"EV000070\"", screen);
            Assert.Contains("lblTaskPlanTitle TextView \"Monthly outlet check\"", screen);
            Assert.Contains("lblDueDate TextView \"2026-12-18T00:00:00\"", screen);
            Assert.Contains("lblPriority TextView \"High Priority\"", screen);
            // The description icon opens a dialog with the task plan text, which its positive
            // button dismisses.
            Assert.Contains("Check the outlet condition", phone.Do("tap imgBtnDescription"));
            phone.Do("dialog positive");

            // Scanning the asset's own barcode from Confirm sets its Flag to 1 and disables the
            // button.
            screen = Scan(phone, "confirmButton", "EV000070");
            Assert.Contains("confirmButton Button \"Confirmed\" disabled", screen);
            Assert.Equal(1, Q<int>("SELECT Flag FROM Asset WHERE AssetID = 70"));

            // Samples, the task plan title and task row 2 each open their own screen. The
            // completion screen is waited on and then finished through Host, so the details screen
            // is on top again before row 2 is tapped.
            Assert.Contains("SamplesTakenActivity", phone.Do("tap sampleButton"));
            phone.Do("back");
            Assert.Contains("AssetCompletion", phone.Do("tap lblTaskPlanTitle"));
            phone.Wait();
            Host.Top.Finish();
            Host.RunUntilIdle();
            Assert.Contains("NoAccessAssetActivity", phone.Do("item tasksListview 2"));
        }

        [Fact]
        public void BarcodeChangeIsRefusedForTheBuildingOrQueuedOnce()
        {
            using var phone = new Phone();
            // An asset without a barcode, here Calorifier 1, offers New Barcode and no Confirm
            // button.
            string screen = Open(phone, "calorifier");
            Assert.Contains("btnNewBarcode", screen);
            Assert.DoesNotContain("confirmButton", screen);
            phone.Do("back");

            Open(phone, "kitchen");
            // used by another asset of the building
            Assert.Contains("Change the asset's barcode : \"EV000071\"?", Scan(phone, "confirmButton", "EV000071"));
            // A yes is refused because EV000071 already belongs to asset 71, which is also in
            // building 30; the error dialog is then dismissed.
            Assert.Contains("already used by another asset", phone.Do("dialog positive"));
            phone.Do("dialog positive");
            // a "no" changes nothing
            Scan(phone, "confirmButton", "NEW1");
            phone.Do("dialog negative");
            // Answering no leaves Asset_Request without rows.
            Assert.Equal(0, Q<int>("SELECT COUNT(*) FROM Asset_Request"));

            // A yes queues the change. The details show the new code, the asset keeps its previous
            // code in OldBarcode, and Asset_Request gets exactly one row holding NEW1.
            Scan(phone, "confirmButton", "NEW1");
            screen = phone.Do("dialog positive");
            Assert.Contains("editBarcode EditText \"NEW1\"", screen);
            Assert.Equal("EV000070", Q<string>("SELECT OldBarcode FROM Asset WHERE AssetID = 70"));
            Assert.Equal("NEW1", Q<string>("SELECT Barcode FROM Asset_Request WHERE AssetID = 70"));
            Assert.Equal(1, Q<int>("SELECT COUNT(*) FROM Asset_Request"));

            // the change confirms the asset, so Confirm stays off until the flag is cleared
            X("UPDATE Asset SET Flag = 0 WHERE AssetID = 70");
            phone.Do("back");
            // The filter still finds asset 70 by "sink", because only its barcode changed.
            Open(phone, "sink");
            Scan(phone, "confirmButton", "NEW2");
            // A second change for the same asset warns that a request exists. Accepting overwrites
            // the queued row instead of adding one, and OldBarcode stays EV000070 rather than
            // becoming NEW1.
            Assert.Contains("request already exists for this asset", phone.Do("dialog positive"));
            screen = phone.Do("dialog positive");
            Assert.Contains("editBarcode EditText \"NEW2\"", screen);
            Assert.Equal("EV000070", Q<string>("SELECT OldBarcode FROM Asset WHERE AssetID = 70"));
            Assert.Equal("NEW2", Q<string>("SELECT Barcode FROM Asset_Request WHERE AssetID = 70"));
            Assert.Equal(1, Q<int>("SELECT COUNT(*) FROM Asset_Request"));
        }

        [Fact]
        public void NoAccessValidatesAndSavesByTheAnswer()
        {
            using var phone = new Phone();
            Open(phone, "kitchen");
            // Row 2 opens the no-access form with the placeholder reason at index 0. Save checks
            // the reason first, then the comment, and only a complete form asks whether to close
            // the task.
            string screen = phone.Do("item tasksListview 2");
            Assert.Contains("spnrnoaccessasset_reason Spinner selected 0 \"Select a reason\"", screen);
            screen = phone.Do("tap btnnoaccessasset_savebutton");
            Assert.Contains("validation_reason TextView \"Please select a reason\"", screen);
            phone.Do("select spnrnoaccessasset_reason 2");
            Assert.Contains("\"Please enter a comment\"", phone.Do("tap btnnoaccessasset_savebutton"));
            phone.Do("type txtnoaccessasset_comment Locked by tenant");
            Assert.Contains("Close the task as no access?", phone.Do("tap btnnoaccessasset_savebutton"));

            // no: the reason and comment only
            Assert.Contains("AssetDetailsActivity", phone.Do("dialog negative"));
            // The answer no stores only the Entity_NoAccess row with EntityID 1070. IFNULL lets an
            // unset asset status compare as 0, and task 101 keeps no Completed time.
            Assert.Equal("Locked by tenant", Q<string>("SELECT Comment FROM Entity_NoAccess WHERE EntityID = 1070"));
            Assert.Equal(0, Q<int>("SELECT IFNULL(AssetStatusID, 0) FROM Asset WHERE AssetID = 70"));
            Assert.Equal(0, Q<int>("SELECT COUNT(*) FROM Task WHERE TaskID = 101 AND Completed IS NOT NULL"));

            // reopened: the saved reason and comment, and one placeholder
            screen = phone.Do("item tasksListview 2");
            Assert.Contains("selected 2 \"No key available\"", screen);
            Assert.Contains("txtnoaccessasset_comment EditText \"Locked by tenant\"", screen);
            // Of the pieces following each "Select a reason", exactly one begins with a closing
            // quote and " |". This requires the placeholder to be listed once, even after the form
            // is reopened with a saved reason.
            Assert.Single(screen.Split("Select a reason").Skip(1), s => s.StartsWith("\" |"));

            // The camera icon opens the photo list, which adds a photo; going back shows the count
            // as 1 Photo.
            Assert.Contains("PhotoListActivity", phone.Do("tap noaccessasset_imageCamera"));
            Assert.Contains("\"1 Photo\"", phone.Do("back"));

            // yes: the tasks and the asset are no access, and the footer says so
            phone.Do("tap btnnoaccessasset_savebutton");
            // Yes sets AssetStatusID 3 on asset 70 and closes task 101 with status 3, using the
            // comment as its completion comment. Entity_NoAccess still holds one row. From then
            // on, both the task row and the title answer with a toast instead of opening a screen.
            Assert.Contains("AssetDetailsActivity", phone.Do("dialog positive"));
            Assert.Equal(3, Q<int>("SELECT AssetStatusID FROM Asset WHERE AssetID = 70"));
            Assert.Equal("Locked by tenant", Q<string>("SELECT CompletionComment FROM Task WHERE TaskID = 101 AND TaskStatusID = 3"));
            Assert.Equal(1, Q<int>("SELECT COUNT(*) FROM Entity_NoAccess"));
            Assert.Contains("toast: Asset marked as NoAccess", phone.Do("item tasksListview 2"));
            Assert.Contains("toast: Asset marked as NoAccess", phone.Do("tap lblTaskPlanTitle"));
        }

        [Fact]
        public void CompletedAssetAndSyncedTaskAreRefused()
        {
            using var phone = new Phone();
            // With asset 71 at status 2, its task row shows the all-completed toast instead of
            // opening a screen.
            X("UPDATE Asset SET AssetStatusID = 2 WHERE AssetID = 71");
            Open(phone, "shower");
            Assert.Contains("toast: All tasks are completed for this asset", phone.Do("item tasksListview 2"));
            // a task a sync has removed since the list was drawn
            X("DELETE FROM Task WHERE TaskID = 102");
            // Task 102 was deleted after the details were drawn, so tapping the title shows the
            // synchronisation toast.
            Assert.Contains("toast: Synchronisation already completed for this task", phone.Do("tap lblTaskPlanTitle"));
        }
    }
}
