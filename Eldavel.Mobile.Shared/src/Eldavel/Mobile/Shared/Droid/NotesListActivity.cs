/*
 * Lists the notes of one entity and hands off to NoteActivity to view, add or edit them. OnCreate
 * reads intent extras that set the entity, task, headings and which controls show. LoadNotes then
 * builds a NoteListAdapter, shares it with NoteActivity through a static field, and wires the list
 * and the floating add button. If the list is empty and adding is allowed, the editor opens at
 * once; otherwise either the list or an empty-state message shows.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Eldavel.Mobile.Shared.Models;

namespace Eldavel.Mobile.Shared.Droid
{
    [Activity(Label = "NotesListActivity")]
    public class NotesListActivity : Activity
    {
        /// <summary>
        /// Becomes null when the intent has no entityid extra; null picks the entity-free adapter
        /// and the extra-free editor start, unlike an empty string.
        /// </summary>
        string _entityId = string.Empty;
        string _address;
        string _heading;
        int _taskId;
        /// <summary>
        /// These three default to true when absent; delete and menu visibility are copied onto each
        /// editor intent, while add visibility only governs the floating button here.
        /// </summary>
        bool _addButtonVisibility;
        bool _deleteButtonVisibility;
        bool _menuVisibility;
        NoteListAdapter _notesAdapter; 

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.NoteList);
            _entityId = Intent.GetStringExtra("entityid");
            _taskId = Intent.GetIntExtra("taskid", 0);
            _address = Intent.GetStringExtra("subheading")??string.Empty;
            _heading = Intent.GetStringExtra("heading")??string.Empty;
            _menuVisibility = Intent.GetBooleanExtra("menuvisibility", true);
            _addButtonVisibility = Intent.GetBooleanExtra("addbuttonvisibility", true);
            _deleteButtonVisibility = Intent.GetBooleanExtra("deletebuttonvisibility", true);
            var toolbar = new ActionBarActivity(this, string.IsNullOrEmpty(_heading) ? Constants.HEADING_NOTELIST : _heading, _address, -1)
            {
                MenuVisibility = _menuVisibility
            };
            // To open NoteList with same entity id 
            Intent.PutExtra("actionBarTitle", toolbar.TitleTextView.Text);
            LoadNotes();

            // With zero notes and adding allowed, the blank note form opens straight away; the
            // list or message is refreshed when the editor returns.
            if (_notesAdapter.Count == 0)
            {
                if (_addButtonVisibility)
                {
                    // A missing entityid starts the editor with no extras, so it opens as a new
                    // note with no entity.
                    if (_entityId == null)
                        StartActivityForResult(new Intent(this, typeof(NoteActivity)), Constants.ACT_NOTEACTIVITY);
                    else
                        StartNoteActivity();
                }
                else ErrorMsgVisibilityCheck(_notesAdapter.Count);
            }
            else
                ErrorMsgVisibilityCheck(_notesAdapter.Count);
        }

        public override void OnBackPressed()
        {
            this.Finish();
        }

        /// <summary>
        /// Reloads after any return from the editor, whatever the result code, so saves and deletes
        /// show up.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            LoadNotes();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Every menu item, home included, just closes the activity.
            OnBackPressed();
            return base.OnOptionsItemSelected(item);
        }

        void ImgAdd_Click(object sender, System.EventArgs e)
        {
            if (_entityId == null)
                StartActivityForResult(new Intent(this, typeof(NoteActivity)), Constants.ACT_NOTEACTIVITY);
            else
                StartNoteActivity();
        }
        /// <summary>
        /// Count 0 hides the list and shows the error text; any other count does the reverse.
        /// </summary>
        void ErrorMsgVisibilityCheck(int count)
        {
            var listView = FindViewById<ListView>(Resource.Id.listViewNotes);
            var textView = FindViewById<TextView>(Resource.Id.errorTextView);
            if (count == 0)
            {
                listView.Visibility = ViewStates.Gone;
                textView.Visibility = ViewStates.Visible;
            }
            else
            {
                textView.Visibility = ViewStates.Gone;
                listView.Visibility = ViewStates.Visible;
            }
        }

        void LoadNotes()
        {
            var listView = FindViewById<ListView>(Resource.Id.listViewNotes);
            var add = (com.refractored.fab.FloatingActionButton)FindViewById(Resource.Id.fab);
            add.AttachToListView(listView);

            // Invisible rather than Gone keeps the button's space in the layout.
            add.Visibility = _addButtonVisibility ? ViewStates.Visible : ViewStates.Invisible;
            // Without an entity the adapter gets an empty id and task 0, so _taskId is ignored.
            _notesAdapter = _entityId == null ? new NoteListAdapter(this, string.Empty, 0) : new NoteListAdapter(this, _entityId, _taskId);
            // The editor works through this shared adapter, so it must be set before NoteActivity
            // starts.
            NoteActivity.NoteAdapter = _notesAdapter;
            listView.Adapter = _notesAdapter;
            // LoadNotes runs again on every return; removing first keeps one handler per event
            // instead of stacking them.
            listView.ItemClick -= LstNotes_ItemClick;
            listView.ItemClick += LstNotes_ItemClick;
            // The ListView count comes from the adapter just assigned, so it matches the fresh
            // data.
            ErrorMsgVisibilityCheck(listView.Count);

            // The add button gets the same remove-then-add treatment, since LoadNotes runs on
            // every return.
            add.Click -= ImgAdd_Click;
            add.Click += ImgAdd_Click;
        }
        void LstNotes_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The position indexes the current adapter, so the tapped row's NoteID opens that
            // note.
            StartNoteActivity(_notesAdapter[e.Position].NoteID);
        }
        void StartNoteActivity(int noteId = 0)
        {
            Intent intent = new Intent(this, typeof(NoteActivity));
            // 0 means a new note: no notesId extra is sent, so the editor falls back to -1.
            if (noteId != 0)
                intent.PutExtra("notesId", noteId);

            // The heading, subheading and visibility extras go back to the editor so it shows the
            // same context; add visibility is not passed.
            intent.PutExtra("entityid", _entityId);
            intent.PutExtra("subheading", _address);
            intent.PutExtra("heading", _heading);
            intent.PutExtra("deletebuttonvisibility", _deleteButtonVisibility);
            intent.PutExtra("menuvisibility", _menuVisibility);
            StartActivityForResult(intent, Constants.ACT_NOTEACTIVITY);
        }
    } 
}
