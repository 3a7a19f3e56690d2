using System;

namespace Eldavel.Mobile.Shared.Models.Manager
{
    /// <summary>
    /// A course of the user's training list.
    /// </summary>
    public class TrainingTable
    {
        public int CourseID { get; set; }
        public string CourseName { get; set; }
        public int Status { get; set; }
        public Guid Token { get; set; }
    }
}
