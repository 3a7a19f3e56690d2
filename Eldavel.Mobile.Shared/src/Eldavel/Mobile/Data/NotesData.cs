/*
 * Reads, adds, changes, removes and counts the Entity_Note rows of one entity. The lookups pass
 * the entity id as a ? parameter, while the writes go through DataService, where each call opens
 * its own connection.
 */
using System.Collections.Generic;
using Eldavel.Mobile.Shared.Domain;

namespace Eldavel.Mobile.Data
{
    /// <summary>
    /// Notes of an entity (table Entity_Note).
    /// </summary>
    public static class NotesData
    {
        public static List<Notes> GetAllNotes(string entityId)
        {
            // Rows come back in NoteID order.
            return DataQuery.Query<Notes>("SELECT * FROM Entity_Note WHERE EntityID = ? ORDER BY NoteID", entityId);
        }

        /// <summary>
        /// The new row's id is set on the note.
        /// </summary>
        public static void InsertNote(Notes note)
        {
            DataService.ExecuteInsert(note);
        }

        public static void UpdateNote(Notes note)
        {
            DataService.ExecuteUpdate(note);
        }

        public static void DeleteNote(Notes note)
        {
            // A null note, or an error with no matching schema repair, reaches the caller.
            DataService.ExecuteDelete(note);
        }

        public static int NotesCount(int entityId)
        {
            return DataQuery.Scalar<int>("SELECT COUNT(*) FROM Entity_Note WHERE EntityID = ?", entityId);
        }
    }
}
