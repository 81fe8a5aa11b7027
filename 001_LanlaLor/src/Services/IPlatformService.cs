/*
 * Contract for platform file operations: open a file externally, check that it exists, and map a
 * URL to a path.
 */
using System.Threading.Tasks;

namespace LanlaLor.Services
{
    public interface IPlatformService
    {
        Task<bool> OpenFileInExternalAppAsync(string fileDestinationPathName);
        Task<bool> FileExists(string url);
        Task<string> FileGetPathByUrl(string url);
    }
}
