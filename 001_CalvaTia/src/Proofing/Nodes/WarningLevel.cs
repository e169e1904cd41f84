/*
 * Holds the warning level of a rule as a tree node value; its id and its caption's text id are
 * both "WarningLevel".
 */
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;

namespace CalvaTia.Proofing.Nodes
{
    /// <summary>
    /// The child of a rule's configuration that holds the level of its warnings.
    /// </summary>
    public class WarningLevel : TreeNodeValue<WarningLevels>
    {
        public const string ID = "WarningLevel";

        /// <summary>
        /// Without a given level, the node starts as Undefined.
        /// </summary>
        public WarningLevel(Container container)
            : this(container, WarningLevels.Undefined)
        {
        }

        public WarningLevel(Container container, WarningLevels level)
            : base(container, new LocalizedText(ID), LocalizedText.Empty, new DocObj<WarningLevels>(container, level))
        {
            Id = ID;
        }

        /// <summary>
        /// Serialized with the path "Value" rather than under the name Level.
        /// </summary>
        [SerializeAttribute(Path = "Value")]
        public DocObj<WarningLevels> Level
        {
            get { return Value; }
        }
    }
}
