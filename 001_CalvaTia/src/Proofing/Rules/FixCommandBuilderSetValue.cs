/*
 * Builds a preset fix command that sets a configured Attribute to a configured Value. The builder
 * itself is passed to the fix task factory, so the task can read both settings from it. The
 * displayed value comes from the attribute's ValueToVisualConverter. ParseValue and ParseMode both
 * read Attribute.ValueType, so Attribute must be set before Value is parsed.
 */
namespace CalvaTia.Proofing.Rules
{
    using CalvaTia.Common.Attributes;
    using CalvaTia.Common.Interfaces;
    using CalvaTia.Common.Nodes;
    using MelmeTor;
    using MelmeTor.Extensions;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;
    using MelmeTor.Patterns;
    using MelmeTor.Serialization.Xml;
    using System.Linq;
    using CalvaTia.Proofing.Nodes;

    public class FixCommandBuilderSetValue : FixCommandBuilderBase
    {
        private IAttribute attribute;

        private object value;

        public FixCommandBuilderSetValue(Container container)
            : base(container)
        {
        }

        protected override CommandBase Command(Context context)
        {
            // Passing this lets the task read Attribute and Value when it runs rather than copying
            // them now.
            var command = context.Warning.CreateFixCommand(() => context.CreateFixTask(this), CommandCaptions.Fix(), true, Attribute.ValueToVisualConverter.Convert(Value)) as CommandTaskBase;
            (command as CommandWarningFix).ItalicText = CommandCaptions.Preset();
            return command;
        }

        [SerializeAttribute(IsMandatory = true, ParseMethod = "ParseAttribute")]
        public IAttribute Attribute
        {
            get
            {
                return this.attribute;
            }

            set
            {
                this.attribute = value;
            }
        }

        /// <summary>
        /// A value equal to the ValueResolver type name, or one starting with a digit such as "3",
        /// becomes a ValueResolver. Any other name goes to AttributeFactory. An empty string fails
        /// the name check and then throws at First.
        /// </summary>
        public IAttribute ParseAttribute(string value)
        {
            IAttribute attribute = null;

            if (value.Equals(typeof(Rules.Generic.ValueResolver).Name) || value.First().IsDigit())
            {
                attribute = new Rules.Generic.ValueResolver(Container, value);
            }
            else
            {
                attribute = Singleton<AttributeFactory>.Instance.Create(Container, value);
            }

            return attribute;
        }

        [SerializeAttributeOrElementAttribute(IsMandatory = true, ParseMethod = "ParseValue", ModeMethod = "ParseMode")]
        public object Value
        {
            get
            {
                return this.value;
            }

            set
            {
                this.value = value;
            }
        }

        public object ParseValue(string value)
        {
            // The text is converted to the attribute's ValueType with the container available to
            // the serializer.
            return XmlSerializer.FromString(value, Container, Attribute.ValueType);
        }

        /// <summary>
        /// The mode follows XmlSerializer.SerializeInline for the attribute's ValueType: Inside
        /// when it reports true, otherwise Outside.
        /// </summary>
        public SerializeAttributeOrElementAttribute.Mode ParseMode()
        {
            if (XmlSerializer.SerializeInline(Attribute.ValueType))
            {
                return SerializeAttributeOrElementAttribute.Mode.Inside;
            }

            return SerializeAttributeOrElementAttribute.Mode.Outside;
        }
    }
}
