/*
 * Edits one note, opened with a notesId extra where -1 means a new note. Existing text is loaded
 * from the static NoteAdapter and kept as a baseline. Each edit recomputes whether the text
 * differs from that baseline, and that flag decides whether Back asks about saving and whether
 * Save sends an update. Save creates or alters through NoteAdapter; Delete asks for confirmation
 * and then removes the note. Every exit path ends by finishing the activity. NoteAdapter must be
 * assigned before this activity starts whenever an existing note is opened.
 */
using System;
using System.IO;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Eldavel.Mobile.Shared.Models;
using Android.Text;

namespace Eldavel.Mobile.Shared.Droid
{
    [Activity(Label = "NoteActivity")]
    public class NoteActivity : Activity
    {
        /// <summary>
        /// Baseline for change detection; it stays empty for a new note.
        /// </summary>
        string _oldContent = string.Empty;
        int _notesId;
        bool _contentChange;
        /// <summary>
        /// Static, so the launching screen assigns it before starting this activity.
        /// </summary>
        public static NoteListAdapter NoteAdapter { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Note);
            _notesId = Intent.GetIntExtra("notesId", -1);
            var entityId = Intent.GetStringExtra("entityid");
            string subheading = Intent.GetStringExtra("subheading") ?? string.Empty;

            string heading = Intent.GetStringExtra("heading");

            //true if entity is job else false
            bool menuVisibilty = Intent.GetBooleanExtra("menuvisibility", true);

            // The title drops the last character of the heading, or of HEADING_NOTELIST when no
            // heading is passed. For example, a six-character heading shows its first five
            // characters.
            var toolbar = new ActionBarActivity(this, !string.IsNullOrEmpty(heading) ? heading.Substring(0, heading.Length - 1) : Constants.HEADING_NOTELIST.Substring(0, Constants.HEADING_NOTELIST.Length - 1), subheading, -1)
            {
                MenuVisibility = menuVisibilty
            };
            // To open NoteList with same entity id 
            Intent.PutExtra("actionBarTitle", toolbar.TitleTextView.Text);
            var editText = FindViewById<EditText>(Resource.Id.editTextNotesContent);
            var save = FindViewById<Button>(Resource.Id.imageBtnNoteSave);
            var delete = FindViewById<Button>(Resource.Id.btnNoteImgDelete);

            if (_notesId != -1)
            {
                _oldContent = NoteAdapter.GetContent(_notesId);
                editText.Text = _oldContent;
                delete.Visibility = ViewStates.Visible;
            }
            else
                delete.Visibility = ViewStates.Gone;

            // A null entityId also passes this test. When the extra is false, the note becomes
            // read-only and both buttons are hidden.
            if (entityId != string.Empty && !Intent.GetBooleanExtra("deletebuttonvisibility", true))
            {
                // Invisible keeps the buttons' layout space, unlike Gone.
                delete.Visibility = ViewStates.Invisible;
                save.Visibility = ViewStates.Invisible;
                editText.Enabled = false;
            }

            save.Click += ImgSave_Click;
            delete.Click += ImgDelete_Click;
            editText.TextChanged += EditTextContent_TextChanged;

            // Places the cursor after the loaded text.
            if (_notesId != -1)
              editText.SetSelection(editText.Text.Length);
        }

        public override void OnBackPressed()
        {
            // When there are unsaved changes, OpenNoteList is passed as the dialog callback.
            // Otherwise the screen closes at once.
            if (_contentChange) 
                Util.MessageBox(this, Constants.ALERT_SAVECHANGES, OpenNoteList);
            else
                OpenNoteList();
            
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            OnBackPressed();
            // Every menu item, including the toolbar's up button, follows the Back behavior.
            return base.OnOptionsItemSelected(item);
        }

        void ImgDelete_Click(object sender, EventArgs e)
        {
            Util.MessageBox(this, Constants.ALERT_CONFIRMDELETENOTE, AlertDialogDeleteResponse, "DELETE", "CANCEL", "Delete this Note?");
        }

        void EditTextContent_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
           string currentContent = (sender as EditText)?.Text??string.Empty;

           // True only when the text is not blank and differs from the baseline. Clearing the text
           // to whitespace therefore lets Back close without a prompt.
           _contentChange = currentContent?.Trim().Length > 0 &&  _oldContent != currentContent;
        }

        void ImgSave_Click(object sender, EventArgs e)
        {
            var progressDialog = Util.ShowProgressDialog(this);
            progressDialog.Show();
            var editText = FindViewById<EditText>(Resource.Id.editTextNotesContent);
            var content = editText.Text;
            // Blank content is rejected before any save, and the progress dialog is closed before
            // returning.
            if (string.IsNullOrWhiteSpace(content.Trim()))
            {
                Util.MessageBox(this, Constants.MSG_EMPTYNOTE, ToastLength.Short);
                progressDialog.Dismiss();
                return;
            }

            // A new note is always created. An existing note is altered only when changed;
            // otherwise Save just closes.
            if (_notesId == -1)
                NoteAdapter.SaveNotes(EnumNotesSaveType.Create, content, _notesId);
            else
            {
                if (_contentChange)
                    NoteAdapter.SaveNotes(EnumNotesSaveType.Alter, content, _notesId);
            }

            progressDialog.Dismiss();
            OpenNoteList();
        }

        void AlertDialogDeleteResponse(bool resultBool)
        {
            // False means the user cancelled, so nothing is deleted.
            if (!resultBool)
                return;
            NoteAdapter.FileDelete(_notesId);
            OpenNoteList();
        }

        void OpenNoteList(bool result)
        {
            if (result)
                OpenNoteList();
        }

        void OpenNoteList()
        {
            // Closing returns to whichever screen launched this one.
            Finish();
        }
    }
}
