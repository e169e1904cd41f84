using MelmeTor.Serialization.Xml;

namespace CalvaTia.Ribbon.Models
{
    /// <summary>
    /// Mapping of an ID of a command to an icon
    /// </summary>
    public class IconMapping
    {
        /// <summary>
        /// Both fields are filled from XML attributes and stay null when an attribute is absent.
        /// </summary>
        private string id;
        private string icon;

        /// <summary>
        /// Initializes a new instance of IconMapping.
        /// </summary>
        public IconMapping() {}

        /// <summary>
        /// ID of a command to get an icon
        /// </summary>
        [SerializeAttribute]
        public string ID
        {
            // Compared by exact, case-sensitive string equality against command ids.
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// The icon associated with ID
        /// </summary>
        [SerializeAttribute]
        public string Icon
        {
            get { return icon; }
            set { icon = value; }
        }
    }
}
