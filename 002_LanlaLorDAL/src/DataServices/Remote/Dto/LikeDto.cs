/*
 * Counts likes and dislikes; UserSet is a nullable bool, so it has three states.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class LikeDto
    {
        public bool? UserSet { get; set; }
        public int Likes { get; set; }
        public int Dislikes { get; set; }
    }
}
