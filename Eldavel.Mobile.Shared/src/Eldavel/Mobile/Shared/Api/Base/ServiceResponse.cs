namespace Eldavel.Mobile.Shared.Api.Base
{
    /// <summary>
    /// The outcome of a web API call: Result on success, otherwise an ErrorCode (the int of
    /// Models.ErrorCode; -1 when the request failed or the server sent no code).
    /// </summary>
    public class ServiceResponse<T>
    {
        public bool Success { get; set; }
        public T Result { get; set; }
        public int ErrorCode { get; set; }

        public static implicit operator ServiceResponse<object>(ServiceResponse<T> response)
        {
            return response == null ? null : new ServiceResponse<object> { Success = response.Success, Result = response.Result, ErrorCode = response.ErrorCode };
        }
    }
}
