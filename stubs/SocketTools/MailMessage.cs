// STAND-IN: message composing component (see SocketComponent.cs); builds a System.Net.Mail message.
using System;

namespace SocketTools.MailMessage
{
    public class MailMessage : SocketComponent
    {
        public string From = "";
        public string To = "";
        public string Subject = "";
        public string Attachment = "";

        internal System.Net.Mail.MailMessage Compose()
        {
            CheckInitialized();
            System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage(From, To, Subject, "");
            if (Attachment != "")
                message.Attachments.Add(new System.Net.Mail.Attachment(Attachment));
            return message;
        }
    }
}
