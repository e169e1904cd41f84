// Stand-in for the host (PowerPoint), not the real interop: the Pp* enums with the members the add-in uses
// and the numeric values of the PowerPoint type library.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpPlaceholderType
    {
        ppPlaceholderMixed = -2, ppPlaceholderTitle = 1, ppPlaceholderBody = 2, ppPlaceholderCenterTitle = 3,
        ppPlaceholderSubtitle = 4, ppPlaceholderVerticalTitle = 5, ppPlaceholderVerticalBody = 6, ppPlaceholderObject = 7,
        ppPlaceholderChart = 8, ppPlaceholderBitmap = 9, ppPlaceholderMediaClip = 10, ppPlaceholderOrgChart = 11,
        ppPlaceholderTable = 12, ppPlaceholderSlideNumber = 13, ppPlaceholderHeader = 14, ppPlaceholderFooter = 15,
        ppPlaceholderDate = 16, ppPlaceholderVerticalObject = 17, ppPlaceholderPicture = 18
    }

    public enum PpSlideSizeType
    {
        ppSlideSizeOnScreen = 1, ppSlideSizeLetterPaper = 2, ppSlideSizeA4Paper = 3, ppSlideSize35MM = 4,
        ppSlideSizeOverhead = 5, ppSlideSizeBanner = 6, ppSlideSizeCustom = 7, ppSlideSizeLedgerPaper = 8,
        ppSlideSizeA3Paper = 9, ppSlideSizeB4ISOPaper = 10, ppSlideSizeB5ISOPaper = 11, ppSlideSizeB4JISPaper = 12,
        ppSlideSizeB5JISPaper = 13, ppSlideSizeHagakiCard = 14, ppSlideSizeOnScreen16x9 = 15, ppSlideSizeOnScreen16x10 = 16
    }

    /// <summary>
    /// PowerPoint's own view type enum has further members in the gaps of these numbers, such as
    /// the handout and notes masters; only these are declared here.
    /// </summary>
    public enum PpViewType
    {
        ppViewSlide = 1, ppViewSlideMaster = 2, ppViewNotesPage = 3, ppViewOutline = 6, ppViewSlideSorter = 7,
        ppViewNormal = 9, ppViewThumbnails = 11
    }

    public enum PpAutoSize { ppAutoSizeMixed = -2, ppAutoSizeNone = 0, ppAutoSizeShapeToFitText = 1 }

    public enum PpParagraphAlignment { ppAlignmentMixed = -2, ppAlignLeft = 1 }

    public enum PpBaselineAlignment { ppBaselineAlignMixed = -2, ppBaselineAlignAuto = 5 }

    public enum PpDirection { ppDirectionMixed = -2, ppDirectionLeftToRight = 1 }

    public enum PpSelectionType { ppSelectionNone = 0, ppSelectionSlides = 1, ppSelectionShapes = 2, ppSelectionText = 3 }

    public enum PpSaveAsFileType { ppSaveAsDefault = 11, ppSaveAsOpenXMLPresentation = 24, ppSaveAsOpenXMLPresentationMacroEnabled = 25 }

    /// <summary>
    /// PowerPoint defines many more layouts than these three, such as ppLayoutTitle.
    /// </summary>
    public enum PpSlideLayout { ppLayoutTitleOnly = 11, ppLayoutBlank = 12, ppLayoutCustom = 32 }

    public enum PpColorSchemeIndex { ppAccent1 = 6 }

    /// <summary>All six: the add-in walks a cell's borders with Enum.GetValues.</summary>
    public enum PpBorderType
    {
        ppBorderTop = 1, ppBorderLeft = 2, ppBorderBottom = 3, ppBorderRight = 4, ppBorderDiagonalDown = 5,
        ppBorderDiagonalUp = 6
    }

    public enum PpPasteDataType { ppPasteEnhancedMetafile = 2 }

    public enum PpShapeFormat { ppShapeFormatPNG = 2 }

    public enum PpExportMode { ppClipRelativeToSlide = 2 }

    public enum PpPrintRangeType { ppPrintAll = 1, ppPrintSelection = 2, ppPrintCurrent = 3 }

    public enum PpPrintOutputType { ppPrintOutputSlides = 1 }

    public enum PpPrintHandoutOrder { ppPrintHandoutVerticalFirst = 1 }

    public enum PpFixedFormatType { ppFixedFormatTypePDF = 2 }

    public enum PpFixedFormatIntent { ppFixedFormatIntentPrint = 2 }
}
