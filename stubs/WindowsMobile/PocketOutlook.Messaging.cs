// Stand-in for Microsoft.WindowsMobile.PocketOutlook (messaging part): EmailAccountCollection,
// EmailAccount, EmailMessage, Recipient, Attachment, SmsMessage. Only the members the Express code calls.
// Nothing leaves the machine: each message sent is appended to outbox.txt in the application folder.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.WindowsMobile.PocketOutlook
{
    /// <summary>
    /// The device's e-mail accounts: the one account every Windows Mobile device has set up.
    /// </summary>
    public class EmailAccountCollection : IEnumerable
    {
        private readonly List<EmailAccount> accounts = new List<EmailAccount>();

        internal EmailAccountCollection()
        {
            accounts.Add(new EmailAccount("Outlook E-mail", "ActiveSync"));
        }

        /// <summary>
        /// The account with that name, or null when the device has none by that name.
        /// </summary>
        public EmailAccount this[string name]
        {
            get { return accounts.Find(delegate(EmailAccount a) { return a.Name == name; }); }
        }

        public IEnumerator GetEnumerator()
        {
            return accounts.GetEnumerator();
        }
    }

    public class EmailAccount
    {
        private readonly string name;
        private readonly string transport;

        internal EmailAccount(string name, string transport)
        {
            this.name = name;
            this.transport = transport;
        }

        public string Name
        {
            get { return name; }
        }

        public string Transport
        {
            get { return transport; }
        }
    }

    public class Recipient
    {
        private readonly string address;

        public Recipient(string address)
        {
            this.address = address;
        }

        internal string Address
        {
            get { return address; }
        }
    }

    public class RecipientCollection : List<Recipient>
    {
    }

    public class Attachment
    {
        private readonly string fileName;

        public Attachment(string fileName)
        {
            this.fileName = fileName;
        }

        internal string FileName
        {
            get { return fileName; }
        }
    }

    public class AttachmentCollection : List<Attachment>
    {
    }

    public class EmailMessage
    {
        private readonly RecipientCollection to = new RecipientCollection();
        private readonly AttachmentCollection attachments = new AttachmentCollection();

        public string Subject { get; set; }

        public string BodyText { get; set; }

        public RecipientCollection To
        {
            get { return to; }
        }

        public AttachmentCollection Attachments
        {
            get { return attachments; }
        }

        /// <summary>
        /// Sends the message through the account: recorded in outbox.txt. A null account throws.
        /// </summary>
        public void Send(EmailAccount account)
        {
            if (account == null)
            {
                throw new ArgumentNullException("account");
            }

            List<string> lines = new List<string>();
            foreach (Recipient r in to)
            {
                lines.Add("To: " + r.Address);
            }
            lines.Add("Subject: " + Subject);
            foreach (Attachment a in attachments)
            {
                lines.Add("Attachment: " + a.FileName);
            }
            lines.Add("Body:");
            lines.Add(BodyText);
            DeviceFiles.Record("E-mail sent via " + account.Name + " (" + account.Transport + ")", lines.ToArray());
        }
    }

    public class SmsMessage
    {
        private readonly string to;

        public SmsMessage(string to, string body)
        {
            this.to = to;
            Body = body;
        }

        public string Body { get; set; }

        public bool RequestDeliveryReport { get; set; }

        /// <summary>
        /// Sends the text message: recorded in outbox.txt.
        /// </summary>
        public void Send()
        {
            DeviceFiles.Record("SMS sent",
                               "To: " + to,
                               "Delivery report requested: " + (RequestDeliveryReport ? "yes" : "no"),
                               "Body:",
                               Body);
        }
    }
}
