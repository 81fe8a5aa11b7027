/*
 * Carries only the attempt identifier tied to a sent test result.
 */
namespace LanlaLor.DAL.DataObjects
{
    public class SendTestResultObject
    {
        public int AttemptId { get; set; }
    }
}
