/*
 * Scores one test attempt as right answers out of total questions.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class TestAttemptResultObject
    {
        public int AttemptId { get; set; }
		public string TestName { get; set; }
		public int RightAnswers { get; set; }
		public int TotalQuestions { get; set; }
    }
}
