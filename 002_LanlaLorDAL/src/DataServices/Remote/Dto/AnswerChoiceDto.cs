/*
 * One answer option, made of its display text and a numeric identifier.
 */
namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class AnswerChoiceDto
    {
        public string Text { get; set; }

        public int Id { get; set; }
    }
}
