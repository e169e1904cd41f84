// Stand-in for the host (Office runtime), not the real interop: the Mso* enums with the members the add-in
// uses and the numeric values of the Office type library.
namespace Microsoft.Office.Core
{
    /// <summary>
    /// The Office enum also has msoCTrue (1) and msoTriStateToggle (-3), which are absent here, so
    /// those numbers can be cast but have no name in this stub.
    /// </summary>
    public enum MsoTriState { msoTrue = -1, msoFalse = 0, msoTriStateMixed = -2 }

    public enum MsoShapeType
    {
        msoShapeTypeMixed = -2, msoAutoShape = 1, msoCallout = 2, msoChart = 3, msoFreeform = 5, msoGroup = 6,
        msoEmbeddedOLEObject = 7, msoLine = 9, msoPicture = 13, msoPlaceholder = 14, msoMedia = 16, msoTextBox = 17,
        msoTable = 19, msoSmartArt = 24
    }

    public enum MsoAutoShapeType
    {
        msoShapeMixed = -2, msoShapeRectangle = 1, msoShapeRoundedRectangle = 5, msoShapeIsoscelesTriangle = 7,
        msoShapeOval = 9, msoShapeArc = 25, msoShapeDoubleBracket = 26, msoShapeDoubleBrace = 27, msoShapePlaque = 28,
        msoShapeLeftBracket = 29, msoShapeRightBracket = 30, msoShapeLeftBrace = 31, msoShapeRightBrace = 32,
        msoShapeRightArrow = 33, msoShapeLeftArrow = 34, msoShapeUpArrow = 35, msoShapeDownArrow = 36,
        msoShapeStripedRightArrow = 49, msoShapeNotchedRightArrow = 50, msoShapePentagon = 51, msoShapeChevron = 52,
        msoShapeFlowchartPredefinedProcess = 65, msoShapeFlowchartInternalStorage = 66, msoShapeFlowchartConnector = 73,
        msoShapeFlowchartSummingJunction = 77, msoShapeFlowchartOr = 78, msoShapeFlowchartSort = 80,
        msoShapeFlowchartMagneticDisk = 86, msoShapeFlowchartDirectAccessStorage = 87, msoShapeCloudCallout = 108,
        msoShapeLineCallout1 = 109, msoShapeLineCallout2 = 110, msoShapeLineCallout3 = 111, msoShapeLineCallout4 = 112,
        msoShapeLineCallout1AccentBar = 113, msoShapeLineCallout2AccentBar = 114, msoShapeLineCallout3AccentBar = 115,
        msoShapeLineCallout4AccentBar = 116, msoShapeLineCallout1NoBorder = 117, msoShapeLineCallout2NoBorder = 118,
        msoShapeLineCallout3NoBorder = 119, msoShapeLineCallout4NoBorder = 120, msoShapeLineCallout1BorderandAccentBar = 121,
        msoShapeLineCallout2BorderandAccentBar = 122, msoShapeLineCallout3BorderandAccentBar = 123,
        msoShapeLineCallout4BorderandAccentBar = 124, msoShapeNotPrimitive = 138, msoShapePie = 142,
        msoShapeRound1Rectangle = 151, msoShapeRound2SameRectangle = 152, msoShapeRound2DiagRectangle = 153,
        msoShapeSnipRoundRectangle = 154, msoShapeSwooshArrow = 178, msoShapeCloud = 179, msoShapeChartX = 180,
        msoShapeChartStar = 181, msoShapeChartPlus = 182
    }

    public enum MsoAutoSize { msoAutoSizeMixed = -2, msoAutoSizeNone = 0, msoAutoSizeShapeToFitText = 1, msoAutoSizeTextToFitShape = 2 }

    public enum MsoBulletType { msoBulletMixed = -2, msoBulletNone = 0, msoBulletUnnumbered = 1, msoBulletNumbered = 2, msoBulletPicture = 3 }

    public enum MsoParagraphAlignment { msoAlignMixed = -2, msoAlignLeft = 1 }

    public enum MsoVerticalAnchor { msoVerticalAnchorMixed = -2, msoAnchorTop = 1, msoAnchorMiddle = 3 }

    public enum MsoHorizontalAnchor { msoHorizontalAnchorMixed = -2, msoAnchorCenter = 2 }

    public enum MsoTextOrientation { msoTextOrientationMixed = -2, msoTextOrientationHorizontal = 1 }

    public enum MsoTextEffectAlignment { msoTextEffectAlignmentMixed = -2, msoTextEffectAlignmentLeft = 1 }

    public enum MsoTextCaps { msoCapsMixed = -2, msoNoCaps = 0 }

    public enum MsoBaselineAlignment { msoBaselineAlignMixed = -2, msoBaselineAlignAuto = 5 }

    public enum MsoTextDirection { msoTextDirectionMixed = -2, msoTextDirectionLeftToRight = 1 }

    public enum MsoNumberedBulletStyle { msoBulletStyleMixed = -2, msoBulletArabicPeriod = 3 }

    public enum MsoPathFormat { msoPathTypeMixed = -2, msoPathTypeNone = 0 }

    public enum MsoWarpFormat { msoWarpFormatMixed = -2 }

    public enum MsoCalloutType { msoCalloutMixed = -2 }

    public enum MsoCalloutAngleType { msoCalloutAngleMixed = -2 }

    public enum MsoCalloutDropType { msoCalloutDropMixed = -2 }

    public enum MsoPresetTextEffect { msoTextEffectMixed = -2 }

    public enum MsoPresetTextEffectShape { msoTextEffectShapeMixed = -2 }

    public enum MsoTextUnderlineType { msoUnderlineMixed = -2, msoNoUnderline = 0, msoUnderlineSingleLine = 2 }

    public enum MsoLanguageID
    {
        msoLanguageIDMixed = -2, msoLanguageIDNone = 0, msoLanguageIDNoProofing = 1024, msoLanguageIDTraditionalChinese = 1028,
        msoLanguageIDGerman = 1031, msoLanguageIDEnglishUS = 1033, msoLanguageIDHebrew = 1037, msoLanguageIDJapanese = 1041,
        msoLanguageIDKorean = 1042, msoLanguageIDThai = 1054, msoLanguageIDUrdu = 1056, msoLanguageIDIndonesian = 1057,
        msoLanguageIDVietnamese = 1066, msoLanguageIDHindi = 1081, msoLanguageIDMalaysian = 1086, msoLanguageIDPunjabi = 1094,
        msoLanguageIDTamil = 1097, msoLanguageIDSanskrit = 1103, msoLanguageIDKhmer = 1107, msoLanguageIDLao = 1108,
        msoLanguageIDBurmese = 1109, msoLanguageIDSinhalese = 1115, msoLanguageIDSimplifiedChinese = 2052,
        msoLanguageIDSwissGerman = 2055, msoLanguageIDEnglishUK = 2057, msoLanguageIDChineseHongKongSAR = 3076,
        msoLanguageIDGermanAustria = 3079, msoLanguageIDEnglishAUS = 3081, msoLanguageIDChineseSingapore = 4100,
        msoLanguageIDGermanLuxembourg = 4103, msoLanguageIDEnglishCanadian = 4105, msoLanguageIDChineseMacaoSAR = 5124,
        msoLanguageIDGermanLiechtenstein = 5127, msoLanguageIDEnglishNewZealand = 5129, msoLanguageIDEnglishIreland = 6153,
        msoLanguageIDEnglishSouthAfrica = 7177, msoLanguageIDEnglishJamaica = 8201, msoLanguageIDEnglishCaribbean = 9225,
        msoLanguageIDEnglishBelize = 10249, msoLanguageIDEnglishTrinidadTobago = 11273, msoLanguageIDEnglishZimbabwe = 12297,
        msoLanguageIDEnglishPhilippines = 13321, msoLanguageIDEnglishIndonesia = 14345
    }

    public enum MsoLineDashStyle
    {
        msoLineDashStyleMixed = -2, msoLineSolid = 1, msoLineSquareDot = 2, msoLineRoundDot = 3, msoLineDash = 4,
        msoLineDashDot = 5, msoLineDashDotDot = 6, msoLineLongDash = 7, msoLineLongDashDot = 8, msoLineLongDashDotDot = 9,
        msoLineSysDash = 10, msoLineSysDot = 11, msoLineSysDashDot = 12
    }

    public enum MsoLineStyle { msoLineStyleMixed = -2, msoLineSingle = 1 }

    public enum MsoArrowheadStyle
    {
        msoArrowheadStyleMixed = -2, msoArrowheadNone = 1, msoArrowheadTriangle = 2, msoArrowheadOpen = 3,
        msoArrowheadStealth = 4, msoArrowheadDiamond = 5, msoArrowheadOval = 6
    }

    public enum MsoArrowheadLength { msoArrowheadLengthMixed = -2, msoArrowheadLengthMedium = 2 }

    public enum MsoArrowheadWidth { msoArrowheadWidthMixed = -2, msoArrowheadWidthMedium = 2 }

    public enum MsoFillType { msoFillMixed = -2, msoFillSolid = 1, msoFillPatterned = 2, msoFillGradient = 3 }

    public enum MsoGradientColorType
    {
        msoGradientColorMixed = -2, msoGradientOneColor = 1, msoGradientTwoColors = 2, msoGradientPresetColors = 3,
        msoGradientMultiColor = 4
    }

    public enum MsoGradientStyle { msoGradientMixed = -2, msoGradientHorizontal = 1 }

    public enum MsoPatternType { msoPatternMixed = -2 }

    public enum MsoTextureType { msoTextureTypeMixed = -2 }

    public enum MsoPresetTexture { msoPresetTextureMixed = -2 }

    public enum MsoPresetGradientType { msoPresetGradientMixed = -2 }

    public enum MsoColorType { msoColorTypeMixed = -2, msoColorTypeRGB = 1, msoColorTypeScheme = 2 }

    public enum MsoThemeColorIndex
    {
        msoThemeColorMixed = -2, msoNotThemeColor = 0, msoThemeColorAccent1 = 5, msoThemeColorAccent2 = 6,
        msoThemeColorHyperlink = 11, msoThemeColorFollowedHyperlink = 12, msoThemeColorText1 = 13
    }

    /// <summary>All twelve slots: the add-in walks the scheme with Enum.GetValues.</summary>
    public enum MsoThemeColorSchemeIndex
    {
        msoThemeDark1 = 1, msoThemeLight1 = 2, msoThemeDark2 = 3, msoThemeLight2 = 4, msoThemeAccent1 = 5, msoThemeAccent2 = 6,
        msoThemeAccent3 = 7, msoThemeAccent4 = 8, msoThemeAccent5 = 9, msoThemeAccent6 = 10, msoThemeHyperlink = 11,
        msoThemeFollowedHyperlink = 12
    }

    public enum MsoShadowType { msoShadowMixed = -2 }

    public enum MsoShadowStyle { msoShadowStyleMixed = -2 }

    public enum MsoSoftEdgeType { msoSoftEdgeTypeMixed = -2, msoSoftEdgeTypeNone = 0, msoSoftEdgeType1 = 1 }

    public enum MsoReflectionType { msoReflectionTypeMixed = -2, msoReflectionTypeNone = 0, msoReflectionType1 = 1 }

    public enum MsoBevelType { msoBevelTypeMixed = -2, msoBevelNone = 1 }

    public enum MsoExtrusionColorType { msoExtrusionColorTypeMixed = -2 }

    public enum MsoLightRigType { msoLightRigMixed = -2 }

    public enum MsoPresetCamera { msoPresetCameraMixed = -2 }

    public enum MsoPresetExtrusionDirection { msoPresetExtrusionDirectionMixed = -2 }

    public enum MsoPresetLightingDirection { msoPresetLightingDirectionMixed = -2 }

    public enum MsoPresetLightingSoftness { msoPresetLightingSoftnessMixed = -2 }

    public enum MsoPresetMaterial { msoPresetMaterialMixed = -2 }

    public enum MsoPresetThreeDFormat { msoPresetThreeDFormatMixed = -2 }

    public enum MsoOrientation { msoOrientationMixed = -2, msoOrientationHorizontal = 1, msoOrientationVertical = 2 }

    public enum MsoZOrderCmd { msoBringToFront = 0, msoSendToBack = 1, msoBringForward = 2, msoSendBackward = 3 }

    public enum MsoFlipCmd { msoFlipHorizontal = 0, msoFlipVertical = 1 }

    public enum MsoConnectorType { msoConnectorTypeMixed = -2, msoConnectorStraight = 1 }

    public enum MsoEditingType { msoEditingAuto = 0, msoEditingCorner = 1 }

    public enum MsoSegmentType { msoSegmentLine = 0, msoSegmentCurve = 1 }

    public enum MsoCTPDockPosition
    {
        msoCTPDockPositionLeft = 0, msoCTPDockPositionTop = 1, msoCTPDockPositionRight = 2, msoCTPDockPositionBottom = 3,
        msoCTPDockPositionFloating = 4
    }
}
