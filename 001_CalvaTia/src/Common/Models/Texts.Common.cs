namespace CalvaTia.Common.Models {
    public partial class Texts {
        /// <summary>
        /// Note on a value shown in a unit: {0} is the unit's name.
        /// </summary>
        public static string TheValueIsGivenIndFormat {
            get { return "The value is given in {0}."; }
        }

        /// <summary>
        /// Icon key of the value choosers that show pixels and other units.
        /// </summary>
        public static string PixelsAndUnits {
            get { return "PixelsAndUnits"; }
        }

        /// <summary>
        /// Localization id of the margins attribute's group title.
        /// </summary>
        public static string Margins {
            get { return "Margins"; }
        }
    }
}
