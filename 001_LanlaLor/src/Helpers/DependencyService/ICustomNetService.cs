/*
 * Contract for implementations that supply an HttpClientHandler, the handler type HttpClient runs
 * on.
 */
using System.Net.Http;

namespace LanlaLor.Helpers.DependencyService
{
    public interface ICustomNetService
    {
        HttpClientHandler GetHttpClientHandler();
    }
}
