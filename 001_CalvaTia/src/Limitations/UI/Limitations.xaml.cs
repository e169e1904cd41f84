/*
 * Partial code-behind for a WPF resource dictionary; its constructor does no work.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalvaTia.Limitations.UI
{
    public partial class Limitations : ResourceDictionary
    {
        public Limitations()
        {
        }
    }
}
