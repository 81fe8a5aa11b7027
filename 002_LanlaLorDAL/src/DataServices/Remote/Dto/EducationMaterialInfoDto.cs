/*
 * Wraps a single Link string, with no other fields or logic.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class EducationMaterialInfoDto
    {
        public string Link { get; set; }
    }
}
