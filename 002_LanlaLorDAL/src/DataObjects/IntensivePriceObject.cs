/*
 * An integer Id paired with a Name.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class IntensivePriceObject
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
