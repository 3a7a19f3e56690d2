/*
 * Backs a list of notes kept in one of two stores, chosen in the constructor by whether an entity
 * id was given. With an entity id, notes are read from and written to NotesData for that entity
 * and task. Without one, each note is a .txt file in a Notes folder under the personal folder.
 * SaveNotes handles both create and edit, and FileDelete removes notes. Each of them changes the
 * in-memory list and the chosen store, then refreshes the view. Every id-based call looks its note
 * up by a NoteID that must match exactly one listed note.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Eldavel.Mobile.Data;
using Eldavel.Mobile.Shared.Domain;
using Eldavel.Mobile.Shared.Logging;
using Eldavel.Mobile.Shared.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static Android.Views.View;

namespace Eldavel.Mobile.Shared.Droid
{
    public class NoteListAdapter : BaseAdapter<Notes>
    {
        private readonly List<Notes> _notes;
        private readonly string _notesFolderPath = string.Empty;
        private readonly NotesListActivity _activity;
        private readonly string _entityId = string.Empty;
        private readonly int _taskId;
        public NoteListAdapter(NotesListActivity activity, string entityId, int taskid)
        {
            if (activity != null)
            {
                // The folder path is resolved in both modes, but only the file-mode branches read
                // it.
                _notesFolderPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Notes");
                _entityId = entityId;
                _activity = activity;
                _taskId = taskid;
                _notes = new List<Notes>();
                if (string.IsNullOrWhiteSpace(_entityId))
                {
                    FillNoteDetails();
                }
                else
                {
                    // The store's list replaces the empty list created just above.
                    _notes = NotesData.GetAllNotes(entityId);
                }
            }
        }

        /// <summary>
        /// Loads every .txt file in the notes folder as a note. If the folder does not exist, it is
        /// created and the list stays empty.
        /// </summary>
        private void FillNoteDetails()
        {
            DirectoryInfo d = new DirectoryInfo(_notesFolderPath);
            if (!d.Exists)
            {
                FileService.CreateDirectory(_notesFolderPath);
                return;
            }
            FileInfo[] files = d.GetFiles("*.txt"); //Getting Text files
            int fileCount = files.Count();
            // Walks the files backwards, so the last file returned gets the highest NoteID and is
            // listed first. Ids start at 1, as in the database: the list opens id 0 as a new note.
            for (int i = fileCount - 1; i >= 0; i--)
            {
                _notes.Add(new Notes
                {
                    FullFileName = files[i].Name,
                    NoteID = i + 1,
                    Note = File.ReadAllText(files[i].FullName)
                });
            }
        }

        public override int Count
        {
            get { return _notes.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        /// <summary>
        /// Rows are read through this typed indexer by position.
        /// </summary>
        public override Notes this[int position] => _notes[position];

        public override long GetItemId(int position)
        {
            // The row id is the note's NoteID rather than its position, which is the key
            // SaveNotes, FileDelete and GetContent take.
            return _notes[position].NoteID;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView ?? _activity.LayoutInflater.Inflate(Resource.Layout.TempleteNoteList, parent, false);
            // The row shows only a preview cut by GetSubString with 20. The full text comes from
            // GetContent.
            view.FindViewById<TextView>(Resource.Id.NotesTempleteTextView).Text = _notes[position].Note.GetSubString(20);
            return view;
        }

        public bool SaveNotes(EnumNotesSaveType saveType, string note)
        {
            return SaveNotes(saveType, note, 0);
        }

        /// <summary>
        /// Create adds a new note. Any other save type overwrites the text of the note whose NoteID
        /// equals id, first in memory and then in the store.
        /// </summary>
        public bool SaveNotes(EnumNotesSaveType saveType, string note, int id)
        {
            if (saveType == EnumNotesSaveType.Create)
            {
                Notes newNote;
                if (!string.IsNullOrWhiteSpace(_entityId))
                {
                    newNote = new Notes
                    {
                        EntityID = _entityId,
                        Note = note,
                        NoteID = 0,
                        Timestamp = DateTime.Now,
                        TaskID = _taskId
                    };
                    NotesData.InsertNote(newNote);
                }
                else
                {
                    // The file name joins the current time in the default format with the local
                    // user's person id, so for person id 42 it ends in _42.txt.
                    string fullFileName = Path.Combine(_notesFolderPath, DateTime.Now.ToDateTimeString(Constants.FORMAT_DATETIMEDEFAULT) + "_" + AppSettings.LocalUser.PersonID.ConvertToString() + ".txt");
                    // The caller's id is kept only when the list is empty, which is id 0 through
                    // the two-argument overload.
                    int noteId = id;
                    if (Count != 0)
                    {
                        // With NoteIDs 1, 2 and 5 listed, the new note gets 6.
                        noteId = _notes.Max(x => x.NoteID) + 1;
                    }
                    // The file is written before the note joins the list, so a failed write leaves
                    // the list unchanged.
                    File.WriteAllText(fullFileName, note);
                    newNote = new Notes
                    {
                        NoteID = noteId,
                        FullFileName = fullFileName,
                        Note = note
                    };
                }
                // A database note comes back from the insert with its new NoteID.
                _notes.Add(newNote);
                NotifyDataSetChanged();
                return true;
            }
            // Single throws if no note or more than one note has this id.
            _notes.Single(x => x.NoteID == id).Note = note;
            if (!string.IsNullOrWhiteSpace(_entityId))
            {
                Notes entityNote = _notes.Single(x => x.NoteID == id);
                // The update carries the note's stored entity id and timestamp together with this
                // adapter's task id.
                NotesData.UpdateNote(new Notes
                {
                    EntityID = entityNote.EntityID,
                    Note = entityNote.Note,
                    NoteID = entityNote.NoteID,
                    Timestamp = entityNote.Timestamp,
                    TaskID = _taskId
                });
            }
            else
            {
                // Loaded notes hold a bare file name, which is joined to the folder here. Notes
                // created above hold a full path, which Path.Combine returns unchanged because it
                // is rooted.
                File.WriteAllText(Path.Combine(_notesFolderPath, _notes.Single(x => x.NoteID == id).FullFileName), note);
            }
            NotifyDataSetChanged();
            return true;
        }

        public bool FileDelete(int id)
        {
            try
            {
                // A missing or duplicated id throws here. The catch then returns false, and the
                // list and store stay as they were.
                Notes entityNote = _notes.Single(x => x.NoteID == id);
                if(!string.IsNullOrWhiteSpace(_entityId))
                {
                    NotesData.DeleteNote(new Notes
                    {
                        EntityID = entityNote.EntityID,
                        Note = entityNote.Note,
                        NoteID = entityNote.NoteID,
                        Timestamp = entityNote.Timestamp
                    });
                }
                else
                {
                  if(entityNote != null)
                  {
                      File.Delete(Path.Combine(_notesFolderPath, entityNote.FullFileName));
                  }
                }
                // The note leaves the list only after the store or file delete succeeded, so a
                // failed delete keeps it listed.
                _notes.Remove(entityNote);
                NotifyDataSetChanged();
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogException("NoteListAdapter", "FileDelete", string.Empty, ex, ex.StackTrace, false, true);
                return false;
            }
        }

        public string GetContent(int id)
        {
            // Throws when no note has this id. A null note text comes back as an empty string.
            return _notes.Single(x => x.NoteID == id).Note ?? string.Empty;
        }
    }
}
