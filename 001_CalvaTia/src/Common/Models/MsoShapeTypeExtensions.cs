using Microsoft.Office.Core;

namespace CalvaTia.Common.Models
{
    /// <summary>
    /// Which formatting PowerPoint lets a shape of a given type carry. Graphic frames (tables,
    /// charts, SmartArt, OLE objects, media) take no shape effects; only shapes with their own
    /// text frame take text anchors.
    /// </summary>
    public static class MsoShapeTypeExtensions
    {
        private static bool IsGraphicFrame(MsoShapeType type)
        {
            return type == MsoShapeType.msoTable
                || type == MsoShapeType.msoChart
                || type == MsoShapeType.msoSmartArt
                || type == MsoShapeType.msoEmbeddedOLEObject
                || type == MsoShapeType.msoMedia;
        }

        public static bool SupportsRotation(this MsoShapeType type)
        {
            return type != MsoShapeType.msoTable && type != MsoShapeType.msoShapeTypeMixed;
        }

        public static bool SupportsShadow(this MsoShapeType type)
        {
            return !IsGraphicFrame(type) && type != MsoShapeType.msoShapeTypeMixed;
        }

        public static bool SupportsReflection(this MsoShapeType type)
        {
            return SupportsShadow(type);
        }

        public static bool SupportsGlow(this MsoShapeType type)
        {
            return SupportsShadow(type);
        }

        /// <summary>
        /// A line has no edge to soften.
        /// </summary>
        public static bool SupportsSoftEdge(this MsoShapeType type)
        {
            return SupportsShadow(type) && type != MsoShapeType.msoLine;
        }

        public static bool SupportsThreeD(this MsoShapeType type)
        {
            return SupportsShadow(type);
        }

        public static bool SupportsVerticalAnchor(this MsoShapeType type)
        {
            return type == MsoShapeType.msoAutoShape
                || type == MsoShapeType.msoCallout
                || type == MsoShapeType.msoFreeform
                || type == MsoShapeType.msoTextBox
                || type == MsoShapeType.msoPlaceholder;
        }

        public static bool SupportsHorizontalAnchor(this MsoShapeType type)
        {
            return SupportsVerticalAnchor(type);
        }
    }
}
