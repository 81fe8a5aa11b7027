/*
 * Pairs a slide's text with the path to its image.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class SlideObject
    {
		public string Text { get; set; }
		public string PathToImage { get; set; }
    }
}
