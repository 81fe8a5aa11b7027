/*
 * Holds one test question: its text, its AnswerChoiceDto options, a MultipleRightChoices flag and
 * the test name; TestModelDto lists these.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class QuestionDto
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public IEnumerable<AnswerChoiceDto> AnswerChoices { get; set; }
        public bool MultipleRightChoices { get; set; }
        public string TestName { get; set; }
    }
}
