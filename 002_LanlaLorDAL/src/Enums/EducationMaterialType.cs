/*
 * Kinds of education material, 0 to 3; every kind except File also has an alias.
 */
namespace LanlaLor.DAL.Enums
{
    public enum EducationMaterialType
    {
        File = 0,
        Page = 1,
        Video = 2,
        Slider = 3,

        // Aliases the app uses.
        Slide = Slider,
        YouTube = Video,
        Article = Page
    }
}
