namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    /// <summary>
    /// A skill; SchoolType is kept untyped, as the server sends it.
    /// </summary>
    public class SkillDto
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string ShortTitle { get; set; }
        public string ForSchoolType { get; set; }
        public object SchoolType { get; set; }
    }
}
