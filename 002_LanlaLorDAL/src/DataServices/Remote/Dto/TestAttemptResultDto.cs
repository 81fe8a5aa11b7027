/*
 * Holds RightAnswers and TotalQuestions as ints; dividing them directly truncates, so 7/10 gives
 * 0.
 */
using System.ComponentModel.DataAnnotations;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class TestAttemptResultDto
    {
        public int AttemptId { get; set; }
        public string TestName { get; set; }
        public int RightAnswers { get; set; }
        public int TotalQuestions { get; set; }
    }
}
