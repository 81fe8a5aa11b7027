/*
 * Short coach record with an identifier, a name and both full and preview photo paths.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class CoachDto
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string PhotoPath { get; set; }

        public string PreviewPhotoPath { get; set; }
    }
}
