/*
 * Registers the style painter's commands with the rest of the program during start-up. Init runs
 * the base setup, then checks the injected limitations, then adds style and template command types
 * to the library's per-entry-type command lists, and finally builds this component's own commands.
 * Library must be injected before Init, because InjectIntoLibrary reads it directly.
 */
using System.Collections.Generic;
using CalvaTia.Common.Commands;
using CalvaTia.Library.Index;
using CalvaTia.StylePainter.Commands;
using CalvaTia.StylePainter.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.StylePainter
{

  public partial class StylePainter : Component
  {

    [Inject]
    public Limitations.Limitations Limitations { get; set; }

    [Inject]
    public Library.Library Library { get; set; }

    public StylePainter(Container container) : base(container) {}

    public override void Init()
    {
      base.Init();

      PrepareLimitations();
      InjectIntoLibrary();
      InitCommands();
    }

    public void PrepareLimitations()
    {
      Utils.IsNotNull(Limitations);
    }

    public void InjectIntoLibrary()
    {
      // InsertRange at index 0 puts the four style commands ahead of any already registered for
      // style entries and keeps their listed order. Each call inserts them again.
      Library.IndexEntryCommandFactory[IndexEntryType.Style].
        InsertRange(0, new[]
      {
        typeof(CommandApplyStyleToSelection),
        typeof(CommandApplyStyleToSimilar),
        typeof(CommandApplyStyleToPresentation),
        typeof(CommandApplyStyleguideToPresentation)
      });

      Library.IndexEntryCommandFactory[IndexEntryType.Template].Add(typeof(CommandLoadStyles));
      Library.IndexEntryCommandFactory[IndexEntryType.Template].Add(typeof(CommandLoadStylesKeepSourceFormatting));
    }

    public override void InitCommands()
    {
      base.InitCommands();

      Commands.Add(Container.Factory.Create<CommandToggleCreateStyleDocument>(Container));
      Commands.Add(Container.Factory.Create<CommandToggleComponent<StylesDocument>>(Container, new IconId(Icons.BrushPaint)));
    }

    public override IEnumerable<Component> CreateDocumentComponent(Container parent)
    {
      return GetComponents(parent);
    }
  }
}
