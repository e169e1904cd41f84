/*
 * Swaps one attribute's value between exactly two selected shapes that have that attribute, and
 * otherwise shows an error naming the command.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;

using MelmeTor.Model;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;

namespace CalvaTia.Alignment.Commands
{
    public class CommandSwitch : CommandAlignmentBase
    {
        public IAttribute Attribute { get; private set; }
        
        public CommandSwitch(Container container, LocalizedText text, IAttribute attribute) 
            : base(container, text)
        {
            Attribute = attribute;
            
            ExecuteConditions = new SelectedShapesCondition(Container, this, min: 2).ToScalarArray();
        }
        
        public override IEnumerable<IShape> Filter(IEnumerable<IShape> shapes)
        {
            // Shapes lacking the attribute are dropped before counting, so three selected shapes
            // of which only two have it still pass IsValid.
            return shapes.Where(x => Attribute.Has(x));
        }
        
        public override bool IsValid(IEnumerable<IShape> shapes)
        {
            return shapes.Count() == 2;
        }

        public override LocalizedText ErrorMessage()
        {
            // The message key is built from the title's Id plus a fixed suffix.
            return new LocalizedText(Title.Id + " only for 2 shapes");
        }
        
        public override void Apply(IEnumerable<IShape> shapes)
        {
            var shape1 = shapes.First();
            var shape2 = shapes.Last();
            
            // Both values are read before either is written, so the second Set does not receive
            // the value the first Set has already overwritten.
            var value1 = Attribute.Get(shape1);
            var value2 = Attribute.Get(shape2);
            
            Attribute.Set(shape1, value2);
            Attribute.Set(shape2, value1);
        }
    }
}
