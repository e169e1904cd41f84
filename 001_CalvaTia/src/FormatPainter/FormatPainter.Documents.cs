/*
 * Creates the format painter's single document component through the container factory. The
 * container passed in is cast to WindowContext, so it must actually be one, or the cast throws.
 */
using System.Collections.Generic;
using MelmeTor.Model;
using System.Windows.Controls;
using System.Windows;
using CalvaTia.WindowManagement.Models;
using CalvaTia.WindowManagement;
using System.Windows.Interop;
using CalvaTia.FormatPainter.Models;


namespace CalvaTia.FormatPainter
{
    public partial class FormatPainter : Component
    {
        public override IEnumerable<Component> CreateDocumentComponent(Container context)
        {
            yield return Container.Factory.Create<FormatPainterDocument>(context, (WindowContext)context);
        }
    }
    
}
