/*
 * Holds an intensive price entry's int Id and Name; VideoLessonDetailDto references it.
 */
using System.ComponentModel.DataAnnotations;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class IntensivePriceDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
