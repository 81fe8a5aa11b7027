/*
 * Contact details of one delegate. SelectionRequestDto sends a list of these alongside the player.
 */
namespace LanlaLor.DAL.DataServices.Remote.RequestDto.Selection
{
    public class DelegateRequestDto
    {
        public string Name { get; set; }

        public string Phone { get; set; }
        public string Email { get; set; }
        public string WorkPlace { get; set; }
        public string Role { get; set; }
    }
}
