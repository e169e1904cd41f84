/*
 * Registers the color palette feature. Init adds a toggle command bound to Alt+F9. The component
 * creates one ColorsDocument for each document context and one settings node. A boolean preference
 * is keyed by the class name plus ".IsOpenWithNewPresentation" and defaults to true. Every
 * document component is given this same DocObj instance.
 */
using System.Collections.Generic;
using MelmeTor.Model;
using MelmeTor.Os;
using CalvaTia.Colors.Commands;
using CalvaTia.Colors.Models;
using CalvaTia.PptApi;
using CalvaTia.Settings;

namespace CalvaTia.Colors
{
  public partial class Colors : Component
  {
    public Colors(Container container) : base(container)
    {
      IsOpenWithNewPresentation = DocFactory.CreatePref(Container, string.Format("{0}.IsOpenWithNewPresentation", GetType().Name), true);
    }

    public override void Init()
    {
      base.Init();

      InitCommands();
    }

    public override void InitCommands()
    {
      base.InitCommands();

      Commands.Add(Container.Factory.Create<CommandToggleColors>(Container, new Hotkey(Modifiers.Alt, Keys.F9)));
    }

    public override IEnumerable<Component> CreateDocumentComponent(Container parent)
    {
      // The parent is cast to WindowContext, so calling this with any other container throws
      // InvalidCastException.
      return new[] {new ColorsDocument(parent, (WindowManagement.Models.WindowContext)parent, IsOpenWithNewPresentation) {Colors = this}};
    }

    public override IEnumerable<TreeNode> CreateSettings()
    {
      return new[] {new ColorsSettings(Container) {Colors = this}};
    }

    public DocObj<bool> IsOpenWithNewPresentation { get; set; }
    [Inject] public Settings.Settings Settings { get; set; }
  }
}
