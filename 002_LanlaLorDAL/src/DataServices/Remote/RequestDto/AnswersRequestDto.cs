/*
 * Submits test answers keyed by string, with integer values in MultipleAnswers and string values
 * in SingleAnswers.
 */
using System.Collections.Generic;

namespace LanlaLor.DAL.DataServices.Remote.RequestDto
{
    public class AnswersRequestDto
    {
        public int TestId { get; set; }

        public Dictionary<string, int> MultipleAnswers { get; set; }

        public Dictionary<string, string> SingleAnswers { get; set; }
    }
}
