/*
 * Registers the format painter component's commands: a toggle for the painter document, an apply
 * command and a "Pick format" menu. Init handles limitations before commands, so the pick and
 * apply command types are registered as limited before any instances exist. The menu reuses the
 * toggle instance already added in InitCommands, so the toggle must be added before the menu is
 * built.
 */
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Commands;
using CalvaTia.FormatPainter.Commands;
using CalvaTia.FormatPainter.Models;
using CalvaTia.Limitations;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Models;

using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.FormatPainter
{
    public partial class FormatPainter : Component
    {
        /// <summary>
        /// Injected and may be null; in that case PrepareLimitations registers nothing.
        /// </summary>
        [Inject]
        public Limitations.Limitations Limitations { get; set; }

        public FormatPainter(Container container) :
            base(container)
        {
        }

        public override void Init()
        {
            base.Init();
            this.PrepareLimitations();
            this.InitCommands();
        }

        public void PrepareLimitations()
        {
            if (this.Limitations.IsNotNull())
            {
                this.Limitations.CommandLimitations.AddTypes(typeof(CommandShapeAttributePick), typeof(CommandShapeAttributeApply));
            }
        }

        public override void InitCommands()
        {
            base.InitCommands();
            base.Commands.Add(base.Container.Factory.Create<CommandToggleFormatPainter>(base.Container));
            base.Commands.Add(base.Container.Factory.Create<CommandShapeAttributeApply>(base.Container));
            // This must come after the toggle is added, because CreateFormatPickerMenu looks the
            // toggle up in Commands.
            base.Commands.Add(this.CreateFormatPickerMenu());
        }

        public CommandBase CreateFormatPickerMenu()
        {
            CommandMenu command = base.Container.Factory.Create<CommandMenu>(base.Container, new LocalizedText("Pick format"), new IconId("eyedropper"));
            command.Description = new LocalizedText("Pick a shape and apply one of its attributes");
            // There are three pick entries: position only, size only, and both together, and each
            // one gets its own attribute instances.
            command.Commands.Add(base.Container.Factory.Create<CommandShapeAttributePick>(base.Container, new ShapePosition(base.Container)));
            command.Commands.Add(base.Container.Factory.Create<CommandShapeAttributePick>(base.Container, new ShapeSize(base.Container)));
            command.Commands.Add(base.Container.Factory.Create<CommandShapeAttributePick>(base.Container, new ShapePosition(base.Container), new ShapeSize(base.Container)));
            command.Commands.Add(base.Container.Factory.Create<CommandSeparator>(base.Container));
            // This is the same toggle instance that is in Commands, so its checked state is shared
            // between the menu and the component's command list.
            command.Commands.Add(base.Commands.CommandByType<CommandToggleFormatPainter>());
            return command;
        }
    }
}
