/*
 * Holds an uploaded file's id, file name, title, path and hash as plain settable properties.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class UploadedFilesFullInfoDto
    {
        public int Id { get; set; }
        public string FileName { get; set; }
        public string Title { get; set; }
        public string Path { get; set; }
        public string Hash { get; set; }
    }
}
