/*
 * Couples one attribute with a default on/off state. SetToDefault restores IsActive from that
 * default. Through the base class, this notifies parent nodes of the change.
 */
using MelmeTor.Model;
using CalvaTia.Common.Models;

namespace CalvaTia.StylePainter.Creation
{
    public class NodeAttribute : NodeBase
    {
        bool isActiveDefault;

        public NodeAttribute(Container container)
            : base(container)
        {
            // The visual value starts as the "none" text until something replaces it.
            ValueVisual = new DocObj<object>(container, Texts.None());
        }
        public NodeAttribute(Container container,
            Common.Interfaces.IAttribute attribute, bool defaultValue)
            : this(container)
        {
            Attribute = attribute;
            IsActiveDefault = defaultValue;
        }

        /// <summary>
        /// Changes the value to default.
        /// </summary>
        public override void SetToDefault()
        {
            // Setting IsActive fires the base class handler, which sends a
            // NodeIsActiveChangedMessage up the tree.
            IsActive.Value = IsActiveDefault;
        }
        public bool IsActiveDefault { get { return isActiveDefault; } set { isActiveDefault = value; } }
        /// <summary>
        /// Reads through Attribute, so Attribute must be set before this is used.
        /// </summary>
        public bool IsReadOnly { get { return Attribute.IsReadOnly; } }
        public Common.Interfaces.IAttribute Attribute { get; set; }
        public DocObj<object> ValueVisual { get; set; }

        public override string ToString()
        {
            // Pads the name to 50 characters so lines line up, for example "A: Fill" followed by
            // padding, then " : True".
            return "A: " + Attribute.Name.ToString().PadRight(50) + " : " + IsActive.Value.ToString();
        }
    }
}
