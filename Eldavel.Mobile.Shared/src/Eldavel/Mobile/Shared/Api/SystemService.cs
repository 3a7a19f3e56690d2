/*
 * Fetches two reference lists, reject reasons and contact types, plus a connectivity flag from the
 * system endpoints. Each is a GET with no parameters and no body.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Eldavel.Mobile.Shared.Api.Base;
using Eldavel.Mobile.Shared.Models;

namespace Eldavel.Mobile.Shared.Api
{
    public static class SystemService
    {
        const string WEBMETHOD_REJECTREASONS = "api/system/rejectreasons";
        const string WEBMETHOD_CONTACTTYPES = "api/system/contacttypes";
        const string WEBMETHOD_CANCONNECT = "api/system/canconnect";

        public static async Task<ServiceResponse<IEnumerable<RejectReason>>> GetRejectReasonsAsync()
        {
            return await RESTService.CallAsync<IEnumerable<RejectReason>>(RequestType.GET, WEBMETHOD_REJECTREASONS);
        }

        public static async Task<ServiceResponse<IEnumerable<ContactType>>> GetContactTypesAsync()
        {
            return await RESTService.CallAsync<IEnumerable<ContactType>>(RequestType.GET, WEBMETHOD_CONTACTTYPES);
        }

        public static async Task<ServiceResponse<bool>> GetCanConnectAsync()
        {
            // This check calls api/system/canconnect without a server argument.
            // ManagerService.CanConnect instead calls system/canconnect with ElearningUrl, so the
            // two checks are not interchangeable.
            return await RESTService.CallAsync<bool>(RequestType.GET, WEBMETHOD_CANCONNECT);
        }
    }
}
