namespace LanlaLor.DAL
{
    /// <summary>
    /// Result of a server request without data.
    /// </summary>
    public class RequestResult : IRequestResult
    {
        public RequestResult(RequestStatus status, string message)
        {
            Status = status;
            Message = message;
        }

        public RequestStatus Status { get; }
        public string Message { get; }
    }

    /// <summary>
    /// Result of a server request with the converted data; Data may be set with a failed status.
    /// </summary>
    public class RequestResult<T> : RequestResult
    {
        public RequestResult(T data, RequestStatus status, string message) : base(status, message)
        {
            Data = data;
        }

        public T Data { get; }
    }
}
