/*
 * Finds the concrete IAttribute classes of its own assembly once, when the singleton is built, and
 * creates attributes by class name from text specs. Create splits a spec at its first '|' into a
 * name and an argument, rejects unknown names, has ClassLoader build the instance with the
 * container, and sets TargetSchemeName by reflection when an argument was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CalvaTia.Common.Interfaces;

using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Common.Attributes
{
    public class AttributeFactory : Singleton<AttributeFactory>
    {
        public AttributeFactory():
            base()
        {
            var asm = this.GetType().Assembly;
            // ValueResolver and classes whose names start with '@' are left out, so Create can
            // never build them.
            this.Types = asm.GetTypes()
                .Where(t => typeof(IAttribute).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && !t.Equals(typeof(Proofing.Rules.Generic.ValueResolver)) && !t.Name.StartsWith("@"))
                .ToArray();
            this.Names = this.Types.Select(t => t.Name).ToArray();
        }

        public IAttribute Create(Container container, string text)
        {
            var typeName = text;
            string arg = null;

            if (text.Contains('|')) {
                var i = text.IndexOf('|');
                // Only the first bar splits the spec: 'A|B|C' gives the name 'A' and the argument
                // 'B|C'.
                typeName = text.Substring(0, i);
                arg = text.Substring(i + 1);
            }

            if (!AttributeFactory.Instance.Names.Contains(typeName)) {
                var e = string.Format("No action with name '{0}' found. Possible actions are '{1}'.", typeName, this.Names.Join(", "));
                throw new ArgumentException(e);
            }

            var attr = ClassLoader.Instance.Create<IAttribute>(typeName, container);

            if (Utils.IsNotNull(arg)) {
                attr.GetType().GetProperty("TargetSchemeName").SetValue(attr, arg, null);
            }
            
            return attr;
        }

        public IEnumerable<Type> Types { get; set; }

        public IEnumerable<string> Names { get; set; }
    }
}
