/*
 * Attached bool property that focuses a TextBox when it changes to true; other elements are
 * ignored, and changing to false does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MelmeTor.UI.Behaviors
{
	public static class TextBoxBehaviors
	{
		public static readonly DependencyProperty TextBoxFocusedProperty = DependencyProperty.RegisterAttached("TextBoxFocused", typeof (Boolean), typeof (TextBoxBehaviors), new PropertyMetadata(false, OnTextBoxFocused));

		public static void SetTextBoxFocused(DependencyObject element, Boolean value)
		{
			element.SetValue(TextBoxFocusedProperty, value);
		}

		public static Boolean GetTextBoxFocused(DependencyObject element)
		{
			return (Boolean) element.GetValue(TextBoxFocusedProperty);
		}

		private static void OnTextBoxFocused(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var textBox = sender as TextBox;
			// The callback runs only on a change, so focusing the same box again needs a reset to
			// false first.
			if (textBox.IsNotNull()) if ((Boolean) e.NewValue) textBox.Focus();
		}
	}
}
