/*
 * Picks a WPF DataTemplate for an Icons value, using one settable template property per icon so
 * templates can be supplied where the selector is declared. SelectTemplate maps each enum member
 * to the property of the same name. The switch runs inside Execute.Call with
 * Execute.Mode.Diagnostics. The None template is both the icon for Icons.None and the fallback for
 * null, non-Icons values and unlisted members. An unassigned property yields a null template.
 */
using System.Windows;
using System.Windows.Controls;
using CalvaTia.Common.Models;
using MelmeTor;

namespace CalvaTia.Proofing.UI
{
    public class IconsTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each field backs the property of matching name and stays null until assigned.
        /// </summary>
        private DataTemplate none;
        private DataTemplate information;
        private DataTemplate informationGray;
        private DataTemplate tool;
        private DataTemplate toolGray;
        private DataTemplate warning;
        private DataTemplate warningGray;
        private DataTemplate checkmark;
        private DataTemplate checkmarkGray;
        private DataTemplate error;
        private DataTemplate errorGray;
        private DataTemplate directoryOpen;
        private DataTemplate directoryClosed;
        private DataTemplate autoShape;
        private DataTemplate pptx;
        private DataTemplate hidden;

        public IconsTemplateSelector()
        {
        }

        /// <summary>
        /// Returned for Icons.None and also as the default whenever no other case applies.
        /// </summary>
        public DataTemplate None
        {
            get { return none; }
            set { none = value; }
        }

        public DataTemplate Information
        {
            get { return information; }
            set { information = value; }
        }

        public DataTemplate InformationGray
        {
            get { return informationGray; }
            set { informationGray = value; }
        }

        public DataTemplate Tool
        {
            get { return tool; }
            set { tool = value; }
        }

        public DataTemplate ToolGray
        {
            get { return toolGray; }
            set { toolGray = value; }
        }

        public DataTemplate Warning
        {
            get { return warning; }
            set { warning = value; }
        }

        public DataTemplate WarningGray
        {
            get { return warningGray; }
            set { warningGray = value; }
        }

        public DataTemplate Checkmark
        {
            get { return checkmark; }
            set { checkmark = value; }
        }

        public DataTemplate CheckmarkGray
        {
            get { return checkmarkGray; }
            set { checkmarkGray = value; }
        }

        public DataTemplate Error
        {
            get { return error; }
            set { error = value; }
        }

        public DataTemplate ErrorGray
        {
            get { return errorGray; }
            set { errorGray = value; }
        }

        public DataTemplate DirectoryOpen
        {
            get { return directoryOpen; }
            set { directoryOpen = value; }
        }

        public DataTemplate DirectoryClosed
        {
            get { return directoryClosed; }
            set { directoryClosed = value; }
        }

        public DataTemplate AutoShape
        {
            get { return autoShape; }
            set { autoShape = value; }
        }

        public DataTemplate Pptx
        {
            get { return pptx; }
            set { pptx = value; }
        }

        public DataTemplate Hidden
        {
            get { return hidden; }
            set { hidden = value; }
        }


        /// <summary>
        /// The container is ignored, so the choice depends only on the value.
        /// </summary>
        public override DataTemplate SelectTemplate(object value, DependencyObject container)
        {
            // Seeded with None, so null input, a non-Icons value or a member missing from the
            // switch all return it.
            DataTemplate template = None;
            if (Utils.IsNotNull(value))
            {
                // The lambda assigns the captured local, so a value set inside Execute.Call is
                // what the method returns afterwards.
                Execute.Call(() =>
                {
                    // Values of other types, such as boxed integers or icon names as strings, do
                    // not match and leave the None default.
                    if (value is Icons)
                    {
                        // Each case reads its property at call time, so a template replaced later
                        // affects the next selection.
                        switch ((Icons)value)
                        {
                            case Icons.Information: template = Information; break;
                            case Icons.InformationGray: template = InformationGray; break;
                            case Icons.Tool: template = Tool; break;
                            case Icons.ToolGray: template = ToolGray; break;
                            case Icons.Warning: template = Warning; break;
                            case Icons.WarningGray: template = WarningGray; break;
                            case Icons.Checkmark: template = Checkmark; break;
                            case Icons.CheckmarkGray: template = CheckmarkGray; break;
                            case Icons.Error: template = Error; break;
                            case Icons.ErrorGray: template = ErrorGray; break;
                            case Icons.DirectoryClosed: template = DirectoryClosed; break;
                            case Icons.DirectoryOpen: template = DirectoryOpen; break;
                            // Listed explicitly, though the result equals the default.
                            case Icons.None: template = None; break;
                            case Icons.AutoShape: template = AutoShape; break;
                            case Icons.Pptx: template = Pptx; break;
                            case Icons.Hidden: template = Hidden; break;
                        }
                    }
                }, Execute.Mode.Diagnostics);
            }
            // This can be null when the chosen property was never set.
            return template;
        }
    }
}
