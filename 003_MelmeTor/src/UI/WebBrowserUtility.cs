/*
 * Lets a WPF WebBrowser's Source be set through data binding: an attached string property turns
 * each new value into a Uri and assigns it to the browser.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MelmeTor.UI
{
    public static class WebBrowserUtility
    {
        public static readonly DependencyProperty BindableSourceProperty =
            DependencyProperty.RegisterAttached("BindableSource", typeof(string), typeof(WebBrowserUtility),
            new UIPropertyMetadata(null, BindableSourcePropertyChanged));

        public static string GetBindableSource(DependencyObject obj)
        {
            return (string)obj.GetValue(BindableSourceProperty);
        }

        public static void SetBindableSource(DependencyObject obj, string value)
        {
            obj.SetValue(BindableSourceProperty, value);
        }

        public static void BindableSourcePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // The property can be attached to any object, but changes on anything other than a
            // WebBrowser do nothing.
            var browser = o as WebBrowser;

            if (browser != null)
            {
                var newValue = e.NewValue as string;
                // A null value clears the source, while a string that is not an absolute URI makes
                // the Uri constructor throw.
                browser.Source = newValue != null ? new Uri(newValue) : null;
            }
        }
    }
}
