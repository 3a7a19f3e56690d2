/*
 * Handles the task-manager sync on the default API server: it downloads changed tasks, counts new
 * ones, uploads completed work as JSON, and builds the asset-auditor report URL. It matches
 * LvmTaskService step for step, except that downloads are read as DownloadTMItems and uploads go
 * to the TaskManager SendCompleted v1 path. The NewTaskCount path and the report page are the same
 * in both.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Eldavel.Mobile.Shared.Api.Base;
using Eldavel.Mobile.Shared.Models.TM;

namespace Eldavel.Mobile.Shared.Api
{
    /// <summary>
    /// Task-manager sync.
    /// </summary>
    public class TMTaskService : ISyncService<object, object>
    {
        const string WEBMETHOD_GETLATEST = "api/task/TaskManager/GetLatest/V1";
        const string WEBMETHOD_GETNEWTASKCOUNT = "api/task/NewTaskCount/{0}";
        const string WEBMETHOD_SENDCOMPLETED = "api/task/TaskManager/SendCompleted/v1";

        const string WEB_REPORTJSONPARAM = "report={0}";
        const string WEB_REPORTASSETAUDITORURL = "Pages/AssetAuditor/Index.aspx";

        public async Task<ServiceResponse<object>> GetLatestTasksAsync(string lastSyncDate, int[] taskIds)
        {
            var items = new List<KeyValuePair<string, string>>();
            items.Add(new KeyValuePair<string, string>("LastSyncDate", lastSyncDate));
            // Repeats the TaskIDs key once per id: with ids {4, 7} the body holds LastSyncDate
            // plus two TaskIDs pairs. A null array throws before any request.
            foreach (var item in taskIds)
            {
                items.Add(new KeyValuePair<string, string>("TaskIDs", item.ConvertToString()));
            }
            var content = new FormUrlEncodedContent(items);

            return await RESTService.CallAsync<DownloadTMItems>(RequestType.POST, WEBMETHOD_GETLATEST, content);
        }

        public string GetReportViewAsync(string data)
        {
            // FileViewerUrl is used when it is not null. Trailing slashes are trimmed so exactly
            // one slash joins the base and the page.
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
