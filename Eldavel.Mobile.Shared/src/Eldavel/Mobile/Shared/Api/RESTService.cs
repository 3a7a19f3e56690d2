/*
 * Sends one HTTP request to the web API for each CallAsync and wraps the outcome in
 * ServiceResponse<T>. The URL joins the base address (the server argument or the configured
 * ApiUrl) and the method path with exactly one slash. Caller headers are added first, and the
 * stored token goes on as a Bearer header only when none was given. A 2xx body is deserialized
 * with Json.NET, an error status has TryParseErrorCode read the server's code, and an exception is
 * logged and leaves the preset failure code.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Eldavel.Mobile.Shared.Api.Base;
using Eldavel.Mobile.Shared.Logging;
using Eldavel.Mobile.Shared.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Eldavel.Mobile.Shared.Api
{
    /// <summary>
    /// Calls the web API. Every call carries the signed-in user's bearer token unless the caller
    /// passes its own Authorization header. A non-2xx answer with {"ErrorCode": n} gives
    /// ErrorCode n; any other failure gives ErrorCode.WEBREQUESTFAILED.
    /// </summary>
    public static class RESTService
    {
        /// <summary>
        /// A single client shared by every call; per-call settings go on each HttpRequestMessage,
        /// not on the client, so concurrent calls don't disturb each other.
        /// </summary>
        static readonly HttpClient _client = new HttpClient();

        public static async Task<ServiceResponse<T>> CallAsync<T>(RequestType type, string webMethod, HttpContent content = null, string server = null, Dictionary<string, string> headers = null)
        {
            // Preset to the failure code, which stays whenever the success branch is not reached
            // and no code is parsed, including after an exception.
            var response = new ServiceResponse<T> { ErrorCode = (int)ErrorCode.WEBREQUESTFAILED };
            try
            {
                var baseUrl = string.IsNullOrEmpty(server) ? AppSettings.AppSpecificConfig.ApiUrl : server;
                // The trims keep exactly one slash at the join, e.g. base "api/" and method
                // "/tasks" give "api/tasks".
                var request = new HttpRequestMessage(new HttpMethod(type.ToString()), baseUrl.TrimEnd('/') + "/" + webMethod.TrimStart('/')) { Content = content };

                if (headers != null)
                    foreach (var header in headers)
                        request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                if (!request.Headers.Contains(Constants.HTTP_HEADER_AUTHORIZATION) && !string.IsNullOrEmpty(AppSettings.LocalUser?.Token))
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", AppSettings.LocalUser.Token);

                // ConfigureAwait(false) lets the rest run off the calling thread, so UI work on
                // the result has to return to the UI thread itself.
                using (var reply = await _client.SendAsync(request).ConfigureAwait(false))
                {
                    var body = await reply.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (reply.IsSuccessStatusCode)
                    {
                        // An empty 2xx body gives default(T) with Success true, the same as a body
                        // that deserializes to null.
                        response.Result = string.IsNullOrWhiteSpace(body) ? default(T) : JsonConvert.DeserializeObject<T>(body);
                        response.Success = true;
                        response.ErrorCode = 0;
                    }
                    else
                    {
                        var code = TryParseErrorCode(body);
                        if (code != null)
                            response.ErrorCode = code.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(nameof(RESTService), nameof(CallAsync), webMethod + ": " + ex.Message, ex, ex.StackTrace, true, true);
            }
            return response;
        }

        static int? TryParseErrorCode(string body)
        {
            try
            {
                // Parse throws JsonReaderException, a JsonException, for an empty body or one that
                // is not a JSON object, which gives null; a missing ErrorCode key gives null
                // through ?.
                return JObject.Parse(body)["ErrorCode"]?.Value<int>();
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
