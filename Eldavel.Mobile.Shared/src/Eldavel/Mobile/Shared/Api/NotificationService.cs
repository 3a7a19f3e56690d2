/*
 * Wraps the manager app's notification endpoints. It fetches a notification or its extra data by
 * Guid, posts a JSON query for content details, registers the device's push token, and fetches
 * content from a server the caller names. Guids go into the path through string.Format, which uses
 * their standard hyphenated text. Each method makes one request and returns the ServiceResponse
 * from RESTService.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Eldavel.Mobile.Shared.Api.Base;
using Eldavel.Mobile.Shared.Models.Manager;
using Eldavel.Mobile.Shared.Models.Manager.ApiModel;

namespace Eldavel.Mobile.Shared.Api
{
    public static class NotificationService
    {
        const string WEBMETHOD_GETNOTIFICATIONADDITIONALDATA = "api/mobilemanager/getnotificationadditionaldata/{0}";

        const string WEBMETHOD_GETNOTIFICATION = "api/mobilemanager/getnotification/{0}";

        const string WEBMETHOD_GETNOTIFICATIONCONTENTDETAILS = "api/mobilemanager/getnotificationcontentdetails";

        const string WEBMETHOD_ADDAPPNOTIFICATIONTOKEN = "api/mobilemanager/addappnotificationtoken";

        public static async Task<ServiceResponse<string>> GetNotificationAdditionaldata(Guid NotificationId)
        {
            return await RESTService.CallAsync<string>(RequestType.GET, string.Format(WEBMETHOD_GETNOTIFICATIONADDITIONALDATA, NotificationId));
        }

        public static async Task<ServiceResponse<NotificationContentInfo>> GetNotificationContentDetails(NotificationContentInfoParam notificationContentInfoParam)
        {
            // The query is carried in the request body as UTF-8 JSON rather than in the URL.
            var content = new StringContent(notificationContentInfoParam.ConvertToJson(), System.Text.Encoding.UTF8, Constants.WEB_CONTENTTYPE_JSON);
            return await RESTService.CallAsync<NotificationContentInfo>(RequestType.POST, WEBMETHOD_GETNOTIFICATIONCONTENTDETAILS, content);
        }

        public static async Task<ServiceResponse<string>> GetContent(string webMethod, string server)
        {
            // Passes the caller's server as the fourth CallAsync argument, the same slot
            // ManagerService fills with ElearningUrl. No body is sent.
            return await RESTService.CallAsync<string>(RequestType.GET, webMethod, null, server);
        }

        public static async Task<ServiceResponse<int>> AddAppNotificationToken(App_NotificationToken notificationToken)
        {
            // Sends five form fields. CreatedDatetime is formatted with
            // Constants.FORMAT_DATETIMESYNC rather than the default DateTime text, and the reply
            // is read as an int.
            var content = new FormUrlEncodedContent(new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>("NotificationToken", notificationToken.Token),
                        new KeyValuePair<string, string>("CreatedDatetime", notificationToken.CreatedDatetime.ToDateTimeString(Constants.FORMAT_DATETIMESYNC)),
                        new KeyValuePair<string, string>("DeviceOs", notificationToken.DeviceOs),
                        new KeyValuePair<string, string>("DeviceVersion", notificationToken.DeviceVersion),
                        new KeyValuePair<string, string>("DeviceName", notificationToken.DeviceName)
                    });

            return await RESTService.CallAsync<int>(RequestType.POST, WEBMETHOD_ADDAPPNOTIFICATIONTOKEN, content);
        }

        public static async Task<ServiceResponse<NotificationServiceModel>> GetNotification(Guid id)
        {
            return await RESTService.CallAsync<NotificationServiceModel>(RequestType.GET, string.Format(WEBMETHOD_GETNOTIFICATION, id));
        }
    }
}
