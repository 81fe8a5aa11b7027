/*
 * A named test holding its QuestionDto sequence; TestDto wraps it with an id.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class TestModelDto
    {
        public string Name { get; set; }
        public IEnumerable<QuestionDto> Questions { get; set; }
    }
}
