/*
 * Wraps calls on an API client so each one ends as a RequestResult carrying a status and message
 * instead of throwing. The generic MakeRequest runs the call through InvokeWithRetry and passes
 * the response to the caller's converter. On failure, StatusFromException maps the exception to a
 * RequestStatus, using HTTP status codes through StatusFromCode where it can. Unless checkResult
 * is false, an Unauthorized result fires the callback given to the constructor, and the generic
 * path reports unreadable failures to App Center Crashes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Refit;

namespace LanlaLor.DAL.DataServices.Remote
{
    public class BaseRemoteDataService<TApi>
    {
        private readonly Action _onUnauthorizedEvent;
        /// <summary>
        /// This is the total number of attempts, counting the first one, because InvokeWithRetry
        /// decrements the counter after every attempt.
        /// </summary>
        protected const int RetryCount = 3;
        protected const int RetryDelayMilliseconds = 300;
        private readonly Func<string> _langFunc;

        /// <summary>
        /// This is null when no language function was supplied.
        /// </summary>
        protected string Language => _langFunc?.Invoke();
        protected TApi ApiService { get; }

        public BaseRemoteDataService(TApi apiService, Action onUnauthorizedEvent = null, Func<string> langFunc = null)
        {
            _onUnauthorizedEvent = onUnauthorizedEvent;
            ApiService = apiService;
            _langFunc = langFunc;
        }

        /// <summary>
        /// This overload makes a single attempt with no retry and does not report errors to
        /// Crashes, but it maps the status and checks it for Unauthorized in the same way as the
        /// generic overload.
        /// </summary>
        protected async Task<RequestResult> MakeRequest(Func<Task> loadingTask, CancellationToken cancellationToken, bool checkResult = true)
        {
            try
            {
                await loadingTask().ConfigureAwait(false);
                return new RequestResult(RequestStatus.Ok, null);
            }
            catch (Exception e)
            {
                var res = new RequestResult(StatusFromException(e), e.Message);
                if (checkResult)
                    CheckResult(res);
                return res;
            }
        }

        protected async Task<RequestResult<TData>> MakeRequest<T, TData>(Func<Task<T>> loadingTask,
            Func<T, TData> converter,
            CancellationToken cancellationToken,
            bool checkResult = true) where T : class
        {
            RequestResult<TData> requestResult;
            try
            {
                var response = await InvokeWithRetry(loadingTask, cancellationToken).ConfigureAwait(false);
                TData data = default(TData);
                // A null response skips the converter and leaves data as default(TData), still
                // with status Ok.
                if (response != null)
                    data = converter(response);
                requestResult = new RequestResult<TData>(data, RequestStatus.Ok, null);
            }
            catch (ApiException ae)
            {
                // An API error may carry a body of type T. If that body deserializes and converts,
                // its data is returned together with the error status. If GetContentAs or the
                // converter throws, the original ApiException is tracked instead.
                try
                {
                    var dataObj = ae.GetContentAs<T>();
                    var data = converter(dataObj);
                    requestResult = new RequestResult<TData>(data, StatusFromException(ae), ae.Message);
                }
                catch
                {
                    Crashes.TrackError(ae,
                        new Dictionary<string, string> { { "Method", loadingTask.Method.Name } });
                    requestResult = new RequestResult<TData>(default(TData), StatusFromException(ae), ae.Message);
                }
            }
            catch (Exception e)
            {
                // The inner exception is preferred, so that both the tracked error and the message
                // describe the underlying cause rather than a wrapper.
                Crashes.TrackError(e.InnerException ?? e, new Dictionary<string, string> { { "Method", loadingTask.Method.Name } });
                requestResult = new RequestResult<TData>(default(TData), StatusFromException(e),
                    e.InnerException?.Message ?? e.Message);
            }

            if (checkResult)
                CheckResult(requestResult);
            return requestResult;
        }

        protected async Task<RequestResult<TData>> MakeRequestStruct<T, TData>(Func<Task<T>> loadingTask,
            Func<T, TData> converter,
            CancellationToken cancellationToken,
            bool checkResult = true)
            where T : struct
        {
            await loadingTask().ConfigureAwait(false);
            return default(RequestResult<TData>);
        }

        private void CheckResult(IRequestResult requestResultStatus)
        {
            if (requestResultStatus.Status == RequestStatus.Unauthorized)
                _onUnauthorizedEvent?.Invoke();
        }

        /// <summary>
        /// Trace: when every attempt fails, attempt 1 fails, waits 300 ms and leaves 2 attempts;
        /// attempt 2 leaves 1; attempt 3 waits again and leaves 0. The loop then ends and the last
        /// exception is rethrown after about 900 ms of delays.
        /// </summary>
        private async Task<T> InvokeWithRetry<T>(Func<Task<T>> loadingTask, CancellationToken cancellationToken)
        {
            var result = default(T);
            var retryRemained = RetryCount;
            Exception exception;
            do
            {
                try
                {
                    result = await loadingTask().ConfigureAwait(false);

                    exception = null;
                }
                catch (Exception e)
                {
                    exception = e;
                    // Cancelling the token during this delay makes Task.Delay throw, which leaves
                    // the loop at once and later maps to Canceled.
                    await Task.Delay(RetryDelayMilliseconds, cancellationToken).ConfigureAwait(false);
                }

                retryRemained--;
            } while (exception != null && retryRemained > 0);

            if (exception != null)
                throw exception;
            return result;
        }

        private static RequestStatus StatusFromCode(int code)
        {
            // The number's text is parsed as the enum, so for example code 404 becomes the
            // RequestStatus whose underlying value is 404.
            if (!Enum.TryParse(code.ToString(), out RequestStatus result))
                result = RequestStatus.Unknown;

            return result;
        }

        protected static RequestStatus StatusFromException(Exception exception)
        {
            switch (exception)
            {
                // The cancellation and JSON cases are checked first, so they win before any HTTP
                // code is looked at.
                case null: return RequestStatus.Ok;
                case TaskCanceledException _:
                case OperationCanceledException _:
                    return RequestStatus.Canceled;
                case JsonException _:
                    return RequestStatus.SerializationError;
            }

            return exception is ApiException apiException
                ? StatusFromCode((int) apiException.StatusCode)
                : GetWebExceptionStatus(exception);
            
        }

        private static RequestStatus GetWebExceptionStatus (Exception exception)
        {
            if (!(exception is WebException || exception is HttpRequestException))
                return RequestStatus.Unknown;

            // An HttpRequestException may wrap a WebException. The status code is taken only from
            // that exception's HttpWebResponse, and any case without a response, such as a
            // connection failure, yields Unknown.
            var webException = exception as WebException ?? ((HttpRequestException)exception).InnerException as WebException;
            var response = webException?.Response as HttpWebResponse;
            return response != null ? StatusFromCode((int) response.StatusCode) : RequestStatus.Unknown;
        }
    }
}
