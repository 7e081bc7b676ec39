/*
 * Settings that EmailSender reads: sender address and display name, SMTP server and port, and
 * optional credentials.
 */
namespace EmailService
{
    public class EmailConfiguration
    {
        public string From { get; set; }
        public string DisplayName { get; set; }
        public string SmtpServer { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
