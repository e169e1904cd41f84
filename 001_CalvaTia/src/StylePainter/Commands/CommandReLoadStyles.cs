/*
 * Reloads the styles a presentation came from by reading the StylesSourceTag of the WindowContext
 * component's presentation and running CommandLoadStyles with the index entry stored there.
 */
using MelmeTor.FixedResources;
using CalvaTia.Common.Models;
using CalvaTia.StylePainter.Models;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.StylePainter.Commands
{
    public class CommandReLoadStyles : CommandCustomBase
    {
        public CommandReLoadStyles(Container container)
          : base(container)
        {
        }

        protected override void ExecuteCore(object value)
        {
            var wc = Container.ComponentByType<WindowContext>();
            // A presentation without that tag fails with the localized styles-relation-missing
            // text before anything is loaded.
            wc.Presentation.Has<StylesSourceTag>()
                .ThrowIfFalse<System.InvalidOperationException>(Resources.Terms.StylesRelationMissing);

            StylesSourceTag stv = wc.Presentation.Load<StylesSourceTag>();
            // The stored entry is wrapped as a one-item array, because CommandLoadStyles takes a
            // sequence and keeps its first element.
            Container.Factory.Create<CommandLoadStyles>(Container, stv.IndexEntry.ToScalarArray()).Execute(null);
        }
    }
}
