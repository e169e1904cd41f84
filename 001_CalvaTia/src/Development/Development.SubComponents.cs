/*
 * Supplies one sub-component, a DevelopmentDocument built by the container factory. The context is
 * cast to WindowContext, so passing a context of any other type throws InvalidCastException.
 */
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;
using CalvaTia.WindowManagement.Parameters;
using MelmeTor.Model;
using CalvaTia.Development.Models;
using System.Windows;
using System.Collections.Generic;
using MelmeTor.Model.Units;
using MelmeTor.Model.Extensions;
using MelmeTor.Models.Units;

namespace CalvaTia.Development
{
    public class Development : Component
    {
        public override IEnumerable<Component> GetSubComponents(Context context)
        {
            yield return Container.Factory.Create<DevelopmentDocument>(context, (WindowContext)context);
        }
    }
}
