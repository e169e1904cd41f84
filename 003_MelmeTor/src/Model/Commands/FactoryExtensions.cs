/*
 * Wraps object creation in Factory calls. Each helper passes its arguments to factory.Create<T> in
 * the order a constructor of T expects. For example, CreateOnOff passes container, isCheckedFunc,
 * setIsCheckedFunc and text, matching the CommandOnOff constructor with those parameters. Creation
 * therefore goes through the Factory, where Configurators listen to ObjectCreated.
 */
using System;
using MelmeTor.Application.Localization;

namespace MelmeTor.Model.Commands
{
  // factory extensions which are used for producing testable code
  public static class FactoryExtensions
  {
    public static CommandBase CreateCallback(this Factory factory, Container container, Action cmd, LocalizedText displayName)
    {
      return factory.Create<CommandCallback>(container, cmd, displayName);
    }
    
    /// <summary>
    /// Same as the three-argument form, with the predicate passed before the display name.
    /// </summary>
    public static CommandBase CreateCallback(this Factory factory, Container container, Action cmd, Predicate<object> available, LocalizedText displayName)
    {
      return factory.Create<CommandCallback>(container, cmd, available, displayName);
    }
    
    /// <summary>
    /// Passes the predicate before the text, while the overload below passes IconId.Empty after the
    /// text; each order must match its own CommandHyperlink constructor.
    /// </summary>
    public static CommandBase CreateHyperlink(this Factory factory, Container container, string url, Predicate<object> available, LocalizedText text)
    {
      return factory.Create<CommandHyperlink>(container, url, available, text);
    }
    
    public static CommandBase CreateHyperlink(this Factory factory, Container container, string url, LocalizedText text)
    {
      return factory.Create<CommandHyperlink>(container, url, text, IconId.Empty);
    }
    
    public static CommandOnOff CreateOnOff(this Factory factory, Container container, Func<bool> isCheckedFunc, Action<bool> setIsCheckedFunc, LocalizedText text)
    {
      return factory.Create<CommandOnOff>(container, isCheckedFunc, setIsCheckedFunc, text);
    }
    
    /// <summary>
    /// Forwards the predicate, so CanExecute of the result is decided by it.
    /// </summary>
    public static CommandOnOff CreateOnOff(this Factory factory, Container container, Func<bool> isCheckedFunc, Action<bool> setIsCheckedFunc, Predicate<object> available, LocalizedText text)
    {
      return factory.Create<CommandOnOff>(container, isCheckedFunc, setIsCheckedFunc, available, text);
    }
    
    /// <summary>
    /// Adapts a DocObj&lt;bool&gt; to the delegate overload. The lambdas capture the model, so
    /// reading IsChecked reads model.Value and setting it writes model.Value.
    /// </summary>
    public static CommandOnOff CreateOnOff(this Factory factory, Container container, DocObj<bool> model, LocalizedText text)
    {
      return factory.CreateOnOff(container, () => model.Value, value => model.Value = value, text);
    }
    
    /// <summary>
    /// sortEntries is forwarded unchanged to the CommandDocObjChooser&lt;T&gt; constructor.
    /// </summary>
    public static CommandDocObjChooser<T> CreateDocObjChooser<T>(this Factory factory, Container container, DocObjChooser<T> items, LocalizedText text, bool sortEntries)
    {
      return factory.Create<CommandDocObjChooser<T>>(container, items, text, sortEntries);
    }
  }
}
