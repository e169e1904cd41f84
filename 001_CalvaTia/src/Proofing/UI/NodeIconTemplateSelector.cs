/*
 * Chooses a DataTemplate for proofing tree items by reducing each item to a WarningType where
 * possible and mapping that type to a settable template. Grouping messages, warning nodes and
 * processor configs resolve by calling SelectTemplate again on their config or warning type. Shape
 * and text-run nodes have templates of their own. An object[] holding an enabled flag and a
 * WarningType selects the colored template when enabled and a gray one when not. Unmatched items
 * get null.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalvaTia.Common.Nodes;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules;
using MelmeTor;

namespace CalvaTia.Proofing.UI
{
    public class NodeIconTemplateSelector : DataTemplateSelector
    {
        private DataTemplate warning;
        private DataTemplate tool;
        private DataTemplate information;
        private DataTemplate warningGray;
        private DataTemplate toolGray;
        private DataTemplate informationGray;
        private DataTemplate debug;
        private DataTemplate shape;
        private DataTemplate textRun;
        private DataTemplate hidden;

        public NodeIconTemplateSelector()
        {
        }

        public DataTemplate Warning
        {
            get { return warning; }
            set { warning = value; }
        }

        public DataTemplate Tool
        {
            get { return tool; }
            set { tool = value; }
        }

        public DataTemplate Information
        {
            get { return information; }
            set { information = value; }
        }

        public DataTemplate WarningGray
        {
            get { return warningGray; }
            set { warningGray = value; }
        }

        public DataTemplate ToolGray
        {
            get { return toolGray; }
            set { toolGray = value; }
        }

        public DataTemplate InformationGray
        {
            get { return informationGray; }
            set { informationGray = value; }
        }

        public DataTemplate Debug
        {
            get { return debug; }
            set { debug = value; }
        }

        public DataTemplate Shape
        {
            get { return shape; }
            set { shape = value; }
        }

        public DataTemplate TextRun
        {
            get { return textRun; }
            set { textRun = value; }
        }

        public DataTemplate Hidden
        {
            get { return hidden; }
            set { hidden = value; }
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Null is returned for any item no branch matches, and for WarningType values outside
            // the four cases.
            DataTemplate template = null;

            if (item is WarningType)
            {
                switch ((WarningType)item)
                {
                    case WarningType.Warning: template = Warning; break;
                    case WarningType.Tool: template = Tool; break;
                    case WarningType.Information: template = Information; break;
                    // Debug has a template only in the enabled path.
                    case WarningType.Debug: template = Debug; break;
                }
            }
            else if (item is OutputNode && Utils.IsNotNull((item as OutputNode).IsVisible) && !(item as OutputNode).IsVisible.Value)
            {
                // A hidden OutputNode is tested before the other node types, so an OutputNode that
                // is also one of them still gets Hidden when IsVisible is false. A null IsVisible
                // falls through to the later tests.
                template = Hidden;
            }
            else if (item is GroupingNodeMessage)
            {
                // Resolves through the message's Config. For a ProcessorConfig, that ends in the
                // WarningType switch.
                template = SelectTemplate((item as GroupingNodeMessage).Config, container);
            }
            else if (item is WarningNode)
            {
                // Follows CheckProcessor.Config, so a warning node shows the icon of its
                // processor's WarningType.
                template = SelectTemplate((item as WarningNode).CheckProcessor.Config, container);
            }
            else if (item is ProcessorConfig)
            {
                template = SelectTemplate((item as ProcessorConfig).WarningType, container);
            }
            else if (item is ShapeNode)
            {
                template = Shape;
            }
            else if (item is TextRunNode)
            {
                template = TextRun;
            }
            else if (item is object[])
            {
                // The array must hold at least one bool and one WarningType. First takes the first
                // of each and throws InvalidOperationException when either is missing.
                bool isEnabled = (item as object[]).OfType<bool>().First();
                WarningType warningType = (item as object[]).OfType<WarningType>().First();
                if (isEnabled)
                {
                    template = SelectTemplate(warningType, container);
                }
                else
                {
                    // No gray Debug template exists, so a disabled Debug type returns null.
                    switch (warningType)
                    {
                        case WarningType.Warning: template = WarningGray; break;
                        case WarningType.Tool: template = ToolGray; break;
                        case WarningType.Information: template = InformationGray; break;
                    }
                }
            }
            return template;
        }
    }
}
