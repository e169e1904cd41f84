namespace CalvaTia.Ribbon.Models {
    using System.Xml.Linq;

    /// <summary>
    /// Names of the customui elements and attributes that the modifiers look for.
    /// </summary>
    public static partial class RibbonXmlUtils {
        public static readonly XNamespace NAMESPACE_2007 = "http://schemas.microsoft.com/office/2006/01/customui";

        public static readonly string TAB_LOCALNAME = "tab";
        public static readonly string GROUP_LOCALNAME = "group";
        public static readonly string ELM_EXECUTE_MSO = "executeMso";

        public static readonly string ATT_ID = "id";
        public static readonly string ATT_IDMSO = "idMso";
        public static readonly string ATT_NEWIDMSO = "newIdMso";
        public static readonly string ATT_SCHEMAS = "schemas";

        public static readonly string ELEMENT_NAME_SEPARATOR = "separator";
        public static readonly string ATTRIBUTE_NAME_ID = "id";
        public static readonly string ATTRIBUTE_NAME_LABEL = "label";
        public static readonly string ATTRIBUTE_NAME_SHOW_LABEL = "showLabel";
        public static readonly string ATTRIBUTE_NAME_BOX_STYLE = "boxStyle";
        public static readonly string ATTRIBUTE_VALUE_BOX_STATE_HORIZONTAL = "horizontal";

        /// <summary>
        /// Id of the group after which the productivity groups are inserted (with the "Ribbon"
        /// suffix); without it they go after the tab's last group.
        /// </summary>
        public static readonly string IDQ_TabInsertAfter = "TabInsertAfter";
    }
}
