// Stand-in for the EWS Managed API and the Exchange server: the server of a mail domain
// is the folder of that name under the working directory, and sent mail lands there as .eml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum ExchangeVersion { Exchange2007_SP1 }

    public enum TraceFlags { All }

    public class ExchangeService
    {
        public ExchangeService(ExchangeVersion version) { }
        //凭据只保存，不验证
        public NetworkCredential Credentials { get; set; }
        public bool TraceEnabled { get; set; }
        public TraceFlags TraceFlags { get; set; }
        public Uri Url { get; set; }
        public string Mailbox { get; set; }

        //邮箱域名对应的文件夹即为服务器
        public void AutodiscoverUrl(string emailAddress)
        {
            Mailbox = emailAddress;
            // EWS AutodiscoverUrl looks up the server endpoint through the Autodiscover service.
            // This stub makes no lookup, sets Mailbox, and throws if the address has no '@'.
            Url = new Uri(Path.GetFullPath(emailAddress.Split('@')[1]));
            Trace("Autodiscover " + emailAddress + ": " + Url);
        }

        public void Trace(string line)
        {
            if (TraceEnabled)
            {
                Console.WriteLine(line);
            }
        }
    }

    public class MessageBody
    {
        public MessageBody(string text) { Text = text; }
        public string Text { get; set; }
    }

    public class EmailMessage
    {
        private ExchangeService service;
        private MailMessage message;
        public EmailMessage(ExchangeService service) { this.service = service; }
        public string Subject { get; set; }
        public MessageBody Body { get; set; }
        public List<string> ToRecipients { get; } = new List<string>();

        public void Save()
        {
            // In EWS, Save stores a draft on the server. Here it only builds a local MailMessage,
            // so Send fails with a null message unless Save came first.
            message = new MailMessage { From = new MailAddress(service.Mailbox), Subject = Subject, Body = Body.Text, IsBodyHtml = true };
            foreach (string address in ToRecipients)
            {
                message.To.Add(address);
            }
            service.Trace("Save: " + Subject);
        }

        //以.eml文件投递到服务器文件夹
        public void Send()
        {
            SmtpClient client = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = service.Url.LocalPath };
            client.Send(message);
            service.Trace("Send to " + message.To);
        }
    }
}
