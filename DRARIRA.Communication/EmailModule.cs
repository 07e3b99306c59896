using System.Diagnostics;
using System.Threading;
using System.Net.Mail;

namespace DRARIRA.Communication
{
    public class EmailModule
    {
        /// <summary>
        /// Sends a status email with the given subject and body on a background thread
        /// </summary>
        /// <param name="subject">A string of the subject of the email</param>
        /// <param name="message">A string of the body of the email</param>
        /// <returns>None</returns>
        public static void SendStatusEmail(string subject, string message)
        {
            // The thread is started and never joined, so this method returns before the mail is
            // sent and the caller cannot see whether Send succeeded.
            new Thread(() =>
            {
                // No port is given, so SmtpClient's default port applies.
                SmtpClient client = new SmtpClient("mail.example");
                MailMessage email = new MailMessage();
                email.From = new MailAddress("server@fountain-server.example", "Fountain Server");
                // Plain text, so any markup in message arrives as literal characters.
                email.IsBodyHtml = false;
                email.Subject = subject;
                email.To.Add("status@fountain.example");
                email.Body = message;
                try
                {
                    client.Send(email);
                }
                catch (SmtpException ex)
                {
                    // Nothing waits for this thread, so a failed send is logged here rather than
                    // thrown, which would end the whole process.
                    new EventLogWriter("Fountain Control System").WriteToLog(EventLogEntryType.Error,
                        "The following exception occured while sending a status e-mail:\n\n" + ex.ToString());
                }
                email.Dispose();
                client.Dispose();
            }).Start();
        }
    }
}
