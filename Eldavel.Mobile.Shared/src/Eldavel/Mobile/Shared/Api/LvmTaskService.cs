/*
 * Talks to the monitoring-visit task endpoints on the default API server. It downloads tasks
 * changed since a sync date, counts new tasks, uploads completed work as JSON, and builds a
 * browser URL for the asset-auditor report page. Each call builds its own request body, and no
 * state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Eldavel.Mobile.Shared.Api.Base;
using Eldavel.Mobile.Shared.Models.LMV;

namespace Eldavel.Mobile.Shared.Api
{
    /// <summary>
    /// Monitoring-visit sync; it shares the new-task-count endpoint with TMTaskService but uses its
    /// own GetLatest (V1) and SendCompleted (V2) paths.
    /// </summary>
    public class LvmTaskService : ISyncService<object, object>
    {
        const string WEBMETHOD_GETLATEST = "api/task/MonitoringVisit/GetLatest/V1";
        /// <summary>
        /// The sync date is placed into the path as given, without escaping.
        /// </summary>
        const string WEBMETHOD_GETNEWTASKCOUNT = "api/task/NewTaskCount/{0}";
        const string WEBMETHOD_SENDCOMPLETED = "api/task/MonitoringVisit/SendCompleted/V2";

        const string WEB_REPORTJSONPARAM = "report={0}";
        const string WEB_REPORTASSETAUDITORURL = "Pages/AssetAuditor/Index.aspx";

        public async Task<ServiceResponse<object>> GetLatestTasksAsync(string lastSyncDate, int[] taskIds)
        {
            var items = new List<KeyValuePair<string, string>>();
            items.Add(new KeyValuePair<string, string>("LastSyncDate", lastSyncDate));
            // Adds one TaskIDs pair per id, so the key repeats: ids {4, 7} give LastSyncDate plus
            // two TaskIDs pairs. An empty array sends only LastSyncDate, and a null array throws
            // here before any request.
            foreach (var item in taskIds)
            {
                items.Add(new KeyValuePair<string, string>("TaskIDs", item.ConvertToString()));
            }
            var content = new FormUrlEncodedContent(items);

            return await RESTService.CallAsync<DownloadLvmItems>(RequestType.POST, WEBMETHOD_GETLATEST, content);
        }

        public string GetReportViewAsync(string data)
        {
            // Uses FileViewerUrl unless it is null, otherwise ApiUrl. Any trailing slashes are
            // trimmed and exactly one is added, then the page path and the escaped report data are
            // appended.
            return (AppSettings.AppSpecificConfig.FileViewerUrl ?? AppSettings.AppSpecificConfig.ApiUrl).TrimEnd('/') + "/" + WEB_REPORTASSETAUDITORURL + "?" + string.Format(WEB_REPORTJSONPARAM, Uri.EscapeDataString(data));
        }

        public async Task<ServiceResponse<int>> GetNewTaskCountAsync(string lastSyncDate)
        {
            return await RESTService.CallAsync<int>(RequestType.GET, string.Format(WEBMETHOD_GETNEWTASKCOUNT, lastSyncDate));
        }

        public async Task<ServiceResponse<bool>> SendCompletedTaskAsync(object uploadData)
        {
            var content = new StringContent(uploadData.ConvertToJson(), Encoding.UTF8, Constants.WEB_CONTENTTYPE_JSON);

            return await RESTService.CallAsync<bool>(RequestType.POST, WEBMETHOD_SENDCOMPLETED, content);
        }
    }
}
