/*
 * Command built on the ViewThumbnailViewPowerPoint Office control id with an empty icon, whose
 * execute conditions are replaced by an empty sequence.
 */
using System.Linq;
using CalvaTia.Productivity.Commands;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MsoIds = CalvaTia.PptApi.Extensions.MsoIds;

namespace CalvaTia.StylePainter.Commands
{
    public class CommandCloseStyleCreation : CommandPptBase
    {
        public CommandCloseStyleCreation(Container container)
          : base(container, MsoIds.ViewThumbnailViewPowerPoint, IconId.Empty)
        {
            ExecuteConditions = Enumerable.Empty<IExecuteCondition>();
        }
    }
}
