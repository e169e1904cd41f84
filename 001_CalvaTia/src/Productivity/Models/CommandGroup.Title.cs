using MelmeTor.Application.Localization;

namespace CalvaTia.Productivity.Models
{
    public partial class CommandGroup
    {
        /// <summary>
        /// The group's title (its annotation's), by which configurations find the group.
        /// </summary>
        public LocalizedText Title
        {
            get { return Annotation.Title; }
        }

        /// <summary>
        /// The title as the pane's header shows it.
        /// </summary>
        public LocalizedText Header
        {
            get { return Annotation.Title; }
        }
    }
}
