/*
 * On configure, queues a MessageFullSlideProof onto the Limitations display with a primary link
 * built from Company. On unconfigure, removes every message of that type from the display.
 */
using System.Linq;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using CalvaTia.Limitations;
using CalvaTia.Limitations.Messages;

namespace CalvaTia.Configuration.Configurators
{
  public class AddFullSlideProofMessage : BaseConfigurator<Limitations.Limitations>
  {
    public string Company { get; private set; }

    public string FollowUpConfiguration { get; set; }

    public AddFullSlideProofMessage(string company, string followUpConfiguration)
    {
      Company = company;
      FollowUpConfiguration = followUpConfiguration;
    }

    protected override void ConfigureImpl(Container container, Limitations.Limitations target)
    {
      // The message is built inside the callback passed to the base class's Delay rather than
      // directly in ConfigureImpl.
      Delay(container, () =>
                         {
                           var message = new MessageFullSlideProof(container, Company, FollowUpConfiguration);
                           message.LinkButtonPrimary.Value = string.Format(@"http://www.vendor.example/slide-proof/editions/get?utm_source=edition={0}&utm_medium=forcedinstall&utm_campaign=warning", Company);
                           container.ComponentByType<Limitations.Limitations>().UiHub.Display.AddMessage(message);
                         });
    }

    protected override void UnconfigureImpl(Container container)
    {
      var messages = container.ComponentByType<Limitations.Limitations>().UiHub.Display.Messages;
      // ToArray takes a snapshot, so removing from messages does not disturb the loop's
      // enumeration.
      foreach (var message in messages.OfType<MessageFullSlideProof>().ToArray())
      {
        messages.Remove(message);
      }
    }
  }
}
