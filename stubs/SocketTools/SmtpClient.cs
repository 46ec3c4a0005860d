// STAND-IN: SMTP client component (see SocketComponent.cs); sends through System.Net.Mail.
using System;
using System.Net;

namespace SocketTools.SmtpClient
{
    public class SmtpClient : SocketComponent
    {
        public string HostName = "";
        public int HostPort = 25;
        public bool Secure;
        public string UserName = "";
        public string Password = "";

        public void SendMessage(SocketTools.MailMessage.MailMessage mailMessage)
        {
            CheckInitialized();
            using (System.Net.Mail.MailMessage message = mailMessage.Compose())
            using (System.Net.Mail.SmtpClient client = new System.Net.Mail.SmtpClient(HostName, HostPort))
            {
                client.EnableSsl = Secure;
                if (UserName != "")
                    client.Credentials = new NetworkCredential(UserName, Password);
                client.Send(message);
            }
        }
    }
}
