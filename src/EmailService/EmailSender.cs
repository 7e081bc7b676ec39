/*
 * Builds a plain-text MIME message from a Message and sends it over SMTP with MailKit. The sender
 * address, server, port and credentials come from the EmailConfiguration given at construction.
 * Each call opens, uses and closes a connection of its own.
 */
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;

namespace EmailService
{
    public class EmailSender : IEmailSender
    {
        private readonly EmailConfiguration _emailConfig;

        public EmailSender(EmailConfiguration emailConfig)
        {
            _emailConfig = emailConfig;
        }

        public void SendEmail(Message message)
        {
            var emailMessage = new MimeMessage();
            emailMessage.From.Add(new MailboxAddress(_emailConfig.DisplayName, _emailConfig.From));
            foreach (var to in message.To)
            {
                // Every recipient gets the same display name, message.Name, whatever its address.
                emailMessage.To.Add(new MailboxAddress(message.Name, to));
            }
            emailMessage.Subject = message.Subject;
            emailMessage.Body = new TextPart(MimeKit.Text.TextFormat.Plain) { Text = message.Content };

            using (var client = new SmtpClient())
            {
                client.Connect(_emailConfig.SmtpServer, _emailConfig.Port, SecureSocketOptions.Auto);
                // With no user name configured, the mail is sent without authenticating.
                if (!string.IsNullOrEmpty(_emailConfig.UserName))
                {
                    client.Authenticate(_emailConfig.UserName, _emailConfig.Password);
                }
                client.Send(emailMessage);
                client.Disconnect(true);
            }
        }
    }
}
