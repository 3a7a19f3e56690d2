/*
 * Signs a user in and out through the web API. MobileLoginAsync posts the email and password as
 * form fields and keeps the returned token in the static field shared by all methods.
 * GetLoggedInUserAsync must follow it: it sends that token as a bearer header, puts the token and
 * email on the returned user and stores the user through AccountData. MobileLogoffAsync tells the
 * server only when a local user is loaded, then clears the token.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Eldavel.Mobile.Shared.Api.Base;
using Eldavel.Mobile.Shared.Data;
using Eldavel.Mobile.Shared.Models;

namespace Eldavel.Mobile.Shared.Api
{
    /// <summary>
    /// Sign-in and sign-out. Sign-in is two calls: MobileLoginAsync gets the token (kept in
    /// memory only), GetLoggedInUserAsync fetches the user with it and stores user and token.
    /// </summary>
    public static class AccountService
    {
        const string WEBMETHOD_MOBILELOGIN = "api/account/mobilelogin";
        const string WEBMETHOD_LOGGEDINUSER = "api/account/loggedinuser";
        const string WEBMETHOD_MOBILELOGOFF = "api/account/mobilelogoff";

        static string _token;

        public static async Task<ServiceResponse<string>> MobileLoginAsync(UserLogin login)
        {
            var content = new FormUrlEncodedContent(new KeyValuePair<string, string>[]
                {
                    new KeyValuePair<string, string>("Email", login.Email),
                    new KeyValuePair<string, string>("Password", login.Password)
                });

            var result = await RESTService.CallAsync<string>(RequestType.POST, WEBMETHOD_MOBILELOGIN, content);
            // A failed login also clears any earlier token, so a following GetLoggedInUserAsync
            // fails rather than reuse a stale one.
            _token = result.Success ? result.Result : null;
            return result;
        }

        /// <summary>
        /// Needs a token from MobileLoginAsync; on success the user becomes AppSettings.LocalUser
        /// and is stored in the database.
        /// </summary>
        public static async Task<ServiceResponse<LocalUser>> GetLoggedInUserAsync(UserLogin login)
        {
            // With no token no request is made, and the response keeps Success false with
            // ErrorCode ACCNOTFOUND.
            if (string.IsNullOrEmpty(_token))
                return new ServiceResponse<LocalUser> { ErrorCode = (int)ErrorCode.ACCNOTFOUND };

            var result = await RESTService.CallAsync<LocalUser>(RequestType.GET, WEBMETHOD_LOGGEDINUSER, null, null, new Dictionary<string, string> { { Constants.HTTP_HEADER_AUTHORIZATION, "Bearer " + _token } });
            if (result.Success && result.Result != null)
            {
                // The server's email wins; the typed one fills in only when the server sends none.
                result.Result.Email = result.Result.Email ?? login.Email;
                result.Result.Token = _token;
                AccountData.SaveLocalUser(result.Result);
            }
            else
            {
                // A success with a null user becomes a failure, so Success true always comes with
                // a Result.
                result.Success = false;
            }
            return result;
        }

        public static async Task MobileLogoffAsync()
        {
            // The logoff reply is not checked.
            if (AppSettings.LocalUser != null)
                await RESTService.CallAsync<bool>(RequestType.POST, WEBMETHOD_MOBILELOGOFF);
            _token = null;
        }
    }
}
