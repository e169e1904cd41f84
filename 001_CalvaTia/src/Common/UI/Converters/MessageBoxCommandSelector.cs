/*
 * Picks the command behind a message-box button. ConverterParameter lists button names separated
 * by commas or semicolons. Each name is parsed to a MessageBoxModel.Button and looked up in the
 * model's commands with CommandForButtonType, and the first non-null command is returned. The
 * result is null when the value is not a MessageBoxModel, when it has no commands, when
 * IgnoreCommands is set, or when the parameter is not a string.
 */
using System;
using System.Linq;
using System.Windows.Data;

using MelmeTor;
using MelmeTor.Patterns;
using MelmeTor.Model.Commands;

using EvvotixUIModels = MelmeTor.UI;


namespace CalvaTia.Common.UI.Converters
{
    public partial class MessageBoxCommandSelector : Singleton<MessageBoxCommandSelector>, IValueConverter
    {
        public MessageBoxCommandSelector() { }


        #region IValueConverter Members


        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            CommandBase command = null;
            var messageModel = value as EvvotixUIModels.MessageBoxModel;
            var availableCommands = messageModel?.Commands;

            // The null check on availableCommands also covers a null model, because ?. yields null
            // in that case.
            if (availableCommands.IsNotNull() && !messageModel.IgnoreCommands.Value &&
                parameter is string)
            {
                // Enum.Parse throws on an unknown or empty name, so a trailing separator as in
                // "A;" fails. ToArray parses every name before any lookup, so one bad name throws
                // even when an earlier name would match.
                command = (parameter as string).Split(',', ';')
                            .Select(x => (EvvotixUIModels.MessageBoxModel.Button)Enum.Parse(typeof(EvvotixUIModels.MessageBoxModel.Button), x))
                            .ToArray()
                            .Select(x => {
                                EvvotixUIModels.MessageBoxModel.Button buttonType = x;
                                return CommandForButtonType(availableCommands, buttonType);
                            })
                            .FirstOrDefault(Utils.IsNotNull);
            }

            return command;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }


        #endregion  // IValueConverter Members
    }
}
