/*
 * Enumerations for manager notifications: notification kinds and per-user course progress. Two
 * more sets attach a bracketed placeholder token to each member through its Description attribute,
 * one set for message tags and one for web applications.
 */
using System.ComponentModel;

namespace Eldavel.Mobile.Shared.Models.Manager
{
    public enum NotificationType
    {
        Course = 1,
        Qualification = 2,
        Report = 3,
        Alert = 4,
        Html = 5,
        Html_Source = 6
    }

    /// <summary>
    /// Course Status
    /// </summary>
    public enum UserCourseStatus
    {
        NotStarted = 0,
        Started = 1,
        Passed = 2,
        Failed = 3,
        FailedToSync = 4
    }

    /// <summary>
    /// Custom tags 
    /// </summary>
    public enum LocalTags
    {
        /// <summary>
        /// LocalTags values start at 0, while WebApps values start at 1.
        /// </summary>
        [Description("[__RECIPIENTNAME]")]
        Recipientname = 0,
        [Description("[__NOTIFICATIONID]")]
        NotificationId = 1
    }

    /// <summary>
    /// It denotes which web application to be configued.
    /// </summary>
    public enum WebApps
    {
        /// <summary>
        /// The token differs from the member name, so code wanting "[URL_Api]" must read the
        /// Description and not call ToString.
        /// </summary>
        [Description("[URL_Api]")]
        Api = 1,
        [Description("[URL_Manager]")]
        Manager = 2,
        [Description("[URL_Elearning]")]
        Elearning = 3,
        [Description("[URL_FileViewer]")]
        FileViewer = 4,
        [Description("[URL_Lims]")]
        Lims = 5
    }

}
