/*
 * Gives the template changer component its single view-model child, a TemplateChangerDocument
 * created through the container's factory.
 */
using System.Collections.Generic;
using System.Reactive.Linq;
using MelmeTor.Application.Units;
using MelmeTor.Log;
using MelmeTor.Model;
using MelmeTor.Presentation.PropertyGroup;
using MelmeTor.Text.ParsedText;
using CalvaTia.WindowManagement.Models;
using CalvaTia.Common.ApplicationSettings;
using CalvaTia.Common.ColorTheme;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Models.TextFormatting;
using CalvaTia.TemplateChanger.Models;
using CalvaTia.TemplateChanger.Serialization;

namespace CalvaTia.TemplateChanger
{    
    public class TemplateChanger : Component
    {
        public override IEnumerable<Component> MvvmChildren(Context context)
        {
            // The context is passed both as is and cast to WindowContext. If the context has any
            // other type, the cast throws InvalidCastException when the sequence is enumerated,
            // not when the method is called.
            yield return Container.Factory.Create<TemplateChangerDocument>(context, (WindowContext)context);
        }
    }    
}
