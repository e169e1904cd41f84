using MelmeTor.Model;
using CalvaTia.Settings.Models;

namespace CalvaTia.Colors.Models
{
    /// <summary>
    /// Settings section of the colours pane: whether the pane opens with a new presentation.
    /// </summary>
    public class ColorsSettings : TreeNodeDescription
    {
        public static readonly string SETTING_COLORS_PANE = "COLORS_PANE";

        private Colors colors;

        public ColorsSettings(Container container)
            : base(container, SettingsExtensions.IdToTitle(SETTING_COLORS_PANE), SettingsExtensions.IdToDescription(SETTING_COLORS_PANE))
        {
            Id = SETTING_COLORS_PANE;
        }

        /// <summary>
        /// Setting the component builds the node of its preference.
        /// </summary>
        public Colors Colors
        {
            get { return colors; }
            set
            {
                colors = value;
                Children.Clear();
                AddNode(colors.Settings.CreateBool(SETTING_COLORS_PANE + ".IsOpenWithNewPresentation", colors.IsOpenWithNewPresentation, false));
            }
        }
    }
}
