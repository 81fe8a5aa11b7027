/*
 * Carries a single Uuid string, the only value this type holds.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class ChunkUploadNewFileObject
    {
        public string Uuid { get; set; }
    }
}
