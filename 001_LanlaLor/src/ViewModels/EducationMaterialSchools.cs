namespace LanlaLor.ViewModels
{
    /// <summary>
    /// One entry of the school type picker on the education materials page.
    /// </summary>
    public class EducationMaterialSchools
    {
        public EducationMaterialSchools(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }
        public string Name { get; }
    }
}
