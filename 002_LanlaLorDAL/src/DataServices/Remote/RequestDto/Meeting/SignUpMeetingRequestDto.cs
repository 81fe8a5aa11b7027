/*
 * Pairs a meeting identifier with the child being signed up.
 */
namespace LanlaLor.DAL.DataServices.Remote.RequestDto.Meeting
{
    public class SignUpMeetingRequestDto
    {
        public int Id { get; set; }

        public int ChildId { get; set; }
    }
}
