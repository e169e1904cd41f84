/*
 * Holds the layout name "Styles" as a shared constant for the style painter code.
 */
using System.Windows.Forms;
using System.Windows;
using MelmeTor.IO;

using CalvaTia.StylePainter.Creation;
using MelmeTor.Application.Resources;
using MelmeTor.Extensions;

namespace CalvaTia.StylePainter.Models
{
    public static class Consts
    {
        public static readonly string LAYOUT_NAME_STYLES      = "Styles";    
    }
}
