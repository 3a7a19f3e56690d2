/*
 * Fills in the asset completion form through the scripted Phone and checks what the save writes to
 * the app's SQLite database: Asset_Response ratings, task and asset status, Entity_NoAccess rows
 * and the signature. Controls are reached by the text on their screen line, since their #N view
 * numbers depend on the layout. On looks that number up and can step to a neighbouring view, such
 * as the text box after a question. Responses flattens asset 70's saved ratings into one string
 * ordered by TaskObsID. Tests that save a second time first put task 101 back to status 0 with
 * SQL.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Eldavel.Mobile;
using Eldavel.Mobile.Shared;
using SQLite;

namespace Eldavel.Tests
{
    public class CompletionTests
    {
        /// <summary>
        /// The divider colour of a control that failed validation, matched as plain text within a
        /// screen line.
        /// </summary>
        const string Red = "bg=#D32F2F";

        /// <summary>
        /// Runs "verb #N rest" on the view whose screen line holds the text (offset: that many views further on).
        /// </summary>
        static string On(Phone phone, string verb, string text, string rest = "", int offset = 0)
        {
            // The regex takes the first line holding text after a #N marker, so text must pick out
            // the intended control. For example, if "Hot water" is on #40, offset 1 acts on #41.
            var match = Regex.Match(phone.Do("screen"), @"#(\d+) [^\n]*" + Regex.Escape(text));
            Assert.True(match.Success, text);
            return phone.Do(verb + " #" + (int.Parse(match.Groups[1].Value) + offset) + " " + rest);
        }

        /// <summary>
        /// Returns the first screen line holding text; First throws when none does, which fails the
        /// test.
        /// </summary>
        static string Line(string screen, string text) => screen.Split('\n').First(l => l.Contains(text));

        /// <summary>
        /// From the list it opens row 1, which in the default name order is Kitchen Sink Tap, asset
        /// 70, the asset Responses reads. From the details screen, as after a save, it only taps
        /// task row 1. Either way it waits for the form and returns its screen.
        /// </summary>
        static string Open(Phone phone)
        {
            if (phone.Do("screen").Contains("== AssetListActivity"))
            {
                phone.Do("item lvAssetList 1");
                phone.Wait();
            }
            phone.Do("item tasksListview 1");
            return phone.Wait();
        }

        static T Scalar<T>(string sql)
        {
            // Scalar and Exec each use a fresh connection, so a change is committed before the
            // next UI step.
            using var db = new SQLiteConnection(AppSettings.DbPath);
            return db.ExecuteScalar<T>(sql);
        }

        static void Exec(string sql)
        {
            using var db = new SQLiteConnection(AppSettings.DbPath);
            db.Execute(sql);
        }

        static string Responses()
        {
            using var db = new SQLiteConnection(AppSettings.DbPath);
            // Each row becomes "TaskObsID Rating", so the result looks like "301 Amber,302 Red";
            // with no saved rows it is an empty string.
            return string.Join(",", db.Query<Row>("SELECT TaskObsID || ' ' || RagResult AS Text FROM Asset_Response WHERE AssetID = 70 ORDER BY TaskObsID").Select(r => r.Text));
        }

        /// <summary>
        /// Receives the single Text alias of that query; sqlite-net fills properties by column
        /// name.
        /// </summary>
        class Row
        {
            public string Text { get; set; }
        }

        [Fact]
        public void ASignedFormSavesTheAnswersTheTaskTheAssetAndTheSignature()
        {
            using var phone = new Phone();
            Open(phone);
            // Each count opens its own list and is refreshed on return (the photo list takes a photo first).
            Assert.Contains("== PhotoListActivity", phone.Do("tap txtPhotoCount"));
            Assert.Contains("txtPhotoCount TextView \"1 Photo\"", phone.Do("back"));
            Assert.Contains("== NoteActivity", phone.Do("tap txtNoteCount"));
            phone.Do("type editTextNotesContent Valve stiff");
            phone.Do("tap imageBtnNoteSave");
            Assert.Contains("txtNoteCount TextView \"1 Note\"", phone.Do("back"));
            // The option is found by its quoted label. select takes an option index, check toggles
            // a box, and type with offset 1 goes to the box after the question text.
            On(phone, "select", "\"Good\"", "2");
            On(phone, "check", "\"Leak\"");
            On(phone, "type", "Describe where", "Under the sink", 1);
            // Cleared and typed again, the same value is still the answer.
            On(phone, "type", "Hot water", "45", 1);
            On(phone, "type", "Hot water", "", 1);
            On(phone, "type", "Hot water", "45", 1);
            On(phone, "check", "\"Restricted\"");
            phone.Do("type txtComment It's fine");
            // A no-access row is added before signing so the save can be seen removing it, which
            // the Entity_NoAccess count of 0 later confirms.
            Exec("INSERT INTO Entity_NoAccess (EntityID, ReasonID) VALUES (1070, 1)");
            Assert.Contains("SignatureActivity", phone.Do("tap buttonSign"));
            phone.Do("draw 1,1 20,20 40,5");
            // The screen after Save and the output of Wait are joined so the toast and the details
            // screen that follows are checked together.
            string screen = phone.Do("tap Btn_Save") + phone.Wait();

            Assert.Contains("toast: Task Completed", screen);
            Assert.Contains("== AssetDetailsActivity", screen);
            Assert.Equal("301 Amber,302 Red,304 Green,305 Red,306 Amber", Responses());
            Assert.Equal(Constants.COMPLETEAUDIT, Scalar<int>("SELECT TaskStatusID FROM Task WHERE TaskID = 101"));
            Assert.Equal("It's fine", Scalar<string>("SELECT CompletionComment FROM Task WHERE TaskID = 101"));
            // Started must be non-empty and Completed must not be earlier than it.
            Assert.Equal(1, Scalar<int>("SELECT COUNT(*) FROM Task WHERE TaskID = 101 AND Started <> '' AND Completed >= Started"));
            Assert.Equal(Constants.COMPLETEAUDIT, Scalar<int>("SELECT AssetStatusID FROM Asset WHERE AssetID = 70"));
            Assert.Equal(0, Scalar<int>("SELECT COUNT(*) FROM Entity_NoAccess"));
            // The signature is stored as Base64. A PNG file's bytes 1 to 3 read "PNG", following
            // its first signature byte.
            byte[] png = Convert.FromBase64String(Scalar<string>("SELECT SignatureBase FROM Signature WHERE TaskID = 101"));
            Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(png, 1, 3));
        }

        [Fact]
        public void WithLocationOffTheSettingsShowAndAFixIsStoredOnTheBuilding()
        {
            using var phone = new Phone();
            // With location off, opening the form shows the enable-GPS toast and opens the system
            // location settings. After a fix is set and the user goes back, building 31 holds
            // "51.6,-0.25", in the order given.
            phone.Do("gps off");
            phone.Do("item lvAssetList 0");
            phone.Wait();
            phone.Do("item tasksListview 1");
            string screen = phone.Wait();
            Assert.Contains("toast: " + Constants.MSG_ENABLEGPS, screen);
            Assert.Contains("android.settings.LOCATION_SOURCE_SETTINGS", screen);
            phone.Do("gps 51.6 -0.25");
            Assert.Contains("== AssetCompletion", phone.Do("back"));
            phone.Wait();
            Assert.Equal("51.6,-0.25", Scalar<string>("SELECT LongLat FROM Building WHERE BuildingID = 31"));
        }

        [Fact]
        public void AMandatorySignatureAsksForOneAndClearEmptiesThePad()
        {
            // Starts on the signature screen without sign-in. Here Save on an empty pad keeps the
            // screen and shows a toast, and Clear drops the drawn points to 0.
            using var phone = new Phone(signIn: false, start: "SignatureActivity");
            string screen = phone.Do("tap Btn_Save");
            Assert.Contains("toast: Signature please", screen);
            Assert.Contains("== SignatureActivity", screen);
            Assert.Contains("3 points", phone.Do("draw 1,1 5,5 9,2"));
            Assert.Contains("0 points", phone.Do("tap Btn_Clear"));
        }

        [Fact]
        public void SignValidatesInOrderAndTheSignatureAnswerDecidesTheSave()
        {
            using var phone = new Phone();
            // One custom control per question, ids 201 to 206, in question order.
            string screen = Open(phone);
            Assert.Equal("201 CustomSpinner,202 CustomCheckBox,203 CustomSpinner,204 CustomEditText,205 CustomEditText,206 CustomRadioButtonList",
                string.Join(",", Regex.Matches(screen, @"id=(2\d\d \w+)").Select(m => m.Groups[1].Value)));
            Assert.Contains("textView TextView \"No recommendations\"", screen);

            // The first failing control only: its message and its red divider.
            screen = phone.Do("tap buttonSign");
            Assert.Contains("toast: Please answer this question", screen);
            // The dividers are found by ids 9201, 9202 and 9205, matching questions 201, 202 and
            // 205.
            Assert.Contains(Red, Line(screen, "id=9201"));
            Assert.DoesNotContain(Red, Line(screen, "id=9205"));

            On(phone, "select", "\"Good\"", "1");
            On(phone, "check", "\"Scale build-up\"");
            On(phone, "check", "\"Leak\"");
            // Dead leg adds its recommendation. With three boxes ticked, Sign refuses with
            // ALERT_CANNOTCHECKMORE formatted with 3 and moves the red divider from 201 to 202.
            // Unticking takes the recommendation away again.
            screen = On(phone, "check", "\"Dead leg\"");
            Assert.Contains("Remove the dead leg", screen);
            screen = phone.Do("tap buttonSign");
            Assert.Contains("toast: " + string.Format(Constants.ALERT_CANNOTCHECKMORE, 3), screen);
            Assert.Contains(Red, Line(screen, "id=9202"));
            Assert.DoesNotContain(Red, Line(screen, "id=9201"));
            Assert.DoesNotContain("Remove the dead leg", On(phone, "check", "\"Dead leg\""));
            // Tapping a recommendation removes it from the panel.
            Assert.DoesNotContain("Repair the leak", On(phone, "tap", "Repair the leak"));

            // Each bad text breaks a different rule: minimum length, a whole answer that is
            // forbidden, or forbidden characters. After the fix, validation moves on to the next
            // unanswered question.
            foreach (var (text, message) in new[] { ("ab", "The answer must be at least 3 characters"), ("n/a", "The answer cannot be any of: n/a, unknown"), ("a <> b", "The answer cannot include: <>") })
            {
                On(phone, "type", "Describe where", text, 1);
                Assert.Contains("toast: " + message, phone.Do("tap buttonSign"));
            }
            On(phone, "type", "Describe where", "Under the sink", 1);
            Assert.Contains("toast: Please answer this question", phone.Do("tap buttonSign"));
            // The hot water value must lie from 0 to 100, and both bounds are checked.
            On(phone, "type", "Hot water", "101", 1);
            Assert.Contains("toast: The value cannot be more than 100", phone.Do("tap buttonSign"));
            On(phone, "type", "Hot water", "-1", 1);
            Assert.Contains("toast: The value cannot be less than 0", phone.Do("tap buttonSign"));
            // A numeric answer with no validation rules passes.
            Assert.True(new Android.Widget.CustomEditText(StandIn.Host.Top, "7", "Depth", 5, new Eldavel.Mobile.Shared.Models.ResponseItem()).IsValidate);
            // 45 shows the mixing valve advice and 55 hides it, so that recommendation follows the
            // numeric answer.
            Assert.Contains("adjust the mixing valve", On(phone, "type", "Hot water", "45", 1));
            Assert.DoesNotContain("adjust the mixing valve", On(phone, "type", "Hot water", "55", 1));
            Assert.Contains("toast: Please answer this question", phone.Do("tap buttonSign"));
            On(phone, "check", "\"Blocked\"");

            // Back from the signature: nothing saved, the form stays open.
            Assert.Contains("== SignatureActivity", phone.Do("tap buttonSign"));
            screen = phone.Do("back");
            Assert.Contains("== AssetCompletion", screen);
            // The empty result shows that leaving the signature screen by back skips the save.
            Assert.Equal("", Responses());

            // An empty pad (not mandatory) saves without a signature.
            phone.Do("tap buttonSign");
            screen = phone.Do("tap Btn_Save") + phone.Wait();
            // Good at index 1 gives 301 Green here, where index 2 gave Amber in the first test; no
            // Signature row is written.
            Assert.Contains("toast: Task Completed", screen);
            Assert.Equal("301 Green,302 Red,304 Green,305 Amber,306 Red", Responses());
            Assert.Equal(0, Scalar<int>("SELECT COUNT(*) FROM Signature"));

            // Unticking the red option leaves the check boxes amber on the next save.
            Exec("UPDATE Task SET TaskStatusID = 0 WHERE TaskID = 101");
            Exec("INSERT INTO Task (TaskID, EntityID, TaskStatusID) VALUES (199, 1070, 0)");
            Open(phone);
            On(phone, "check", "\"Leak\"");
            phone.Do("tap buttonSign");
            phone.Do("tap Btn_Save");
            phone.Wait();
            Assert.Equal("301 Green,302 Amber,304 Green,305 Amber,306 Red", Responses());
            Assert.Equal(1, Scalar<int>("SELECT AssetStatusID FROM Asset WHERE AssetID = 70"));
        }

        [Fact]
        public void AReopenedFormRestoresItsAnswersIsReadOnlyWhenCompletedAndAClearedAnswerDeletesItsRow()
        {
            using var phone = new Phone();
            Open(phone);
            // Poor at index 3 is expected back later as "selected 3".
            On(phone, "select", "\"Poor\"", "3");
            On(phone, "check", "\"Scale build-up\"");
            On(phone, "type", "Describe where", "Under the sink", 1);
            On(phone, "type", "Hot water", "60", 1);
            On(phone, "check", "\"Blocked\"");
            phone.Do("tap buttonSign");
            phone.Do("tap Btn_Save");
            phone.Wait();

            // After the save, the reopened form restores every answer and the Blocked
            // recommendation, with every control disabled, including the untouched Clear option.
            string screen = Open(phone);
            Assert.Contains("selected 3 \"Poor\"", screen);
            Assert.EndsWith("\"Scale build-up\" [x] disabled", Line(screen, "Scale build-up").TrimEnd());
            Assert.Contains("txtAnswer EditText \"Under the sink\" disabled", screen);
            Assert.Contains("\"Blocked\" [x] disabled", screen);
            Assert.Contains("Report the blocked access", screen);
            Assert.Contains("\"Clear\" [ ] disabled", screen);

            // Saved again, the restored radio answer keeps the chosen option's rating.
            phone.Do("tap buttonSign");
            phone.Do("tap Btn_Save");
            phone.Wait();
            // 301 stays Red from the restored Poor option.
            Assert.Equal("301 Red,302 Amber,304 Green,305 Amber,306 Red", Responses());

            Exec("UPDATE Task SET TaskStatusID = 0 WHERE TaskID = 101");
            screen = Open(phone);
            // Removing \r lets the match end at a newline on either line ending, so "60" must be
            // the whole text.
            Assert.Contains("txtAnswer EditText \"60\"\n", screen.Replace("\r", ""));
            // Clearing the Describe where answer and saving deletes row 304, leaving the other
            // four rows.
            On(phone, "type", "Describe where", "", 1);
            phone.Do("tap buttonSign");
            phone.Do("tap Btn_Save");
            phone.Wait();
            Assert.Equal("301 Red,302 Amber,305 Amber,306 Red", Responses());
        }
    }
}
