/*
 * Narrows BaseAttribute to IShape targets and installs the description converters for shape nodes
 * and group nodes; subclasses still choose the value type and the read-only flag.
 */
using System;
using CalvaTia.Common.Interfaces;

using CalvaTia.Common.Converters;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Common.Attributes.Base
{
    public abstract class BaseAttributeShape : BaseAttribute<IShape>
    {
        protected BaseAttributeShape(Container container, Type type, bool isReadOnly) : base(container, type, isReadOnly)
        {
            // Each constructor sets both converters itself, because the two constructors chain to
            // different base constructors.
            this.NodeDescriptionConverter = ConverterShapeNode.Instance;
            this.GroupDescriptionConverter = ConverterGroupNode.Instance;
        }

        protected BaseAttributeShape(Container container, LocalizedText name, LocalizedText description, Type type, bool isReadOnly) : base(container, name, description, type, isReadOnly)
        {
            this.NodeDescriptionConverter = ConverterShapeNode.Instance;
            this.GroupDescriptionConverter = ConverterGroupNode.Instance;
        }
    }
}
