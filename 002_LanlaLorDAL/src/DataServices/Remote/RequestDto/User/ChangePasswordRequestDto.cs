/*
 * Old and new password pair sent for a password change.
 */
namespace LanlaLor.DAL.DataServices.Remote.RequestDto.User
{
    public class ChangePasswordRequestDto
    {
        public string Old { get; set; }

        public string New { get; set; }
    }
}
