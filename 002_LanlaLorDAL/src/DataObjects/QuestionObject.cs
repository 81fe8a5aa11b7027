/*
 * A test question with its text, answer choices, test name and a flag for multiple right choices.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataObjects
{
    public class QuestionObject
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public List<AnswerChoiceObject> AnswerChoices { get; set; }
        public bool MultipleRightChoices { get; set; }
        /// <summary>
        /// Starts empty, while AnswerChoices starts as null; SelectedAnswer is a separate string.
        /// </summary>
        public List<int> MultipleAnswer { get; set; } = new List<int>();
        public string TestName { get; set; }

        public string SelectedAnswer { get; set; }
    }
}
