using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MelmeTor.Model.Commands;

using EvvotixUIModels = MelmeTor.UI;

namespace CalvaTia.Common.UI.Converters
{
    public partial class MessageBoxCommandSelector
    {
        /// <summary>
        /// The command the message box made for the button: the one titled with the button's
        /// caption; null when the box offers no such button.
        /// </summary>
        private static CommandBase CommandForButtonType(IEnumerable<ICommand> commands, EvvotixUIModels.MessageBoxModel.Button buttonType)
        {
            var caption = EvvotixUIModels.MessageBoxModel.CommandCaption(buttonType);
            return commands.OfType<CommandBase>().FirstOrDefault(command => caption.Equals(command.Title));
        }
    }
}
