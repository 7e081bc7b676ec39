/*
 * A mail to send: recipient addresses, subject, plain text body, and one display name used for
 * every recipient.
 */
namespace EmailService
{
    public class Message
    {
        public string[] To { get; set; }
        public string Subject { get; set; }
        public string Content { get; set; }
        public string Name { get; set; }

        public Message(string[] to, string subject, string content, string name)
        {
            To = to;
            Subject = subject;
            Content = content;
            Name = name;
        }
    }
}
