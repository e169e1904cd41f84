/*
 * Removes, during configuration, the first NodeGroup found anywhere under the
 * CreateStyleDocument's Inspector whose Category matches this configurator's Category through
 * EqualsIgnoreCaseSafe, detaching it from its parent node. Nothing is restored on unconfigure.
 */
using System.Linq;

using CalvaTia.StylePainter.Creation;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.Configurators
{
    /// <summary>
    /// Removes the StylePainter's NodeGroup by its category.
    /// </summary>
    public class RemoveStylePainterGroup : BaseConfigurator<CreateStyleDocument>
    {
        private string _category;

        public RemoveStylePainterGroup(string category)
        {
            Category = category;
        }

        protected override void ConfigureImpl(Container container, CreateStyleDocument target)
        {
            var toRemove = target.Inspector.AllNodes().OfType<NodeGroup>().FirstOrDefault(a => a.Category.EqualsIgnoreCaseSafe(Category));
            // FirstOrDefault yields null when no group matches, so this check turns a missing
            // category into a no-op.
            if (Utils.IsNotNull(toRemove))
            {
                toRemove.Parent.RemoveNode(toRemove);
            }
        }

        protected override void UnconfigureImpl(Container container)
        {
            //Not needed. The group was removed at start-up.
        }

        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }
    }
}
