using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelmeTor.Logging;
using MelmeTor.Os;

namespace MelmeTor.Web
{
    public enum MailRecipientType
    {
        To = 1
    }

    public class MailRecipient
    {
        public MailRecipient(string address, string displayName, MailRecipientType type)
        {
            Address = address;
            DisplayName = displayName;
            Type = type;
        }

        public string Address { get; private set; }

        public string DisplayName { get; private set; }

        public MailRecipientType Type { get; private set; }
    }

    public class MailAttachment
    {
        public MailAttachment(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }

    /// <summary>
    /// Hands a new message to the system's mail program as a mailto: link. A mailto: link carries
    /// no files, so the body names the attachments' paths for the user to attach.
    /// </summary>
    public class SendMapiEmail
    {
        public static readonly string MAILTO = "mailto:";

        public SendMapiEmail(IEnumerable<MailRecipient> recipients, string subject, string body, IEnumerable<MailAttachment> attachments)
        {
            Recipients = recipients.ToArray();
            Subject = subject ?? string.Empty;
            Body = body ?? string.Empty;
            Attachments = attachments.ToArray();
        }

        public MailRecipient[] Recipients { get; private set; }

        public string Subject { get; private set; }

        public string Body { get; private set; }

        public MailAttachment[] Attachments { get; private set; }

        /// <summary>
        /// Example: to a@b.c, subject "Log", one attachment C:\x.zip gives
        /// "mailto:a@b.c?subject=Log&amp;body=C%3A%5Cx.zip".
        /// </summary>
        public string ToMailtoLink()
        {
            // Recipients given as "mailto:address" lose the prefix, so both forms work.
            var to = string.Join(",", Recipients.Select(a => (a.Address.StartsWith(MAILTO, StringComparison.OrdinalIgnoreCase) ? a.Address.Substring(MAILTO.Length) : a.Address).Trim()));

            var body = new StringBuilder(Body);
            foreach (var attachment in Attachments)
            {
                if (body.Length > 0)
                    body.Append("\r\n");
                body.Append(attachment.Path);
            }

            var query = new List<string>();
            if (Subject.Length > 0)
                query.Add("subject=" + Uri.EscapeDataString(Subject));
            if (body.Length > 0)
                query.Add("body=" + Uri.EscapeDataString(body.ToString()));

            return MAILTO + to + (query.Count > 0 ? "?" + string.Join("&", query) : string.Empty);
        }

        /// <summary>
        /// Opens the message in the system's mail program; when none starts, the link is logged.
        /// </summary>
        public void ShowDialog()
        {
            var link = ToMailtoLink();
            if (!new ProcessStarter().RunSafe(link))
                Logger.Info("No mail program took the message: {0}", link);
        }
    }
}
