/*
 * Holds only a Link string for an education material.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class EducationMaterialInfoObject
    {
        public string Link { get; set; }
    }
}
