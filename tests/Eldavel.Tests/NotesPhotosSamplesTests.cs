/*
 * Drives the app through a Phone, command by command, and checks two things: the screen dumps it
 * returns, and what ends up in the device database, the Notes folder, the pictures folder or the
 * server store. Each test builds its own Phone, so each starts from a fresh device folder and
 * server store. Most tests then open an asset and a task by their list positions. Rows opens a
 * short-lived SQLite connection for each query, and Line picks one view's line out of a screen
 * dump so that colour checks only look at that view. The sync test ends by decoding the uploaded
 * thumbnail with SkiaSharp.
 */
using System;
using System.IO;
using System.Linq;
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Models;
using Eldavel.Mobile.Shared;
using Eldavel.Mobile.Shared.Domain;
using Eldavel.Mobile.Shared.Droid;
using Eldavel.Mobile.Shared.Sync;
using SkiaSharp;
using SQLite;
using StandIn;

namespace Eldavel.Tests
{
    /// <summary>
    /// Notes, photos and samples as a user reaches them: from the completion form, the no-access screen and asset details.
    /// </summary>
    public class NotesPhotosSamplesTests
    {
        /// <summary>
        /// Substring that a screen dump carries for a highlighted background. Checking for it on
        /// one view's line tells which error line is flagged.
        /// </summary>
        const string Red = "bg=#D32F2F";

        /// <summary>
        /// The id is padded with spaces so that it matches only the whole view id on a dump line.
        /// First throws if no line matches, so a missing view fails the test there.
        /// </summary>
        static string Line(string screen, string id) => screen.Split('\n').First(l => l.Contains(" " + id + " "));

        static T[] Rows<T>(string sql, params object[] args) where T : new()
        {
            // A new connection on each call reads whatever the app has written so far. The using
            // disposes it before the next command runs.
            using var db = new SQLiteConnection(AppSettings.DbPath);
            return db.Query<T>(sql, args).ToArray();
        }

        /// <summary>Kitchen Sink Tap (asset 70, entity 1070), task 101: its completion form.</summary>
        static void OpenKitchenTapForm(Phone phone)
        {
            // List positions: asset row 1 is the kitchen tap and task row 1 is task 101. Wait
            // blocks until the form has finished loading.
            phone.Do("item lvAssetList 1");
            phone.Do("item tasksListview 1");
            phone.Wait();
        }

        [Fact]
        public void NotesOfAnEntityAreAddedEditedAndDeletedFromTheCompletionForm()
        {
            using var phone = new Phone();
            OpenKitchenTapForm(phone);
            // No notes yet: the editor opens at once; an empty note is refused.
            Assert.Contains("== NoteActivity", phone.Do("tap txtNoteCount"));
            // Saving with the editor still empty stays on the editor and only shows the toast.
            Assert.Contains("toast: The note is empty", phone.Do("tap imageBtnNoteSave"));
            phone.Do("type editTextNotesContent First note");
            Assert.Contains("\"First note\"", phone.Do("tap imageBtnNoteSave"));
            // The list is showing now, so the fab opens a fresh editor for a second note.
            phone.Do("tap fab");
            phone.Do("type editTextNotesContent Second note, longer than a row shows");
            string list = phone.Do("tap imageBtnNoteSave");
            Assert.Contains("(2 rows)", list);
            // A list row shows the first 20 characters of a note: "Second note, longer " ends at
            // the space after "longer".
            Assert.Contains("\"Second note, longer \"", list);
            var notes = Rows<Notes>("SELECT * FROM Entity_Note WHERE EntityID = '1070' ORDER BY NoteID");
            Assert.Equal(new[] { "First note", "Second note, longer than a row shows" }, notes.Select(n => n.Note));
            // Each note saved from the form carries the form's task id, 101, as well as the entity
            // id.
            Assert.All(notes, n => Assert.Equal(101, n.TaskID));

            // Back with unsaved changes asks; NO stays, YES leaves without saving.
            phone.Do("item listViewNotes 0");
            phone.Do("type editTextNotesContent Changed");
            Assert.Contains("You have unsaved changes", phone.Do("back"));
            Assert.Contains("== NoteActivity", phone.Do("dialog negative"));
            phone.Do("back");
            Assert.Contains("== NotesListActivity", phone.Do("dialog positive"));
            // Leaving with YES keeps the stored text: the typed "Changed" never reaches the
            // database.
            Assert.Equal("First note", Rows<Notes>("SELECT * FROM Entity_Note WHERE NoteID = ?", notes[0].NoteID)[0].Note);

            phone.Do("item listViewNotes 0");
            phone.Do("type editTextNotesContent First note edited");
            Assert.Contains("\"First note edited\"", phone.Do("tap imageBtnNoteSave"));
            Assert.Equal("First note edited", Rows<Notes>("SELECT * FROM Entity_Note WHERE NoteID = ?", notes[0].NoteID)[0].Note);

            // Delete asks first; CANCEL keeps the note, DELETE removes it.
            phone.Do("item listViewNotes 1");
            Assert.Contains("Delete this Note?", phone.Do("tap btnNoteImgDelete"));
            phone.Do("dialog negative");
            phone.Do("tap btnNoteImgDelete");
            // The DELETE button returns to the list, which is down to one row.
            Assert.Contains("(1 rows)", phone.Do("dialog positive"));
            Assert.Single(Rows<Notes>("SELECT * FROM Entity_Note WHERE EntityID = '1070'"));
            // On returning to the form, the count label uses the singular for one note.
            Assert.Contains("txtNoteCount TextView \"1 Note\"", phone.Do("back"));
        }

        [Fact]
        public void NotesWithoutAnEntityAreTextFilesInTheNotesFolder()
        {
            using var phone = new Phone();
            // Notes with no entity are plain .txt files under the personal folder's Notes
            // directory, not Entity_Note rows.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Notes");
            // Started with no entity and no files, the list is empty, so it goes straight to the
            // editor.
            Host.Start(typeof(NotesListActivity));
            Assert.Contains("== NoteActivity", phone.Do("screen"));
            phone.Do("type editTextNotesContent Kept on file");
            Assert.Contains("\"Kept on file\"", phone.Do("tap imageBtnNoteSave"));
            string file = Assert.Single(Directory.GetFiles(folder, "*.txt"));
            Assert.Equal("Kept on file", File.ReadAllText(file));
            // The first file's name ends in _1.txt. Editing later rewrites that same file rather
            // than adding one.
            Assert.EndsWith("_1.txt", file);

            Assert.Contains("editTextNotesContent EditText \"Kept on file\"", phone.Do("item listViewNotes 0"));
            phone.Do("type editTextNotesContent Kept on file, edited");
            phone.Do("tap imageBtnNoteSave");
            Assert.Equal("Kept on file, edited", File.ReadAllText(file));
            // Reopened, the list reads the folder again.
            phone.Do("back");
            // A fresh start of the list proves the text comes back from disk rather than from
            // memory.
            Host.Start(typeof(NotesListActivity));
            Assert.Contains("\"Kept on file, edited\"", phone.Do("screen"));
            Assert.Contains("btnNoteImgDelete", phone.Do("item listViewNotes 0"));
            phone.Do("tap btnNoteImgDelete");
            string screen = phone.Do("dialog positive");
            Assert.Empty(Directory.GetFiles(folder, "*.txt"));
            // Once the only file is gone, the list shows its empty-list error view.
            Assert.Contains("errorTextView", screen);
        }

        [Fact]
        public void PhotoFromTheCompletionFormIsStoredShownUprightAndDeleted()
        {
            using var phone = new Phone();
            // Calorifier 1 (entity 1072) is in building 31, which has no position yet.
            phone.Do("gps 52.5 -1.9");
            phone.Do("item lvAssetList 0");
            phone.Do("item tasksListview 1");
            phone.Wait();
            // No photos yet: the camera runs at once; its 160x120 thumbnail, EXIF orientation 6, shows upright.
            phone.Do("tap txtPhotoCount");
            string grid = phone.Wait();
            Assert.Contains("(1 rows)", grid);
            // EXIF orientation 6 turns the picture a quarter turn, so the 160x120 thumbnail is
            // shown as 120 wide and 160 high.
            Assert.Contains("imageRow ImageView image 120x160", grid);
            var photo = Assert.Single(Rows<EntityPhoto>("SELECT * FROM Entity_Photo WHERE EntityID = 1072"));
            // The photo takes the open form's task id, 103.
            Assert.Equal(103, photo.TaskID);
            string file = Path.Combine(AppSettings.PicturesPath, photo.ImageFileName);
            Assert.True(File.Exists(file));
            // The fix is stored as "latitude,longitude" in LongLat: gps 52.5 -1.9 gives
            // "52.5,-1.9".
            Assert.Equal("52.5,-1.9", Rows<Eldavel.Mobile.Models.AssetAuditor.Building>("SELECT * FROM Building WHERE BuildingID = 31")[0].LongLat);

            // The 640x480 picture is shown scaled down and turned upright.
            Assert.Contains("imgEnlarge ImageView image 240x320", phone.Do("item galleryList 0"));
            // Without its image data (only the EXIF block is left), the photo fails to load and
            // the progress dialog closes.
            byte[] jpeg = File.ReadAllBytes(file);
            phone.Do("back");
            // JPEG starts with a 2-byte start marker, then a 2-byte segment marker, then that
            // segment's big-endian length at bytes 4 and 5, which counts the length bytes
            // themselves. 4 plus that length is the end of the first segment. If bytes 4 and 5 are
            // 0x02 and 0x10, the length is 528 and bytes 0 to 531 are kept. The << operator binds
            // before |.
            File.WriteAllBytes(file, jpeg[..(4 + (jpeg[4] << 8 | jpeg[5]))]);
            string broken = phone.Do("item galleryList 0");
            Assert.Contains("toast: The photo could not be loaded", broken);
            Assert.DoesNotContain("ProgressDialog", broken);
            // Even when the photo fails to load, the delete button on the enlarged view still
            // works.
            Assert.Contains("Delete Photo", phone.Do("tap btnImgPhotoDelete"));
            phone.Do("dialog positive");
            Assert.Empty(Rows<EntityPhoto>("SELECT * FROM Entity_Photo WHERE EntityID = 1072"));
            // Deleting removes both the Entity_Photo row and the file in the pictures folder.
            Assert.False(File.Exists(file));
            Assert.Contains("txtPhotoCount TextView \"0 Photos\"", phone.Do("back"));

            // Opened without an entity, the list still starts the camera and then shows its
            // empty-list message.
            Host.Start(typeof(PhotoListActivity));
            Assert.Contains("NoImage", phone.Do("screen"));
        }

        [Fact]
        public void NoAccessPhotosShowPlaceholderAndStopAtTheMaximum()
        {
            using var phone = new Phone();
            // Nine photos of Kitchen Sink Tap; one file has no EXIF thumbnail.
            Directory.CreateDirectory(AppSettings.PicturesPath);
            using (var bitmap = new SKBitmap(40, 30))
            using (var data = bitmap.Encode(SKEncodedImageFormat.Jpeg, 80))
                File.WriteAllBytes(Path.Combine(AppSettings.PicturesPath, "plain.jpg"), data.ToArray());
            // Only i == 0 points at a real file, plain.jpg, which has no EXIF thumbnail. The other
            // eight name files that do not exist.
            for (int i = 0; i < 9; i++)
                PhotoData.InsertPhoto(new EntityPhoto { EntityID = 1070, TaskID = 101, ImageFileName = i == 0 ? "plain.jpg" : "gone" + i + ".jpg", ImageExtension = "jpg", Timestamp = DateTime.Now });

            phone.Do("item lvAssetList 1");
            phone.Do("item tasksListview 2");
            Assert.Contains("\"9 Photos\"", phone.Do("screen"));
            string grid = phone.Do("tap noaccessasset_camerasymbol");
            // Photos without a usable thumbnail are shown with a PNG placeholder rather than being
            // left out.
            Assert.Contains("imageRow ImageView image png", grid);
            // The tenth is taken; the eleventh is refused with the caller's message.
            Assert.Contains("(2 rows)", phone.Do("tap fab"));
            // Ten photos are stored for entity 1070 now, which is the limit the next tap runs
            // into.
            Assert.Equal(10, PhotoData.PhotoCount("1070"));
            Assert.Contains("toast: " + Eldavel.Mobile.Constants.ALERT_MAXIMUMASSETPHOTOSREACHED, phone.Do("tap fab"));
            // The refused attempt stores nothing, so the count stays at ten.
            Assert.Equal(10, PhotoData.PhotoCount("1070"));
            Assert.Contains("\"10 Photos\"", phone.Do("back"));
        }

        [Fact]
        public void SampleIsValidatedThenStoredOnceFromAssetDetails()
        {
            using var phone = new Phone();
            phone.Do("item lvAssetList 1");
            string screen = phone.Do("tap sampleButton");
            // The analysis spinner starts on its prompt entry. The matrix spinner starts on
            // position 2.
            Assert.Contains("analysisType Spinner selected 0 \"Select analysis type\"", screen);
            Assert.Contains("matrixType Spinner selected 2 \"Potable water\"", screen);
            Assert.DoesNotContain("textView_Error", screen);
            // Changing the matrix before any save attempt marks no error line.
            Assert.DoesNotContain(Red, phone.Do("select matrixType 1"));
            phone.Do("select matrixType 2");

            screen = phone.Do("tap imageBtn_Save");
            // Each message is followed by a newline, shown in the dump as a backslash and n. All
            // failing checks are listed at once.
            Assert.Contains("\"Please select an analysis type\\nPlease enter a temperature above zero\\n\"", screen);
            Assert.Contains(Red, Line(screen, "errorLineAnalysisType"));
            Assert.Contains(Red, Line(screen, "errorLineTemperature"));
            Assert.DoesNotContain(Red, Line(screen, "errorLineMatrixType"));
            phone.Do("select analysisType 1");
            // After the first failed save, each selection checks again at once: picking the matrix
            // prompt flags it, and the analysis line clears because an analysis is now chosen.
            screen = phone.Do("select matrixType 0");
            Assert.Contains("Please select a matrix type", screen);
            Assert.Contains(Red, Line(screen, "errorLineMatrixType"));
            Assert.DoesNotContain(Red, Line(screen, "errorLineAnalysisType"));
            phone.Do("select matrixType 2");
            // A temperature must be strictly above zero, so both 0 and -3 are refused.
            foreach (string temperature in new[] { "0", "-3" })
            {
                phone.Do("type edtTxt_Temperature " + temperature);
                Assert.Contains("\"Please enter a temperature above zero\\n\"", phone.Do("tap imageBtn_Save"));
            }
            phone.Do("type edtTxt_Temperature 21.5");
            // A date of tomorrow flags both the date line and the time line.
            screen = phone.Do("date edtTxt_SampleDate " + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"));
            Assert.Contains("\"The sample date cannot be in the future\\n\"", screen);
            Assert.Contains(Red, Line(screen, "errorLineSampleDate"));
            Assert.Contains(Red, Line(screen, "errorLineSampleTime"));
            Assert.Contains("DatePickerDialog", phone.Do("tap edtTxt_SampleDate"));
            // Both pickers are closed with their negative button, leaving the typed values as they
            // were.
            phone.Do("dialog negative");
            Assert.Contains("TimePickerDialog", phone.Do("tap edtTxt_SampleTime"));
            phone.Do("dialog negative");

            phone.Do("date edtTxt_SampleDate 2026-12-01");
            phone.Do("time edtTxt_SampleTime 10:15");
            screen = phone.Do("tap imageBtn_Save");
            Assert.Contains("== AssetDetailsActivity", screen);
            Assert.Contains("toast: Record saved", screen);
            // Spinner position 1 is stored as AnalysisTypeID 80 and matrix position 2 as
            // MatrixTypeId 1. Date and time are combined into one DateOfSample value.
            Assert.Single(Rows<Eldavel.Mobile.Shared.Models.SharedLmvTM.SamplesTaken>(
                "SELECT * FROM Asset_Sample WHERE AssetID = 70 AND AnalysisTypeID = 80 AND MatrixTypeId = 1 AND DateOfSample = '2026-12-01T10:15:00' AND Temperature = 21.5"));

            // The same sample again is refused.
            phone.Do("tap sampleButton");
            phone.Do("select analysisType 1");
            phone.Do("type edtTxt_Temperature 21.5");
            phone.Do("date edtTxt_SampleDate 2026-12-01");
            phone.Do("time edtTxt_SampleTime 10:15");
            Assert.Contains("\"This sample has already been recorded\\n\"", phone.Do("tap imageBtn_Save"));
            // The count of two is the saved sample plus one other row for asset 70, so the refused
            // save added nothing.
            Assert.Equal(2, Rows<Eldavel.Mobile.Shared.Models.SharedLmvTM.SamplesTaken>("SELECT * FROM Asset_Sample WHERE AssetID = 70").Length);
        }

        [Fact]
        public void SyncAfterACompletedTaskUploadsItsNotesAndPhotoThumbnails()
        {
            using var phone = new Phone();
            phone.Do("gps 52.5 -1.9");
            phone.Do("item lvAssetList 0");
            phone.Do("item tasksListview 1");
            phone.Wait();
            phone.Do("tap txtNoteCount");
            phone.Do("type editTextNotesContent Calorifier lagging torn");
            phone.Do("tap imageBtnNoteSave");
            phone.Do("back");
            phone.Do("tap txtPhotoCount");
            phone.Wait();
            phone.Do("back");
            phone.Do("type txtAnswer 60");
            phone.Do("select spinner 1");
            phone.Do("tap buttonSign");
            phone.Do("draw 10,10 50,50 90,20");
            phone.Do("tap Btn_Save");
            phone.Wait();
            // The sync runs as a task. Each Wait lets the device go idle and run whatever the sync
            // queued, until the task completes.
            var sync = SyncService.Instance.RunSynchronizeAsync();
            while (!sync.IsCompleted)
            {
                phone.Wait();
            }

            var store = Newtonsoft.Json.Linq.JObject.Parse(phone.Store);
            // An Upload value may be a single object or an array, so both are flattened before
            // picking the single item whose task carries a non-null Asset.
            var asset = store["Uploads"].Select(u => u["Upload"]).SelectMany(u => u is Newtonsoft.Json.Linq.JArray a ? a.ToArray() : new[] { u })
                .Select(i => i["Task"]["Asset"]).Single(a => a != null && a.Type != Newtonsoft.Json.Linq.JTokenType.Null);
            Assert.Equal("Calorifier lagging torn", (string)asset["Notes"].Single()["Note"]);
            byte[] jpeg = Convert.FromBase64String((string)asset["Photos"].Single()["ImageContent"]);
            using var thumbnail = SKBitmap.Decode(jpeg);
            // The uploaded thumbnail is 120 wide and 160 high, the upright shape rather than the
            // stored 160x120.
            Assert.Equal((120, 160), (thumbnail.Width, thumbnail.Height));
        }
    }
}
