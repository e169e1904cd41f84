/*
 * Holds the power shapes' message texts as composite format strings, some of them formatted in two
 * passes.
 */
namespace CalvaTia.PowerShapes.Models
{
    /// <summary>
    /// Message texts of the power shapes. A {0} in the texts passed through string.Format with
    /// PRESENTATION_URL is that address; {{0}} and {{1}} are filled afterwards.
    /// </summary>
    public static class HarveyText
    {
        public static readonly string PRESENTATION_URL = "https://help.example/power-shapes";
        public static readonly string CALLOUT_POWER_SHAPE = "Power shape: choose its state";
        /// <summary>
        /// {0} is the shape name, filled in a single Format.
        /// </summary>
        public static readonly string POWER_CONSOLIDATE_TEXT_NO_LIBRARY_SHAPE_TAG_GUID = "The shape '{0}' has no library GUID and cannot become a power shape.";
        public static readonly string POWER_MODEL_ERROR_INIT = "The power shape could not be changed.";
        public static readonly string POWER_PRESENT_NOT_CONSOLIDED = "The power shape is not consolidated. See {0}.";
        /// <summary>
        /// Doubled braces survive the first Format as single ones: formatting this with
        /// PRESENTATION_URL leaves "{0}" for the shape name, which a second Format fills.
        /// </summary>
        public static readonly string POWER_PRESENT_NOT_HAS_LIBRARY_SHAPE_TAG = "The power shape '{{0}}' has no library tag. See {0}.";
        /// <summary>
        /// This text takes no address: {0} is the requested state and {1} the number of states,
        /// e.g. "The state 5 is out of range: the power shape has 3 states."
        /// </summary>
        public static readonly string POWER_SETVALUE_INVALID = "The state {0} is out of range: the power shape has {1} states.";
        /// <summary>
        /// After the first Format, {0} and {1} remain for the shape name and the library GUID.
        /// </summary>
        public static readonly string POWER_SHAPE_TEMPLATE_NOT_FOUND = "No template of the power shape '{{0}}' (library GUID {{1}}) was found. See {0}.";
        public static readonly string TEMPLATE_MODEL_ELEMENT_WITHOUT_EMPHASIZE_EFFECT = "A layer of the power shape could not be tagged. See {0}.";
    }
}
