// The library's texts and fixed names: only the entries the code reads. Keys passed to
// LocalizedText are localization keys; the other entries are the English texts.

namespace CalvaTia.Library.Properties
{
    /// <summary>
    /// Each property returns the same fixed literal on every call.
    /// </summary>
    public static class LibraryResources
    {
        /// <summary>
        /// Label for entry types; ItemFilterFactory_EntryTypeCommandFormat takes such a label as
        /// its {0}.
        /// </summary>
        public static string ItemFilter_EntryLabel { get { return "Type"; } }

        public static class FileTreeRoot
        {
            /// <summary>
            /// {0} is filled by string.Format; with "Reports" the text reads "Expanding the tree to
            /// Reports".
            /// </summary>
            public static string ExpandCurrentPresentation_Begin { get { return "Expanding the tree to {0}"; } }
            public static string ExpandCurrentPresentation_TreeEmpty { get { return "The tree has no library."; } }
        }

        public static class FileBrowser
        {
            public static string PublishErrorFileWithPptxExtension { get { return "Choose a folder, not a presentation file."; } }
        }
    }

    /// <summary>Icon resource ids of the filter buttons.</summary>
    public static class FilterIcons
    {
        /// <summary>
        /// These are static readonly fields rather than const, so they cannot be used where a
        /// constant is required, such as attribute arguments or switch cases.
        /// </summary>
        public static readonly string xml_images_Filter_Template_7 = "ms-res:/16/1/PresentationIcons/Filter_Template.xml";
        public static readonly string xml_images_Filter_Slide_16 = "ms-res:/16/1/PresentationIcons/Filter_Slide.xml";
        public static readonly string xml_images_Filter_Deck_9 = "ms-res:/16/1/PresentationIcons/Filter_Deck.xml";
        public static readonly string xml_images_Filter_Shape_9 = "ms-res:/16/1/PresentationIcons/Filter_Shape.xml";
    }

    public static class TocIcons
    {
        public static readonly string ms_res__16_1_icons_Filter_Toc_5 = "ms-res:/16/1/icons/Filter_Toc.xml";
    }

    public static class Localization
    {
        /// <summary>
        /// {0} is the shape, {1} the number of shapes and {2} the milliseconds, e.g. "Exported
        /// shape Arrow (3 shapes) in 12 ms".
        /// </summary>
        public static string ExportedShape { get { return "Exported shape {0} ({1} shapes) in {2} ms"; } }
    }
}

namespace CalvaTia.Library.Models
{
    /// <summary>Localization keys of the tooltip and publishing texts.</summary>
    public static class GuidRepository
    {
        /// <summary>
        /// These values are localization keys, not texts.
        /// </summary>
        public static readonly string TITLE = "LIBRARY_TOOLTIP_TITLE";
        public static readonly string FILE = "LIBRARY_TOOLTIP_FILE";
        public static readonly string SLIDE = "LIBRARY_TOOLTIP_SLIDE";
        public static readonly string SLIDE_SIZE = "LIBRARY_TOOLTIP_SLIDE_SIZE";
        public static readonly string AUTHOR = "LIBRARY_TOOLTIP_AUTHOR";
        /// <summary>
        /// The member name LANGAUGE stands as spelled, while its value is spelled LANGUAGE, so a
        /// search for the key text finds it under a different spelling.
        /// </summary>
        public static readonly string LANGAUGE = "LIBRARY_TOOLTIP_LANGUAGE";
        public static readonly string NUM_PARTS = "LIBRARY_TOOLTIP_NUM_PARTS";
        /// <summary>
        /// Three keys for the publishing folder: the folder itself, none chosen, and an invalid
        /// choice.
        /// </summary>
        public static readonly string PUBLISHING_FOLDER = "LIBRARY_PUBLISHING_FOLDER";
        public static readonly string PUBLISHING_FOLDER_NOT_CHOSEN = "LIBRARY_PUBLISHING_FOLDER_NOT_CHOSEN";
        public static readonly string PUBLISHING_FOLDER_INVALID = "LIBRARY_PUBLISHING_FOLDER_INVALID";
    }

    /// <summary>Names of the bundled default content and its log texts.</summary>
    public static class Secrets
    {
        /// <summary>File names of the bundled default content start with this.</summary>
        public static readonly string INSTALL_PREFIX = "DefaultContent.";
        /// <summary>
        /// This extension has no leading dot, unlike those in Constants and MsoConstants.
        /// </summary>
        public static readonly string DEFAULT_SECRET_EXT = "secret";
        /// <summary>
        /// {0} comes before the colon and {1} after the verb; LOG_DEFAULT_CONTENT_REMOVED has the
        /// same layout.
        /// </summary>
        public static readonly string LOG_DEFAULT_CONTENT_COPIED = "{0}: copied {1}";
        public static readonly string LOG_DEFAULT_CONTENT_REMOVED = "{0}: removed {1}";
        public static readonly string LOG_DEFAULT_CONTENT_FILE = "DefaultContentFile";

        /// <summary>
        /// Search request of the content providers: {0} search text, {1} provider numbers, {2}
        /// sort order. The host is a placeholder like those of GetRequiredPresentationHosts; no
        /// address is built in.
        /// </summary>
        public static readonly string CONTENT_PROVIDERS_API = "{ContentProviderDesignCenterSearch}?q={0}&providers=[{1}]&sort={2}";
    }

    public static class Locales
    {
        public static string Mode { get { return "Mode"; } }
        /// <summary>
        /// Joins two values with a colon, e.g. Mode and "Draft" give "Mode: Draft".
        /// </summary>
        public static string InformationForMode { get { return "{0}: {1}"; } }
        public static string TooltipinformationAboutMode { get { return "Publishes in {0} {1}"; } }
        public static string PresentationCurrentlyEdited { get { return "The presentation is being edited by someone else."; } }
        public static string UpdatingWrongMethod { get { return "A saved presentation must be updated, not published again."; } }
    }

    public static class UtilResources
    {
        /// <summary>{0} the label, {1} the entry type.</summary>
        public static string ItemFilterFactory_EntryTypeCommandFormat { get { return "{0}: {1}"; } }
    }

    public static class Strings
    {
        /// <summary>
        /// Always a forward slash, whatever the platform's path separator.
        /// </summary>
        public static readonly string SLASH = "/";
    }

    public static class Lang
    {
        /// <summary>
        /// {0} is the part and {1} the root.
        /// </summary>
        public static string err_PartPath_WrongRoot { get { return "The part {0} is not inside the root {1}."; } }
        /// <summary>
        /// {0} is the name and {1} the suffix it must not carry.
        /// </summary>
        public static string err_PartPath_CombineWithFileSuffix { get { return "The name {0} must be given without the suffix {1}."; } }
    }
}

namespace CalvaTia.Library.UI
{
    public static class Attach
    {
        public static string ValidationPpixNetworkPath { get { return "The folder cannot be reached."; } }
    }
}

namespace CalvaTia.Library.Jobs
{
    public static class Localized
    {
        /// <summary>
        /// {0} is the count, and {1} and {2} are two words; with 12, Online and SearchPanelTitle
        /// the text reads "12 results for the online search".
        /// </summary>
        public static string SearchForResultsSuccess { get { return "{0} results for the {1} {2}"; } }
        public static string Online { get { return "online"; } }
        public static string SearchPanelTitle { get { return "search"; } }
    }
}

namespace CalvaTia.Library.Publishing
{
    /// <summary>Localization keys of the publishing texts (read through nameof).</summary>
    public static class CommonTexts
    {
        /// <summary>
        /// Each value equals its member's name, so nameof(CommonTexts.Title) and the field's value
        /// give the same key; renaming a member without changing its value breaks that match.
        /// </summary>
        public static readonly string Title = "Title";
        public static readonly string FormatSlidesConfirmationToMuchSlides = "FormatSlidesConfirmationToMuchSlides";
        public static readonly string FormatSlidesNotSupported = "FormatSlidesNotSupported";
    }

    public static class ErrorMessages
    {
        /// <summary>
        /// {0} is the shape name and {1} the slide.
        /// </summary>
        public static string InvalidPowerShape { get { return "The power shape {0} on slide {1} is consolidated and cannot be published."; } }
    }

    public static class Constants
    {
        public static readonly string PRODUCT_NAME = "SlideProof";
        /// <summary>
        /// The extensions carry a leading dot and are lowercase.
        /// </summary>
        public static readonly string EXTENSION_PPT = ".ppt";
        public static readonly string EXTENSION_POT = ".pot";
        public static readonly string EXTENSION_PPSX = ".ppsx";
        public static readonly string EXTENSION_POTX = ".potx";
        public static readonly string EXTENSION_PPTX = ".pptx";
        public static readonly string EXTENSION_PPTM = ".pptm";
        public static readonly string EXTENSION_POTM = ".potm";
    }
}

namespace CalvaTia.Library.Commands
{
    public static class MsoConstants
    {
        /// <summary>
        /// Same texts as EXTENSION_PPTX and EXTENSION_POTX in
        /// CalvaTia.Library.Publishing.Constants, kept as separate fields.
        /// </summary>
        public static readonly string ExtensionPptx = ".pptx";
        public static readonly string ExtensionPotx = ".potx";
    }
}

namespace Evvotix
{
    /// <summary>
    /// This class shares its simple name with CalvaTia.Library.Publishing.Constants, so code that
    /// imports both namespaces has to qualify the name.
    /// </summary>
    public static class Constants
    {
        /// <summary>Name of the built-in document property that holds the author.</summary>
        public static readonly string DOCPROPERTY_AUTHOR = "Author";
    }
}
