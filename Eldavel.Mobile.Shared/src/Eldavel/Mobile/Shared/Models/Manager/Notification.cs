/*
 * A notification reduced to its Guid id.
 */
using System;

namespace Eldavel.Mobile.Shared.Models.Manager
{
    public class Notification
    {
        public Guid NotificationId { get; set; }
    }
}
