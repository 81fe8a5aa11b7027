/*
 * Like and dislike counts, plus UserSet as a nullable bool that may be unset.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class LikeObject
    {
        public bool? UserSet { get; set; }

        public int Likes { get; set; }

        public int Dislikes { get; set; }
    }
}
