/*
 * Extension helpers for CommandBase. Two of them run a command only when CanExecute allows it: one
 * as a program-initiated run, the other as a toggle for on/off commands. The rest derive a display
 * key from a command's title or type, or an IconId from a title or type name after
 * StripBegin("Command").
 */
using System.Diagnostics.CodeAnalysis;
using MelmeTor.Extensions;

namespace MelmeTor.Model.Commands
{
    public static class CommandBaseExtensions
    {
        /// <summary>
        /// Runs the command for the program, not the user, when it can run.
        /// </summary>
        public static void Trigger(this CommandBase command, object parameter)
        {
            if (command.CanExecute(parameter))
                command.ExecuteProgramInitiated(parameter);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK!")]
        public static void ExecuteOrToggle(this CommandBase command, object argument)
        {
            if (command.CanExecute(null))
            {
                var onOff = command as CommandOnOff;
                if (onOff != null)
                {
                    onOff.IsChecked = !onOff.IsChecked;
                }
                else
                {
                    command.Execute(argument);
                }
            }
        }

        /// <summary>
        /// Falls back to the runtime type name when Title.Id is null, empty or whitespace. For
        /// example, a CommandMenu whose title id is blank yields "CommandMenu".
        /// </summary>
        public static string TitleIdOrTypeName(this CommandBase command)
        {
            return string.IsNullOrWhiteSpace(command.Title.Id) ? command.GetType().Name : command.Title.Id;
        }

        public static IconId TitleToIconId(this Application.Localization.LocalizedText text)
        {
            return new IconId(text.Id.StripBegin("Command"));
        }

        public static IconId IconId<T>()
        {
            return new IconId(typeof(T).Name.StripBegin("Command"));
        }
    }
}
