/*
 * Data shapes for the manager app's notifications: a list entry with its Guid and title, a
 * parameter carrying one notification's Guid, its title and content, and the device's token
 * record.
 */
using System;

namespace Eldavel.Mobile.Shared.Models.Manager.ApiModel
{
    public class NotificationContentInfo
    {
        public string Title { get; set; }
        public string Content { get; set; }
    }

    public class NotificationContentInfoParam
    {
        /// <summary>
        /// The same kind of Guid as NotificationServiceModel.NotificationId.
        /// </summary>
        public Guid NotificationId { get; set; }
    }

    public class NotificationServiceModel
    {
        public Guid NotificationId { get; set; }
        public string Title { get; set; }
    }

    /// <summary>
    /// The device's push-notification token as registered with the server.
    /// </summary>
    public class App_NotificationToken
    {
        public string Token { get; set; }
        public DateTime CreatedDatetime { get; set; }
        public string DeviceOs { get; set; }
        public string DeviceVersion { get; set; }
        public string DeviceName { get; set; }
    }
}
