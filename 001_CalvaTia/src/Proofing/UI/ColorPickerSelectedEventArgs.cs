/*
 * Carries the Color given to ColorPickerModel.NotifyColorSelected to handlers of its Selected
 * event. The property stays settable after construction.
 */
using System;
using CalvaTia.Common.Models;

namespace CalvaTia.Proofing.UI
{
    public class ColorPickerSelectedEventArgs : EventArgs
    {
        private Color color;

        public ColorPickerSelectedEventArgs(Color color)
        {
            Color = color;
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }
    }
}
