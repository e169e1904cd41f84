// Stand-in for the host (Office runtime), not the real interop: a master's theme (colour and font schemes).
// A design made by the stand-in starts with the colours and fonts of the default Office theme.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Core
{
    internal static class HostTheme
    {
        /// <summary>Colours of the default Office theme, as PowerPoint RGB (red in the low byte), in
        /// MsoThemeColorSchemeIndex order.</summary>
        private static readonly int[] DefaultColors =
        {
            0x000000, 0xFFFFFF, 0x6A5444, 0xE6E6E7, 0xC47244, 0x317DED,
            0xA5A5A5, 0x00C0FF, 0xD59B5B, 0x47AD70, 0xC16305, 0x724F95
        };

        internal static Bag NewTheme()
        {
            var colors = new Bag();
            for (int i = 0; i < DefaultColors.Length; i++)
                colors[((MsoThemeColorSchemeIndex)(i + 1)).ToString()] = DefaultColors[i];
            return new Bag
            {
                { "Colors", colors },
                { "MajorFont", new Bag { { "Name", "Calibri Light" } } },
                { "MinorFont", new Bag { { "Name", "Calibri" } } }
            };
        }

        internal static MsoThemeColorSchemeIndex SchemeIndex(MsoThemeColorIndex index)
        {
            switch ((int)index)
            {
                case 13: return MsoThemeColorSchemeIndex.msoThemeDark1;   // Text1
                case 14: return MsoThemeColorSchemeIndex.msoThemeLight1;  // Background1
                case 15: return MsoThemeColorSchemeIndex.msoThemeDark2;   // Text2
                case 16: return MsoThemeColorSchemeIndex.msoThemeLight2;  // Background2
                default: return (MsoThemeColorSchemeIndex)(int)index;
            }
        }

        /// <summary>The colour scheme of the sheet (slide, layout, master) that the object is on.</summary>
        internal static ThemeColorScheme SchemeOf(HostObject start)
        {
            object current = start;
            while (current is HostObject)
            {
                var sheet = current as Microsoft.Office.Interop.PowerPoint.HostSheet;
                if (sheet != null)
                {
                    var master = sheet.DesignMaster;
                    return master == null ? null : master.Theme.ThemeColorScheme;
                }
                current = ((HostObject)current).Owner;
            }
            return null;
        }
    }

    public partial class OfficeTheme : HostObject
    {
        internal OfficeTheme(Bag bag, object parent) : base(bag, parent) { }

        public object Parent { get { return Owner; } }
        public ThemeColorScheme ThemeColorScheme { get { return new ThemeColorScheme(State.Child("Colors"), this); } }
        public ThemeFontScheme ThemeFontScheme { get { return new ThemeFontScheme(State, this); } }
    }

    public partial class ThemeColorScheme : HostObject, IEnumerable
    {
        private readonly Bag colors;

        internal ThemeColorScheme(Bag colors, object parent) : base(write => new[] { colors }, parent)
        {
            this.colors = colors;
        }

        public int Count { get { return Enum.GetValues(typeof(MsoThemeColorSchemeIndex)).Length; } }

        public ThemeColor Colors(MsoThemeColorSchemeIndex Index)
        {
            return new ThemeColor(colors, Index, this);
        }

        /// <summary>Custom colours are the ones a theme file names beyond the twelve slots.</summary>
        public int GetCustomColor(string Name)
        {
            object value;
            if (!colors.Child("Custom").TryGetValue(Name, out value))
                throw Error("The theme has no custom color named " + Name + ".");
            return (int)value;
        }

        public IEnumerator GetEnumerator()
        {
            return Enum.GetValues(typeof(MsoThemeColorSchemeIndex)).Cast<MsoThemeColorSchemeIndex>().Select(Colors).ToList().GetEnumerator();
        }
    }

    public partial class ThemeColor : HostObject
    {
        private readonly MsoThemeColorSchemeIndex index;

        internal ThemeColor(Bag colors, MsoThemeColorSchemeIndex index, object parent) : base(write => new[] { colors }, parent)
        {
            this.index = index;
        }

        public MsoThemeColorSchemeIndex ThemeColorSchemeIndex { get { return index; } }
        public int RGB { get => Get(0, index.ToString()); set => Set(value, index.ToString()); }
    }

    public partial class ThemeFontScheme : HostObject
    {
        internal ThemeFontScheme(Bag theme, object parent) : base(write => new[] { theme }, parent) { }

        public ThemeFonts MajorFont { get { return new ThemeFonts(State.Child("MajorFont"), this); } }
        public ThemeFonts MinorFont { get { return new ThemeFonts(State.Child("MinorFont"), this); } }
    }

    /// <summary>The stand-in keeps one font per scheme (the Latin one).</summary>
    public partial class ThemeFonts : HostObject, IEnumerable
    {
        internal ThemeFonts(Bag fonts, object parent) : base(write => new[] { fonts }, parent) { }

        public int Count { get { return 1; } }

        /// <summary>
        /// Index is ignored, so every index gives the one stored font. PowerPoint's ThemeFonts.Item
        /// returns the Latin, East Asian or complex-script font that the index names.
        /// </summary>
        public ThemeFont Item(object Index)
        {
            return new ThemeFont(State, this);
        }

        public IEnumerator GetEnumerator()
        {
            return new[] { Item(1) }.GetEnumerator();
        }
    }

    public partial class ThemeFont : HostObject
    {
        internal ThemeFont(Bag font, object parent) : base(write => new[] { font }, parent) { }

        public string Name { get => Get(""); set => Set(value); }
    }
}
