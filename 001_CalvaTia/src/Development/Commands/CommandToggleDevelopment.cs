/*
 * Command that toggles the component for DevelopmentDocument, using the IconSettings32 icon. All
 * toggle behaviour comes from CommandToggleComponent.
 */
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.Common.Commands;
using CalvaTia.Development.Models;

namespace CalvaTia.Development.Commands
{
    /// <summary>
    /// Toggles the development window.
    /// </summary>
    public class CommandToggleDevelopment : CommandToggleComponent<DevelopmentDocument>
    {
        #region Constructor

        /// <summary>
        /// Only the container and the icon are passed to the generic toggle base.
        /// </summary>
        public CommandToggleDevelopment(Container container)
            : base(container, new MelmeTor.Model.IconId("IconSettings32"))
        {
        }

        #endregion
    }
}
