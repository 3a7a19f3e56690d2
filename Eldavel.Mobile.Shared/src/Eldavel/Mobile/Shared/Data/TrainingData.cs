using System;

namespace Eldavel.Mobile.Shared.Data
{
    public static class TrainingData
    {
        /// <summary>
        /// Keeps a course trace that could not be sent (table UserCourseStatus), keyed by its token.
        /// </summary>
        public static void InsertUserCourseStatus(Guid token)
        {
            using (var db = new SQLiteConnection(AppSettings.DbPath))
            {
                db.Execute("INSERT INTO UserCourseStatus (Token, Timestamp) VALUES (?, ?)", token.ToString(), DateTime.Now.ToDateTimeString(Constants.FORMAT_DATETIMESYNC));
            }
        }
    }
}
