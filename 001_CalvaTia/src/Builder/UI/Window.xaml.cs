/*
 * Code-behind for a custom XAML window; the constructor only loads its markup.
 */
using System.Windows;
using MelmeTor.UI.CustomWindow;

namespace CalvaTia.Builder.UI
{
  public partial class Window : EssentialWindow
  {
    public Window()
    {
      InitializeComponent();
    }
  }
}
