/*
 * Creates two style painter document components for a context. The context is cast directly to
 * WindowContext, so a context of another type throws InvalidCastException.
 */
using System.Collections.Generic;
using MelmeTor.Model;
using CalvaTia.StylePainter.Creation;
using CalvaTia.StylePainter.Models;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;

namespace CalvaTia.StylePainter
{
	public partial class StylePainter : Component
	{
		public IEnumerable<Component> GetComponents(object context)
		{
			yield return Container.Factory.Create<CreateStyleDocument>(context, (WindowContext)context);
            yield return Container.Factory.Create<StylesDocument>(context, (WindowContext)context);
        }
	}
}
