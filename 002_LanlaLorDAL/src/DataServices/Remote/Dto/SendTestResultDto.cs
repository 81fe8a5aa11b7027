/*
 * Carries only the AttemptId of a test attempt.
 */
using System.ComponentModel.DataAnnotations;

namespace LanlaLor.DAL.DataServices.Remote.Dto
{
    public class SendTestResultDto
    {
        public int AttemptId { get; set; }
    }
}
