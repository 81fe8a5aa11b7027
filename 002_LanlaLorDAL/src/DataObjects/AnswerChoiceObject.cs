/*
 * One answer choice, carrying its own Id and the QuestionId it points to.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class AnswerChoiceObject
    {
        public string Text { get; set; }
        public int Id { get; set; }
        public int QuestionId { get; set; }
    }
}
