/*
 * Declares a generic sync contract, plus an HTTP verb enumeration with fixed values from 0 to 3. T
 * is the type returned for the latest tasks and J is the type sent for completed tasks.
 */
using System.Threading.Tasks;

namespace Eldavel.Mobile.Shared.Api.Base
{
    public interface ISyncService<T, J>
    {
        Task<ServiceResponse<int>> GetNewTaskCountAsync(string lastSyncDate);
        string GetReportViewAsync(string data);
        Task<ServiceResponse<T>> GetLatestTasksAsync(string lastSyncDate, int[] taskIds);
        Task<ServiceResponse<bool>> SendCompletedTaskAsync(J uploadData);
    }

    public enum RequestType
    {
        GET = 0,
        POST = 1,
        PUT = 2,
        DELETE = 3
    }
}
