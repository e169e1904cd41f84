/*
 * Builds an error message box whose text can include an exception's message, with an optional
 * report button and an OK button. The report button carries the exception to
 * CommandReportAProblem. It is added before OK, and only when an Analytics component exists with
 * analytics enabled.
 */
using System;
using CalvaTia.Analytics;
using CalvaTia.Support.Commands;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI;

namespace CalvaTia.Support.Models
{
  public class ErrorMessageBoxModel : MessageBoxModel
  {
    public ErrorMessageBoxModel(Container container, LocalizedText title, LocalizedText message) : this(container, title, message, null) { }

    public ErrorMessageBoxModel(Container container, LocalizedText title, LocalizedText message, Exception ex) : base(container, PreformatTitle(title, ex), PreformatMessage(message, ex), null, new CommandBase[0])
    {
      var analytics = container.ComponentByType<Analytics.Analytics>();

      if (analytics != null && analytics.AnalyticsEnabled.Value)
      {
        PrepareAndAddCommand(Container.Factory.Create<CommandReportAProblem>(container, ex));
      }

      PrepareAndAddCommand(Container.Factory.CreateCallback(container, () => {}, CommandCaption(Button.OK)));
    }

    public static string PreformatTitle(LocalizedText title, Exception ex)
    {
      return title.ToString();
    }

    public static string PreformatMessage(LocalizedText message, Exception ex)
    {
      var msg = message.ToString();

      if(Utils.IsNotNull(ex))
      {
        // For example, the message Save failed and the exception Disk full give Save failed, a
        // blank line, then Disk full.
        msg += ("\n\n" + ex.Message);
      }

      return msg;
    }
  }
}
