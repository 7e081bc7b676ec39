/*
 * Carries a user id and the new password to set for it.
 */
namespace WelteLin.ViewModels
{
    public class updatePasswordViewModel
    {
        public int userID { get; set; }
        public string newPassword { get; set; }
    }
}
