// Stand-in for the host (PowerPoint), not the real interop: the action settings (on click, on mouse over) of a
// shape or a text range with their hyperlinks, a slide's or master's hyperlinks (those of its shapes' action
// settings), and the link format of a linked shape. Nothing is followed or run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    public enum MsoHyperlinkType { msoHyperlinkRange = 0, msoHyperlinkShape = 1, msoHyperlinkInlineShape = 2 }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpMouseActivation { ppMouseClick = 1, ppMouseOver = 2 }

    public enum PpActionType { ppActionMixed = -2, ppActionNone = 0, ppActionHyperlink = 7, ppActionNamedSlideShow = 10 }

    public enum PpUpdateOption { ppUpdateOptionMixed = -2, ppUpdateOptionManual = 1, ppUpdateOptionAutomatic = 2 }

    public partial class Shape
    {
        public ActionSettings ActionSettings { get { return Sub("ActionSettings", bags => new ActionSettings(bags, this)); } }

        /// <summary>Only a linked shape (one whose state holds a link) has a link format.</summary>
        public LinkFormat LinkFormat
        {
            get
            {
                if (!State.ContainsKey("LinkFormat")) throw Error("This member can only be accessed for a linked object.");
                return Sub("LinkFormat", bags => new LinkFormat(bags, this));
            }
        }
    }

    public partial class TextRange
    {
        /// <summary>The action settings of the range's text (read from its first run, written to all).</summary>
        public ActionSettings ActionSettings { get { return Sub("ActionSettings", bags => new ActionSettings(bags, this)); } }
    }

    public partial class Slide
    {
        public Hyperlinks Hyperlinks { get { return new Hyperlinks(Shapes.Cast<Shape>()); } }
    }

    public partial class Master
    {
        public Hyperlinks Hyperlinks { get { return new Hyperlinks(Shapes.Cast<Shape>()); } }
    }

    public partial class ActionSettings : HostObject, IEnumerable
    {
        internal ActionSettings(Func<bool, IList<Bag>> bags, object shape) : base(bags, shape) { }

        public ActionSetting this[PpMouseActivation Index]
        {
            get { return Sub(Index.ToString(), bags => new ActionSetting(bags, this)); }
        }

        public IEnumerator GetEnumerator()
        {
            yield return this[PpMouseActivation.ppMouseClick];
            yield return this[PpMouseActivation.ppMouseOver];
        }
    }

    public partial class ActionSetting : HostObject
    {
        internal ActionSetting(Func<bool, IList<Bag>> bags, object settings) : base(bags, settings) { }

        public PpActionType Action { get => Get(PpActionType.ppActionNone); set => Set(value); }
        public string ActionVerb { get => Get(""); set => Set(value); }
        public MsoTriState AnimateAction { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public string Run { get => Get(""); set => Set(value); }
        public MsoTriState ShowAndReturn { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public string SlideShowName { get => Get(""); set => Set(value); }
        public Hyperlink Hyperlink { get { return Sub("Hyperlink", bags => new Hyperlink(bags, this)); } }
        public SoundEffect SoundEffect { get { return Sub("SoundEffect", bags => new SoundEffect(bags, this)); } }

        internal bool Links { get { return Hyperlink.Address.Length > 0 || Hyperlink.SubAddress.Length > 0; } }
    }

    /// <summary>A link to a file or web address (Address) or to a place in the presentation (SubAddress).</summary>
    public partial class Hyperlink : HostObject
    {
        internal Hyperlink(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public string Address { get => Get(""); set => Set(value); }
        public string SubAddress { get => Get(""); set => Set(value); }
        public string EmailSubject { get => Get(""); set => Set(value); }
        public string ScreenTip { get => Get(""); set => Set(value); }
        public string TextToDisplay { get => Get(""); set => Set(value); }
        public MsoTriState ShowAndReturn { get => Get(MsoTriState.msoFalse); set => Set(value); }
        public MsoHyperlinkType Type { get { return MsoHyperlinkType.msoHyperlinkShape; } }
    }

    public partial class Hyperlinks : IEnumerable
    {
        private readonly List<Hyperlink> items;

        internal Hyperlinks(IEnumerable<Shape> shapes)
        {
            items = shapes.SelectMany(s => s.ActionSettings.Cast<ActionSetting>()).Where(a => a.Links).Select(a => a.Hyperlink).ToList();
        }

        public int Count { get { return items.Count; } }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public partial class SoundEffect : HostObject
    {
        internal SoundEffect(Func<bool, IList<Bag>> bags, object parent) : base(bags, parent) { }

        public string Name { get => Get(""); set => Set(value); }
    }

    /// <summary>The source of a linked shape.</summary>
    public partial class LinkFormat : HostObject
    {
        internal LinkFormat(Func<bool, IList<Bag>> bags, object shape) : base(bags, shape) { }

        public string SourceFullName { get => Get(""); set => Set(value); }
        public PpUpdateOption AutoUpdate { get => Get(PpUpdateOption.ppUpdateOptionManual); set => Set(value); }
    }
}
