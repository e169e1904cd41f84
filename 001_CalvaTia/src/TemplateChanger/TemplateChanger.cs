/*
 * Registers the template changer. Init adds a toggle command with a 16x16 icon, and each request
 * for document components yields one new TemplateChangerDocument.
 */
using CalvaTia.Common.Commands;
using CalvaTia.TemplateChanger.Models;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;
using System.Collections.Generic;
using MelmeTor.Model.Commands;
using CalvaTia.WindowManagement.Models;
using Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.TemplateChanger
{
  /// <summary>
  /// Component that changes template
  /// </summary>
  public class TemplateChanger : Component
  {
    #region Constructors

    public TemplateChanger(Container container)
      : base(container)
    {
    }

    #endregion Constructors

    #region Methods

    public override void Init()
    {
      base.Init();

      // Commands are added after the base initialisation has run.
      InitCommands();
    }

    public override void InitCommands()
    {
      base.InitCommands();

      // The toggle command is typed on TemplateChangerDocument, the component created below for
      // each document.
      Commands.Add(Container.Factory.Create<CommandToggleComponent<TemplateChangerDocument>>(Container, new IconId("CalvaTia.TemplateChanger.Icons.Button_16x16.png")));
    }

    public override IEnumerable<Component> CreateDocumentComponent(Container parent)
    {
      // The iterator creates a new document component on each enumeration, not once.
      yield return Container.Factory.Create<TemplateChangerDocument>(Container, parent);
    }

    #endregion Methods
  }
}
