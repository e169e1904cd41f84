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

        /// <summary>
        /// The ribbon tab the group joins: RibbonModifierProductivityGroups puts every group on the Home tab.
        /// </summary>
        public CalvaTia.Common.Models.Category Category
        {
            get { return CalvaTia.Common.Models.Category.Home; }
        }
    }
}
