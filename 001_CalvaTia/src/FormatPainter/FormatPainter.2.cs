using System.Collections.Generic;
using MelmeTor.Model;
using MelmeTor.Models.Units;
using MelmeTor.Model.Extensions;
using MelmeTor.Model.Units;
using MelmeTor.Structures;
using MelmeTor.Attributes;
using System.Windows.Controls;
using System.Windows;
using CalvaTia.WindowManagement.Models;
using CalvaTia.WindowManagement.Parameters;
using CalvaTia.WindowManagement.Utils;
using CalvaTia.WindowManagement;
using System.Windows.Interop;
using CalvaTia.FormatPainter.Models;


namespace CalvaTia.FormatPainter
{
    public class FormatPainter : Component
    {
        /// <summary>
        /// The format painter panel is this component's only child document; the factory builds it
        /// from the same context, which is also passed in as its window context.
        /// </summary>
        public override IEnumerable<Component> GetSubComponents(Context context)
        {
            // The cast to WindowContext assumes that this component is always created with a
            // window context.
            var fPainterDoc = Container.Factory.Create<FormatPainterDocument>(context, (WindowContext)context);
            yield return fPainterDoc;
        }
    }
    
}
