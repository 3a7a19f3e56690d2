/*
 * Implements the sync contract for the manager app with one working member: GetLatestTasksAsync
 * posts the last sync date as a form field and expects MobileManagerDownloadData. The other three
 * members throw NotSupportedException, so code holding an ISyncService must not send counts,
 * report links or uploads to this class.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Eldavel.Mobile.Shared.Api.Base;
using Eldavel.Mobile.Shared.Models.Manager;

namespace Eldavel.Mobile.Shared.Api
{
    public class ManagerSyncService : ISyncService<object, object>
    {
        const string WEBMETHOD_GETLATEST = "api/MobileManager/GetLatest";

        public async Task<ServiceResponse<object>> GetLatestTasksAsync(string lastSyncDate, int[] taskIds)
        {
            var items = new List<KeyValuePair<string, string>>();
            items.Add(new KeyValuePair<string, string>("LastSyncDate", lastSyncDate));
            var content = new FormUrlEncodedContent(items);

            return await RESTService.CallAsync<MobileManagerDownloadData>(RequestType.POST, WEBMETHOD_GETLATEST, content);
        }

        public Task<ServiceResponse<int>> GetNewTaskCountAsync(string lastSyncDate)
        {
            // The method is not async, so this throws at the call itself rather than returning a
            // faulted task.
            throw new NotSupportedException();
        }

        public string GetReportViewAsync(string data)
        {
            throw new NotSupportedException();
        }

        public Task<ServiceResponse<bool>> SendCompletedTaskAsync(object uploadData)
        {
            throw new NotSupportedException();
        }
    }
}
