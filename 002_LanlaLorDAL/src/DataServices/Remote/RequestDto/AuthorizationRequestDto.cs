/*
 * Credentials for a token request.
 */
namespace LanlaLor.DAL.DataServices.Remote.RequestDto
{
    public class AuthorizationRequestDto
    {
        public string Username { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Defaults to "password", the OAuth 2.0 password grant value, so callers only need to set
        /// the username and password.
        /// </summary>
        public string Grant_type { get; set; } = "password";
    }
}
