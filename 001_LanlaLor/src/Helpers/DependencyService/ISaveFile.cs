/*
 * Contract that saves an in-memory stream under a content type and reports success.
 */
using System.IO;
using System.Threading.Tasks;

namespace LanlaLor.Helpers.DependencyService
{
    public interface ISaveFile
    {
        Task<bool> Save(MemoryStream fileStream, string contentType);
    }
}
