/*
 * Pairs slide text with a path to its image.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class SlideDto
    {
        public string Text { get; set; }
        public string PathToImage { get; set; }
    }
}
