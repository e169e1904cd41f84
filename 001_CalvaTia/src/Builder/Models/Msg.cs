/*
 * Holds the builder's fixed names as compile-time string constants, grouped by use: step ids,
 * library folder names, chooser keys, step descriptions and composite format strings for filter
 * texts. Several values are the same across groups. NAME_AGENDA and NAME_OPTIONAL_AGENDA_SLIDE are
 * both "Agenda", and FOLDER_TEMPLATES and ASSET_TEMPLATES are both "Templates". Each is still its
 * own constant, so changing one leaves its twin as it is.
 */
namespace CalvaTia.Builder.Models
{
    /// <summary>
    /// Names of the builder: step ids (which make the text ids of the steps), library folder
    /// names, chooser keys and filter texts.
    /// </summary>
    public static class Msg
    {
        // Steps and groups of steps.
        public const string SELECT_FROM = "SelectFrom";
        /// <summary>
        /// Changing a step id value also changes every text id built from it.
        /// </summary>
        public const string NAME_TEMPLATE = "Template";
        public const string NAME_INFORMATION = "Information";
        public const string NAME_CAPABILITIES_SLIDE = "CapabilitiesSlide";
        public const string NAME_AGENDA = "Agenda";
        public const string NAME_DIVIDERS = "Dividers";
        public const string NAME_FRONT = "Front";
        public const string NAME_BACKCOVER = "Backcover";
        public const string NAME_FINALIZE = "Finalize";
        /// <summary>
        /// NAME_SIZE, ORIENTATION and LANGUAGE each head a choice whose options follow directly: A4
        /// or Letter, Portrait or Landscape, English or Chinese.
        /// </summary>
        public const string NAME_SIZE = "Size";
        public const string NAME_A4 = "A4";
        public const string NAME_LETTER = "Letter";
        public const string ORIENTATION = "Orientation";
        public const string ORIENTATION_PORTRAIT = "Portrait";
        public const string ORIENTATION_LANDSCAPE = "Landscape";
        public const string LANGUAGE = "Language";
        public const string LANGUAGE_ENGLISH = "English";
        public const string LANGUAGE_CHINESE = "Chinese";
        public const string OPTION_ALL = "All";
        public const string PUBLISH = "CommandShowOrPublishPresentation";

        // Library folders that the steps list; NAME_OPTIONAL_SECTIONN takes the section's number.
        public const string NAME_OPTIONAL_COVER = "Cover";
        public const string NAME_OPTIONAL_CAPABILITIES_ADDITIONAL_SPACE = "Capabilities";
        public const string NAME_OPTIONAL_AGENDA_SLIDE = "Agenda";
        public const string NAME_OPTIONAL_DIVIDER_SLIDE = "Dividers";
        public const string NAME_OPTIONAL_FRONT = "Front";
        public const string NAME_OPTIONAL_BACKCOVER = "Backcover";
        /// <summary>
        /// The {0:00} format pads the number to two digits, so
        /// string.Format(NAME_OPTIONAL_SECTIONN, 3) gives "Section03" and 12 gives "Section12"; a
        /// number of 100 or more keeps all its digits.
        /// </summary>
        public const string NAME_OPTIONAL_SECTIONN = "Section{0:00}";
        public const string NAME_OPTIONAL_FINISH = "Finish";
        public const string NAME_OPTIONAL_FINISH_2 = "Finish2";
        /// <summary>
        /// Where both exist (Templates, Logos, Fronts, Backcovers), the FOLDER_ values are spelled
        /// the same as the ASSET_ keys below.
        /// </summary>
        public const string FOLDER_PLACEMENTS = "Placements";
        public const string FOLDER_OTHER_CONTENT = "OtherContent";
        public const string FOLDER_TEMPLATES = "Templates";
        public const string FOLDER_LOGOS = "Logos";
        public const string FOLDER_FRONTS = "Fronts";
        public const string FOLDER_BACKCOVERS = "Backcovers";

        // Chooser keys: the assets that filter the templates.
        public const string ASSET = "Asset";
        public const string ASSET_TEMPLATES = "Templates";
        public const string ASSET_LOGOS = "Logos";
        public const string ASSET_FRONTS = "Fronts";
        public const string ASSET_BACKCOVERS = "Backcovers";

        // Descriptions of the steps, by which the steps are also told apart.
        public const string DESC_OPTIONAL_COVER = "the cover";
        public const string DESC_CAPABILIITES_ADDITIONAL_SPACE = "the capabilities slide";
        /// <summary>
        /// The DESC_SECTION values equal NAME_OPTIONAL_SECTIONN formatted with 1 to 14, so a
        /// section's description and its folder name are the same text.
        /// </summary>
        public const string DESC_SECTION01 = "Section01";
        public const string DESC_SECTION02 = "Section02";
        public const string DESC_SECTION03 = "Section03";
        public const string DESC_SECTION04 = "Section04";
        public const string DESC_SECTION05 = "Section05";
        public const string DESC_SECTION06 = "Section06";
        public const string DESC_SECTION07 = "Section07";
        public const string DESC_SECTION08 = "Section08";
        public const string DESC_SECTION09 = "Section09";
        public const string DESC_SECTION10 = "Section10";
        public const string DESC_SECTION11 = "Section11";
        public const string DESC_SECTION12 = "Section12";
        public const string DESC_SECTION13 = "Section13";
        public const string DESC_SECTION14 = "Section14";
        /// <summary>
        /// DESC_FINISH and DESC_FINISH_2 equal the folder names NAME_OPTIONAL_FINISH and
        /// NAME_OPTIONAL_FINISH_2.
        /// </summary>
        public const string DESC_FINISH = "Finish";
        public const string DESC_FINISH_2 = "Finish2";

        // Filter texts: {0} is ASSET, {1} the chooser's key.
        public const string FILTER_EQUALS_CHOOSE = "{0}_{1}_Choose";
        public const string FILTER_EQUALS_ANY = "{0}_{1}_Any";
    }
}
