/*
 * Switches a StateRegister to forced registration with a built-in email and gives it the fallback
 * address passed at construction.
 */
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using CalvaTia.Limitations.Models;

namespace CalvaTia.Configuration.Configurators
{
  public class ForceRegistrationWithBuiltInEmail : BaseConfigurator<StateRegister>
  {
    public string EmailFallback { get; set; }

    /// <summary>
    /// With this constructor EmailFallback stays null, and that null is what ConfigureImpl hands to
    /// the target.
    /// </summary>
    public ForceRegistrationWithBuiltInEmail()
    {
    }

    public ForceRegistrationWithBuiltInEmail(string emailFallback)
    {
      EmailFallback = emailFallback;
    }

    protected override void ConfigureImpl(Container container, StateRegister target)
    {
      target.ForceRegistrationWithBuiltInEmail = true;
      target.EmailFallback = EmailFallback;
    }

    protected override void UnconfigureImpl(Container container)
    {
    }
  }
}
