/*
 * Button subclasses with no behaviour of their own, giving EssentialWindow distinct types for its
 * minimize, maximize and close buttons; the restore button reuses the maximize type.
 */
using System.Windows;
using System.Windows.Controls;

namespace MelmeTor.UI.CustomWindow
{
    public class WindowButton : Button
    {
        public WindowButton()
            : base()
        {
        }
    }

    public class WindowButtonClose : WindowButton
    {
        public WindowButtonClose()
            : base()
        {
        }
    }  

    public class WindowButtonMaximize : WindowButton
    {
        public WindowButtonMaximize()
            : base()
        {
        }
    }

    public class WindowButtonMinimize : WindowButton
    {
        public WindowButtonMinimize()
            : base()
        {
        }
    }
}
