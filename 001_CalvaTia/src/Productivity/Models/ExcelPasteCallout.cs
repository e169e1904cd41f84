using CalvaTia.ExcelLink.Commands;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Models
{
    /// <summary>
    /// Content of the callout beside a pasted table or chart (it offers to link it to Excel) or
    /// beside a linked picture (it offers to update it).
    /// </summary>
    public class ExcelPasteCallout : ModelBase
    {
        public ExcelPasteCallout(Container container, bool isTaggedShape) : base(container)
        {
            IsTaggedShape = isTaggedShape;
            Command = isTaggedShape
                ? (CommandBase)Container.CommandByType<CommandExcelUpdate>()
                : Container.CommandByType<CommandExcelLink>();
        }

        public bool IsTaggedShape { get; private set; }

        /// <summary>
        /// The command of the callout's button.
        /// </summary>
        public CommandBase Command { get; private set; }
    }
}
