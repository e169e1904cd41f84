/*
 * A XAML markup extension that turns a text id given in markup into its displayed value by asking
 * the shared LocalizationDatabase singleton for that id when the markup is loaded.
 */
using System;
using System.Windows.Markup;
using MelmeTor.Patterns;

namespace MelmeTor.Application.Localization
{
    public class TextExtension : MarkupExtension
    {
        private string                      textId;

        public TextExtension(string textId)
        {
            this.textId                     = textId;
        }
        
        public override object              ProvideValue(IServiceProvider serviceProvider)
                                                                    { return Singleton<LocalizationDatabase>.Instance.GetText(textId); }
    }
}
