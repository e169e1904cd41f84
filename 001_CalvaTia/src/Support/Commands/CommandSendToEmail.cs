/*
 * Opens a mail dialog addressed to one To recipient, with the stored subject, an empty body and
 * whatever Attachments returns. Subclasses override Attachments to add files; the default adds
 * none.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Web;

namespace CalvaTia.Support.Commands
{
  public class CommandSendToEmail : CommandCustomBase
  {
    public CommandSendToEmail(Container container, string recipient, LocalizedText displayName, LocalizedText subject, IconId icon) : base(container, icon)
    {
      Recipient = recipient;
      DisplayName = displayName;
      Subject = subject;
    }

    protected virtual IEnumerable<MailAttachment> Attachments()
    {
      return Enumerable.Empty<MailAttachment>();
    }

    protected override void ExecuteCore(object value)
    {
      // DisplayName and Subject are turned into strings only here, so each dialog uses their text
      // as it stands at execution time.
      new SendMapiEmail(new MailRecipient(Recipient, DisplayName.ToString(), MailRecipientType.To).ToScalarArray(), Subject.ToString(), string.Empty, Attachments()).ShowDialog();
    }

    public string Recipient { get; set; }

    public LocalizedText DisplayName { get; set; }

    public LocalizedText Subject { get; }
  }
}
