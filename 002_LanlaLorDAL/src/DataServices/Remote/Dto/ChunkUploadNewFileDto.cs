/*
 * Carries a single string identifier, Uuid, for a chunked upload.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class ChunkUploadNewFileDto
    {
        public string Uuid { get; set; }
    }
}
