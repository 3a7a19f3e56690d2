using System;

namespace Eldavel.Mobile.Shared.Domain
{
    /// <summary>
    /// A note on an entity (table Entity_Note); FullFileName is used only for notes kept as text
    /// files.
    /// </summary>
    [Table("Entity_Note")]
    public class Notes
    {
        [PrimaryKey, AutoIncrement]
        public int NoteID { get; set; }
        public string EntityID { get; set; }
        public int TaskID { get; set; }
        public string Note { get; set; }
        public DateTime Timestamp { get; set; }
        [Ignore]
        public string FullFileName { get; set; }
    }
}
