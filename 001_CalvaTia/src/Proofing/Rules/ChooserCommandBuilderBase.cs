/*
 * Builds chooser commands from a shared context. Command casts the incoming ICommandBuilderContext
 * to the nested Context and hands it to the subclass's CommandImpl. Context carries the container,
 * the attribute to change, the target items, the allowed chooser values and the default value. The
 * colour-picker builder turns this into a CommandColorPicker over the palette of the first item's
 * presentation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Proofing.Rules
{
  public abstract class ChooserCommandBuilderBase : ICommandBuilder
  {
    #region Context

    public class Context : ICommandBuilderContext
    {
      public Context(Container container, IAttribute attribute, IEnumerable<object> items, IEnumerable<object> chooserValues, object defaultValue)
      {
        Container = container;
        Attribute = attribute;
        Items = items;
        ChooserValues = chooserValues;
        DefaultValue = defaultValue;
      }

      public Container Container { get; private set; }

      public IAttribute Attribute { get; private set; }

      public IEnumerable<object> Items { get; private set; }

      public IEnumerable<object> ChooserValues { get; private set; }

      public object DefaultValue { get; private set; }

      /// <summary>
      /// Called by the command built from this context when its chooser changes.
      /// </summary>
      public Action Callback { get; set; }
    }

    #endregion

    protected ChooserCommandBuilderBase()
    {
    }

    public CommandBase Command(ICommandBuilderContext context)
    {
      // Uses an as-cast, so a context of any other type reaches CommandImpl as null.
      return CommandImpl(context as Context);
    }

    protected abstract CommandBase CommandImpl(Context context);
  }

  public class ChooserCommandBuilderColorPicker : ChooserCommandBuilderBase
  {
    public ChooserCommandBuilderColorPicker()
    {
    }

    protected override CommandBase CommandImpl(Context context)
    {
      // Items must not be empty. Only the first item decides the palette, through its design name
      // and its IPresentation ancestor.
      var item = context.Items.First().ToShapeOrTextRunShape();
      var palette = (item as TreeNode).ParentOfType<IPresentation>().ColorPalettes[item.DesignName];
      // The setter callback writes the chosen Color to every item, not just the first. Non-Color
      // chooser values are dropped by OfType, and a non-Color default becomes null.
      return context.Container.Factory.Create<CommandColorPicker>(context.Container, palette, context.ChooserValues.OfType<Color>(), context.DefaultValue as Color, new Action<Color>(value => { foreach (var target in context.Items) context.Attribute.Set(target, value); }));
    }
  }
}
