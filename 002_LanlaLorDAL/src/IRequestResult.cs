namespace LanlaLor.DAL
{
    /// <summary>
    /// Result of a server request: a status code and a message.
    /// </summary>
    public interface IRequestResult
    {
        string Message { get; }
        RequestStatus Status { get; }
    }

    /// <summary>
    /// Values up to 503 mirror HTTP codes; 1001 and higher are client-side states.
    /// </summary>
    public enum RequestStatus
    {
        /// <summary>
        /// Unknown is zero, so a result with no status set reads as Unknown.
        /// </summary>
        Unknown = 0,
        // Request was successful.
        // System.Net.HttpStatusCode.OK - 200
        Ok = 200,

        // Indicates that the client‘s cached copy is up-to-date; the resource is not re-transmitted.
        // System.Net.HttpStatusCode.NotModified - 304
        NotModified = 304,

        // The request cannot be fulfilled due to bad syntax.
        // System.Net.HttpStatusCode.BadRequest - 400
        BadRequest = 400,

        // Similar to 403 Forbidden, but specifically for use when authentication is required and has failed or has not yet been provided.
        // System.Net.HttpStatusCode.Unauthorized - 401
        Unauthorized = 401,

        // The request was a legal request, but the server is refusing to respond to it.
        // System.Net.HttpStatusCode.Forbidden - 403
        Forbidden = 403,

        // The requested resource could not be found but may be available in the future.
        // System.Net.HttpStatusCode.NotFound - 404
        NotFound = 404,

        // The requested resource is capable of generating only content not acceptable.
        // System.Net.HttpStatusCode.NotAcceptable - 406
        NotAcceptable = 406,

        // Indicates the server trying to process the request, but some condition occurred that is not allowed that prevents the server from performing the request.
        // System.Net.HttpStatusCode.InternalServerError - 500
        InternalServerError = 500,

        // The server is currently unavailable (because it is overloaded or down for maintenance).
        // System.Net.HttpStatusCode.ServiceUnavailable - 503
        ServiceUnavailable = 503,

        // Used when request cancel with CancellationToken.
        Canceled = 1001,

        // Used when request is invalid and not query to EDU server not happend.
        InvalidRequest = 1002,

        // Serialization error. Not valid json-object.
        SerializationError = 1003,
        
        // Запрос корректен, однако у пользователя недостаточно прав для получения запрашиваемого ресурса.
        // HTTP 422
        Unprocessable = 422,
    }
}
