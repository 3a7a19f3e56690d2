/*
 * Calls the e-learning side of the manager app: it lists the user's training, asks whether a
 * course is complete for the local user, and posts a finished course's trace. The course check and
 * the trace upload pass ElearningUrl as the extra server argument to CallAsync, while the training
 * list does not. When a trace cannot be delivered, the token is handed to
 * TrainingData.InsertUserCourseStatus.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Eldavel.Mobile.Shared.Api.Base;
using Eldavel.Mobile.Shared.Data;
using Eldavel.Mobile.Shared.Models.Manager;

namespace Eldavel.Mobile.Shared.Api
{
    public static class ManagerService
    {
        const string WEBMETHOD_MYTRAINING = "api/mobilemanager/mytraining";
        const string WEBMETHOD_CANCONNECT = "system/canconnect";
        const string WEBMETHOD_SENDCOMPLETED = "scorm/trace";
        const string WEBMETHOD_ISCOURSECOMPLETE = "training/iscoursecomplete?PersonID={0}&CourseID={1}";

        public static async Task<ServiceResponse<IEnumerable<TrainingTable>>> GetMyTrainingAsync()
        {
            return await RESTService.CallAsync<IEnumerable<TrainingTable>>(RequestType.GET, WEBMETHOD_MYTRAINING);
        }

        public static async Task<ServiceResponse<bool>> GetIsCourseComplete(int courseId)
        {
            // Reads AppSettings.LocalUser.PersonID, so LocalUser must be set before this call.
            return await RESTService.CallAsync<bool>(RequestType.GET, string.Format(WEBMETHOD_ISCOURSECOMPLETE, AppSettings.LocalUser.PersonID, courseId), null, AppSettings.AppSpecificConfig.ElearningUrl);
        }

        static async Task<ServiceResponse<bool>> CanConnect()
        {
            return await RESTService.CallAsync<bool>(RequestType.GET, WEBMETHOD_CANCONNECT, null, AppSettings.AppSpecificConfig.ElearningUrl);
        }

        public static async Task<bool> SendCompletedCourseAsync(Guid token, int courseId, string trace)
        {
            // The await sits inside the parentheses, so .Result reads the response's Result member
            // rather than blocking on a task. A false value skips the upload.
            if ((await CanConnect()).Result)
            {
                var content = new FormUrlEncodedContent(new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>("data", trace)
                    });

                // The token is sent as the Authorization header in its hyphenated Guid text form,
                // and the trace as a single form field named data.
                var result = await RESTService.CallAsync<bool>(RequestType.POST, WEBMETHOD_SENDCOMPLETED, content, AppSettings.AppSpecificConfig.ElearningUrl, new Dictionary<string, string> { { Constants.HTTP_HEADER_AUTHORIZATION, token.ToString() } });

                // Either a failed call or a false reply records the token and returns false.
                // Reaching the else branch means both checks passed, so it returns true.
                if (!result.Success || !result.Result)
                {
                    TrainingData.InsertUserCourseStatus(token);
                    return false;
                }
                else
                    return result.Success && result.Result;
            }
            else
            {
                TrainingData.InsertUserCourseStatus(token);
                return false;
            }
        }
    }
}
