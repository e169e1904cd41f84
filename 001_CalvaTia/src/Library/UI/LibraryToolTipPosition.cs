namespace CalvaTia.Library.UI
{
    using System.Windows;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// Stellt die Positionsberechnung für den ToolTip der Bibliothekselemente bereit.
    /// </summary>
    public class LibraryToolTipPosition
    {
        #region properties

        /// <summary>
        /// Gibt einen übergabe-Event-callback für die Positionsberechnung an.
        /// </summary>
        public static CustomPopupPlacementCallback PositionToolTip
        {
            get { return PositionLibraryToolTip; }
        }

        #endregion

        #region methods

        private static CustomPopupPlacement[] PositionLibraryToolTip(Size popupSize, Size targetSize, Point offset)
        {
            // Two candidates in order of preference: directly left of the target, otherwise 21
            // units right of its right edge.
            return new[] { new CustomPopupPlacement(new Point(-popupSize.Width, 0), PopupPrimaryAxis.None),
                                 new CustomPopupPlacement(new Point(targetSize.Width + 21, 0), PopupPrimaryAxis.None), };
        }

        #endregion
    }
}
