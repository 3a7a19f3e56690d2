/*
 * Holds the manager app's download as two lists: notifications with their id and title, and
 * training courses.
 */
using System.Collections.Generic;
using Eldavel.Mobile.Shared.Models.Manager.ApiModel;

namespace Eldavel.Mobile.Shared.Models.Manager
{
    /// <summary>
    /// The manager app's download.
    /// </summary>
    public class MobileManagerDownloadData
    {
        public List<NotificationServiceModel> Notifications { get; set; }
        public List<TrainingTable> Training { get; set; }
    }
}
