/*
 * Starts a password reset for an email address. It uses the LIMS registration endpoint when the
 * running app is LIMS and the general one otherwise.
 */
using System;
using System.Threading.Tasks;
using Eldavel.Mobile.Shared.Api.Base;
using Eldavel.Mobile.Shared.Models;

namespace Eldavel.Mobile.Shared.Api
{
    public static class RegistrationService
    {
        const string WEBMETHOD_REGISTERPASSWORDRESET = "api/registration/registerpasswordreset/{0}";
        const string WEBMETHOD_LIMSREGISTERPASSWORDRESET = "api/registrationlims/limsregisterpasswordreset/{0}";

        /// <summary>
        /// The email is escaped into the URL path and the POST carries no body.
        /// </summary>
        public static async Task<ServiceResponse<bool>> ForgottenPasswordAsync(string email)
        {
            if (AppSettings.App == Apps.LIMS)
            {
                // EscapeDataString keeps the address within one path segment: a+b@x becomes
                // a%2Bb%40x, and a slash in the input is escaped too, so it cannot add segments.
                return await RESTService.CallAsync<bool>(RequestType.POST, string.Format(WEBMETHOD_LIMSREGISTERPASSWORDRESET, Uri.EscapeDataString(email)));
            }
            else
            {
                return await RESTService.CallAsync<bool>(RequestType.POST, string.Format(WEBMETHOD_REGISTERPASSWORDRESET, Uri.EscapeDataString(email)));
            }
        }
    }
}
