/*
 * Chooses the True or False template according to the value of a boxed bool item, so a view can
 * switch between two layouts on a flag.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalvaTia.Proofing.UI
{
    public class BoolTemplateSelector : DataTemplateSelector
    {
        public DataTemplate True { get; set; }

        public DataTemplate False { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            const bool TRUE = true;
            DataTemplate template = null;

            // Any item that is not a bool, including null, gets a null template.
            if (item is bool)
            {
                bool value = (bool)item;
                if (value == TRUE)
                {
                    template = True;
                }
                else
                {
                    template = False;
                }
            }

            return template;
        }
    }
}
