/*
 * The sending contract that EmailSender fulfils with MailKit.
 */
namespace EmailService
{
    public interface IEmailSender
    {
        void SendEmail(Message message);
    }
}
