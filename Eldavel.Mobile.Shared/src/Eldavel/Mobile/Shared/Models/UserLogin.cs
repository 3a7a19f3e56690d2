/*
 * Sign-in credentials: an email address and a password.
 */
namespace Eldavel.Mobile.Shared.Models
{
    public class UserLogin
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
