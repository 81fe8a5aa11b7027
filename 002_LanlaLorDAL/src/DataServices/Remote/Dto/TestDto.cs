/*
 * Wraps a TestModelDto together with an int Id.
 */
using System.ComponentModel.DataAnnotations;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class TestDto
    {
        public TestModelDto Test { get; set; }
        public int Id { get; set; }
    }
}
