/*
 * Code-behind for a XAML resource dictionary. Its constructor only loads the XAML content through
 * InitializeComponent.
 */
using System.Resources;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace CalvaTia.Colors.UI
{
    /// <summary>
    /// Interaction logic for Colors.xaml
    /// </summary>
    public partial class Colors : ResourceDictionary
    {
        public Colors()
        {
            InitializeComponent();
        }
    }
}
