/*
 * Wraps a test model together with its identifier.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class TestObject
    {

		public TestModelObject Test { get; set; }
		public int Id { get; set; }

    }
}
