using System;

namespace Eldavel.Mobile.Shared.Models.Manager.ApiModel
{
    public class NotificationContentInfo
    {
    }

    public class NotificationContentInfoParam
    {
    }

    public class NotificationServiceModel
    {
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
