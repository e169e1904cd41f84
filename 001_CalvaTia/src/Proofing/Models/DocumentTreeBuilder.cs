using System;
using System.Collections;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Model;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;
using FillFormat = Microsoft.Office.Interop.PowerPoint.FillFormat;
using LineFormat = Microsoft.Office.Interop.PowerPoint.LineFormat;
using ShadowFormat = Microsoft.Office.Interop.PowerPoint.ShadowFormat;
using ThreeDFormat = Microsoft.Office.Interop.PowerPoint.ThreeDFormat;
using Adjustments = Microsoft.Office.Interop.PowerPoint.Adjustments;
using CalloutFormat = Microsoft.Office.Interop.PowerPoint.CalloutFormat;
using ConnectorFormat = Microsoft.Office.Interop.PowerPoint.ConnectorFormat;
using GroupShapes = Microsoft.Office.Interop.PowerPoint.GroupShapes;
using TextEffectFormat = Microsoft.Office.Interop.PowerPoint.TextEffectFormat;
using TextFrame = Microsoft.Office.Interop.PowerPoint.TextFrame;
using Font = Microsoft.Office.Interop.PowerPoint.Font;
using Chart = Microsoft.Office.Interop.PowerPoint.Chart;
using ChartTitle = Microsoft.Office.Interop.PowerPoint.ChartTitle;
using XlConstants = Microsoft.Office.Interop.PowerPoint.XlConstants;
using XlColorIndex = Microsoft.Office.Interop.PowerPoint.XlColorIndex;
using XlLineStyle = Microsoft.Office.Interop.PowerPoint.XlLineStyle;
using XlBorderWeight = Microsoft.Office.Interop.PowerPoint.XlBorderWeight;
using Tags = Microsoft.Office.Interop.PowerPoint.Tags;
using BulletFormat = Microsoft.Office.Interop.PowerPoint.BulletFormat;
using GradientStop = Microsoft.Office.Core.GradientStop;

namespace CalvaTia.Proofing.Models
{
    /// <summary>
    /// Apart from PINPOSITION the class holds no state, and every builder returns a newly created
    /// TreeNode, so walking the same presentation twice yields two independent trees. The methods
    /// shown only read interop properties; they never assign to them.
    /// </summary>
    public static class DocumentTreeBuilder
    {
        /// <summary>
        /// A single ShapePinPosition, constructed with a null argument and created once when the
        /// class is first used. CreateShape asks it for a value through Get(wrapper), so the shape
        /// is supplied at each call rather than at construction.
        /// </summary>
        public static IAttribute PINPOSITION = new ShapePinPosition(null);

        /// <summary>
        /// Entry point. The presentation comes from app.ActiveWindow, so a document window must be
        /// open and active when this is called. Nothing here catches exceptions: if there is no
        /// window, or if any unguarded step below throws, the exception reaches the caller and no
        /// tree is returned.
        /// </summary>
        public static TreeNode Build(Application app, Container container)
        {
            return CreatePresentation(app.ActiveWindow.Presentation, container);
        }

        
        /// <summary>
        /// Root "Document" node with children in a fixed order: page setup, slides, designs and
        /// then tags. None of these calls is wrapped in try/catch, so an exception from page setup,
        /// from a slide heading or from a master propagates out of this method and the whole build
        /// fails.
        /// </summary>
        public static TreeNode CreatePresentation(Presentation presentation, Container container)
        {
            TreeNode node = TreeNodeUtils.Create("Document");

            // Page setup comes first so that slide dimensions appear before any shape positions
            // that depend on them.
            node.AddNode(CreatePageSetup(presentation.PageSetup));
            node.AddNode(CreateSlides(presentation.Slides, presentation));
            // The container goes only into the designs branch; it is what CreateCustomColorPalette
            // later hands to ColorPaletteFactory.
            node.AddNode(CreateDesigns(presentation.Designs, container));

            // A presentation with no tags gets no Tags node rather than an empty one; slides and
            // shapes apply the same Count > 0 rule before calling CreateTags.
            if (presentation.Tags.Count > 0)
            {
                node.AddNode(CreateTags(presentation.Tags));
            }

            return node;
        }

        /// <summary>
        /// One child per slide, in collection order. This is the only caller that passes
        /// ParentType.Slide, and CreateSlide is the only place that hands a real Slide and
        /// Presentation to CreateShapes; masters, layouts and charts pass null for both.
        /// </summary>
        public static TreeNode CreateSlides(Slides slides, Presentation presentation)
        {
            TreeNode node = TreeNodeUtils.Create("Slides");
            foreach (Slide slide in slides)
            {
                node.AddNode(CreateSlide(slide, presentation, ParentType.Slide));
            }
            return node;
        }

        /// <summary>
        /// Five page-setup entries. Each value is wrapped in a lambda, so when the property read
        /// actually happens is left to TreeNodeUtils rather than fixed here.
        /// </summary>
        public static TreeNode CreatePageSetup(PageSetup setup)
        {
            TreeNode node = TreeNodeUtils.Create("Page setup");
            node.AddNode(TreeNodeUtils.Create("Notes orientation", () => setup.NotesOrientation));
            node.AddNode(TreeNodeUtils.Create("Slide height", () => setup.SlideHeight));
            node.AddNode(TreeNodeUtils.Create("Slide orientation", () => setup.SlideOrientation));
            node.AddNode(TreeNodeUtils.Create("Slide size", () => setup.SlideSize));
            node.AddNode(TreeNodeUtils.Create("Slide width", () => setup.SlideWidth));
            return node;
        }

        public static TreeNode CreateFonts(Fonts fonts)
        {
            TreeNode node = TreeNodeUtils.Create("Fonts");
            foreach (object fontObject in fonts)
            {
                Font font = (Font)fontObject;
            }
            return node;
        }

        /// <summary>
        /// Designs are enumerated through the MelmeTor ToEnumerable&lt;Design&gt; extension instead
        /// of a plain foreach. Each design gets its own subtree, and the same container is passed
        /// to every one of them.
        /// </summary>
        public static TreeNode CreateDesigns(Designs designs, Container container)
        {
            TreeNode node = TreeNodeUtils.Create("Designs");
            foreach(Design design in designs.ToEnumerable<Design>(false))
            {
                node.AddNode(CreateDesign(design, container));
            }
            return node;
        }

        /// <summary>
        /// The design name is supplied as the node's value; the only child is the design's slide
        /// master, which in turn carries shapes, colours, layouts and the theme.
        /// </summary>
        public static TreeNode CreateDesign(Design design, Container container)
        {
            TreeNode node = TreeNodeUtils.Create("Design", () => design.Name);
            node.AddNode(CreateMaster(design.SlideMaster, container));

            return node;
        }

        /// <summary>
        /// Master subtree: shapes built with no slide or presentation and ParentType.Master, the
        /// master's ColorScheme, its custom layouts and then its Office theme. Nothing in this
        /// method is guarded, so a failing master property propagates through CreateDesign and
        /// CreateDesigns and ends the whole build.
        /// </summary>
        public static TreeNode CreateMaster(Master master, Container container)
        {
            TreeNode node = TreeNodeUtils.Create("Master", () => master.Name);
            // Master shapes are individually guarded inside CreateShapes, so a broken shape on the
            // master is logged and skipped without affecting the rest of the master.
            node.AddNode(CreateShapes(master.Shapes, null, null, ParentType.Master));
            node.AddNode(CreateColorTheme(master.ColorScheme));
            node.AddNode(CreateCustomLayouts(master.CustomLayouts));
            node.AddNode(CreateOfficeTheme(master.Theme, container));
            // Hyperlinks are added only when the master has at least one, so masters without links
            // show no empty Hyperlinks node.
            if (master.Hyperlinks.Count > 0)
            {
                node.AddNode(CreateHyperlinks(master.Hyperlinks));
            }
            return node;
        }

        /// <summary>
        /// One "Custom layout" child per layout, carrying its name, its Preserved flag and its
        /// shapes built with ParentType.Layout. Because layout is the foreach variable, each lambda
        /// captures the layout of its own iteration (C# 5 and later give every iteration a fresh
        /// variable).
        /// </summary>
        public static TreeNode CreateCustomLayouts(CustomLayouts customLayouts)
        {
            TreeNode node = TreeNodeUtils.Create("Custom layouts");
            foreach (CustomLayout layout in customLayouts)
            {
                TreeNode layoutNode = TreeNodeUtils.Create("Custom layout");
                layoutNode.AddNode(TreeNodeUtils.Create("Name", () => layout.Name));
                layoutNode.AddNode(TreeNodeUtils.Create("Preserved", () => layout.Preserved));
                // Layout shapes get neither slide nor presentation, so ShapeWrapper sees them
                // without any slide context.
                layoutNode.AddNode(CreateShapes(layout.Shapes, null, null, ParentType.Layout));
                node.AddNode(layoutNode);
            }
            return node;
        }

        /// <summary>
        /// Theme fonts come first, then theme colours; only the colour branch needs the container,
        /// for the custom palette.
        /// </summary>
        public static TreeNode CreateOfficeTheme(OfficeTheme theme, Container container)
        {
            TreeNode node = TreeNodeUtils.Create("Office theme");
            node.AddNode(CreateThemeFontScheme(theme.ThemeFontScheme));
            node.AddNode(CreateThemeColorScheme(theme.ThemeColorScheme, container));

            return node;
        }
        /// <summary>
        /// Two-argument overload of CreateThemeColorScheme, chosen over the one-argument version by
        /// argument count. It wraps the standard theme slots and the custom palette under one
        /// "Theme color scheme" node, so that label occurs at two nested levels.
        /// </summary>
        private static TreeNode CreateThemeColorScheme(ThemeColorScheme themeColorScheme, Container container)
        {
            TreeNode node = TreeNodeUtils.Create("Theme color scheme");
            node.AddNode(CreateThemeColorScheme(themeColorScheme));
            node.AddNode(CreateCustomColorPalette(themeColorScheme, container));
            return node;
        }

        /// <summary>
        /// Extraction is delegated to a ColorPaletteFactory built on the passed container. Each
        /// returned item's Value is formatted with "X6", upper-case hex padded to at least six
        /// digits, so a value of 255 becomes "0000FF" and 16711680 becomes "FF0000".
        /// </summary>
        private static TreeNode CreateCustomColorPalette(ThemeColorScheme themeColorScheme, Container container)
        {
            TreeNode node = TreeNodeUtils.Create("Custom color palette");
            // The empty catch means any failure in the factory or while formatting leaves the
            // palette node in the tree with whatever children had been added before the exception,
            // possibly none, and nothing is logged.
            try
            {
                node.AddNodeRange(new ColorPaletteFactory(container).ExtractCustomColorRGBs(themeColorScheme).Select(a => TreeNodeUtils.Create(a.Value.ToString("X6"))));
            }
            catch { }

            return node;
        }

        /// <summary>
        /// Lists the theme colour slots by enumerating every member of MsoThemeColorSchemeIndex
        /// through Enum.GetValues; each node is labelled with the member name and valued with that
        /// slot's RGB in six-digit hex.
        /// </summary>
        private static TreeNode CreateThemeColorScheme(ThemeColorScheme themeColorScheme)
        {
            TreeNode node = TreeNodeUtils.Create("Theme color scheme");
            foreach (var sc in Enum.GetValues(typeof(MsoThemeColorSchemeIndex)))
            {
                // The boxed enum value is cast into a typed local declared inside the loop, so
                // each lambda captures its own index and calls Colors with the slot of its
                // iteration, not the last one.
                MsoThemeColorSchemeIndex val = (MsoThemeColorSchemeIndex)sc;
                node.AddNode(TreeNodeUtils.Create(val.ToString(), () => themeColorScheme.Colors(val).RGB.ToString("X6")));
            }
            return node;
        }

        /// <summary>
        /// Major and minor fonts each go through the two-argument overload, which adds one node per
        /// ThemeFont in the collection; the string argument only becomes part of the label.
        /// </summary>
        public static TreeNode CreateThemeFontScheme(ThemeFontScheme themeFontScheme)
        {
            TreeNode node = TreeNodeUtils.Create("Theme font scheme");
            node.AddNode(CreateThemeFontScheme(themeFontScheme.MajorFont, "MajorFont"));
            node.AddNode(CreateThemeFontScheme(themeFontScheme.MinorFont, "MinorFont"));

            return node;
        }

        /// <summary>
        /// The name is appended directly to "Theme font" to form the label.
        /// </summary>
        public static TreeNode CreateThemeFontScheme(ThemeFonts themeFonts, string name)
        {
            TreeNode node = TreeNodeUtils.Create("Theme font" + name);

            // Every ThemeFont yields a child labelled "Value" holding its Name; the children carry
            // the same label, so only their order tells them apart.
            foreach (ThemeFont tf in themeFonts)
            {
                node.AddNode(TreeNodeUtils.Create("Value", () => tf.Name));
            }

            return node;
        }

        /// <summary>
        /// Walks the master's ColorScheme as RGBColor items in collection order and shows each as
        /// six-digit hex, every child labelled "Color".
        /// </summary>
        public static TreeNode CreateColorTheme(ColorScheme theme)
        {
            TreeNode node = TreeNodeUtils.Create("Color scheme");
            foreach (RGBColor color in theme)
            {
                node.AddNode(TreeNodeUtils.Create("Color", () => color.RGB.ToString("X6")));
            }
            return node;
        }

        /// <summary>
        /// Shared by masters and slides. Both callers check Count &gt; 0 first, so this method is
        /// never asked to produce an empty Hyperlinks node.
        /// </summary>
        public static TreeNode CreateHyperlinks(Hyperlinks hyperlinks)
        {
            TreeNode node = TreeNodeUtils.Create("Hyperlinks");
            foreach (Hyperlink hyperlink in hyperlinks)
            {
                node.AddNode(CreateHyperlink(hyperlink));
            }
            return node;
        }

        /// <summary>
        /// Seven properties of a single hyperlink. Also used for the hyperlink of each
        /// ActionSetting, where CreateActionSetting guards the call because the hyperlink read may
        /// throw.
        /// </summary>
        public static TreeNode CreateHyperlink(Hyperlink hyperlink)
        {
            TreeNode node = TreeNodeUtils.Create("Hyperlink");
            node.AddNode(TreeNodeUtils.Create("Address", () => hyperlink.Address));
            node.AddNode(TreeNodeUtils.Create("EmailSubject", () => hyperlink.EmailSubject));
            node.AddNode(TreeNodeUtils.Create("ScreenTip", () => hyperlink.ScreenTip));
            node.AddNode(TreeNodeUtils.Create("ShowAndReturn", () => hyperlink.ShowAndReturn));
            node.AddNode(TreeNodeUtils.Create("SubAddress", () => hyperlink.SubAddress));
            node.AddNode(TreeNodeUtils.Create("TextToDisplay", () => hyperlink.TextToDisplay));
            node.AddNode(TreeNodeUtils.Create("Type", () => hyperlink.Type));
            return node;
        }

        /// <summary>
        /// The heading is built immediately with string.Format from the slide name, design name,
        /// layout enum and custom layout name, so a failure in any of these reads throws before the
        /// node exists. Example: slide "Slide1", design "Office Theme", layout ppLayoutText and
        /// custom layout "Title and Content" give Slide: "Slide1" design: "Office Theme" layout:
        /// ppLayoutText custom layout: Title and Content.
        /// </summary>
        public static TreeNode CreateSlide(Slide slide, Presentation presentation, ParentType parentType)
        {
            TreeNode node = TreeNodeUtils.Create(string.Format("Slide: \"{0}\" design: \"{1}\" layout: {2} custom layout: {3}", slide.Name, slide.Design.Name, slide.Layout, slide.CustomLayout.Name));
            // The caller's parentType is passed on unchanged, together with the real slide and
            // presentation.
            node.AddNode(CreateShapes(slide.Shapes, slide, presentation, parentType));
            // Timeline and hyperlinks are each in their own try with an empty catch, so a slide
            // whose timeline cannot be read still gets its hyperlinks and tags; a failure simply
            // leaves that child out.
            try
            {
                if (slide.TimeLine != null)
                {
                    node.AddNode(CreateTimeLine(slide.TimeLine));
                } 
            }
            catch { }
            try
            {
                if (slide.Hyperlinks.Count > 0)
                {
                    node.AddNode(CreateHyperlinks(slide.Hyperlinks));
                }
            }
            catch { }
            // Tags are not guarded, so an exception while reading slide tags propagates out of
            // CreateSlides.
            if (slide.Tags.Count > 0)
            {
                node.AddNode(CreateTags(slide.Tags));
            }
            return node;
        }

        /// <summary>
        /// Adds one child per shape. Each shape is built inside its own try, so an exception
        /// anywhere in its subtree that is not caught deeper drops just that shape, writes the
        /// message to the debug log, and lets the loop continue with the next shape.
        /// </summary>
        public static TreeNode CreateShapes(Shapes shapes, Slide slide, Presentation presentation, ParentType parentType)
        {
            TreeNode node = TreeNodeUtils.Create("Shapes");

            foreach (Shape shape in shapes)
            {
                try
                {
                    node.AddNode(CreateShape(shape, slide, presentation, parentType));
                }
                catch (Exception ex)
                {
                    Logger.Debug(ex.Message);
                }
            }
            // ParentType.Table suppresses the Placeholders section. CreateChart passes it for the
            // chart's own shapes, so chart subtrees never get one; every other caller gets a
            // Placeholders node, even when it has no children.
            if (parentType != ParentType.Table)
            {
                TreeNode placeholdersNode = TreeNodeUtils.Create("Placeholders");
                node.AddNode(placeholdersNode);
                // Each placeholder is guarded like the shapes above, so a single failing
                // placeholder is logged and skipped.
                foreach (Shape shape in shapes.Placeholders)
                {
                    try
                    {
                        // Placeholders are built again with a null slide and
                        // ParentType.Placeholders even when the caller supplied a slide, so a
                        // placeholder shape appears both in the main shape list above and here.
                        placeholdersNode.AddNode(CreateShape(shape, null, presentation, ParentType.Placeholders));
                    }
                    catch (Exception ex)
                    {
                        Logger.Debug(ex.Message);
                    }
                }
            }

            return node;
        }

        /// <summary>
        /// Each shape node is a ShapeWrapper rather than a plain TreeNode. It is created with a
        /// fresh Container.CreateTestContainer() rather than the container passed to Build, plus
        /// the slide, presentation and parentType supplied by the caller. The rest of the method
        /// appends child sections, most of them only when the corresponding feature is present.
        /// </summary>
        public static TreeNode CreateShape(Shape shape, Slide slide, Presentation presentation, ParentType parentType)
        {
            ShapeWrapper wrapper = new ShapeWrapper(Container.CreateTestContainer(), shape, slide, null, presentation, parentType, true);
            // The display text is fixed to the shape type and name, e.g. "Shape: msoAutoShape;
            // Name:Rectangle 3", replacing the wrapper's default text.
            wrapper.ToTextConverter = new ConverterTreeNodeStaticText("Shape: " + shape.Type + "; Name:" + shape.Name);

            wrapper.AddNode(TreeNodeUtils.Create("Type", () => shape.Type));
            wrapper.AddNode(TreeNodeUtils.Create("Id", () => shape.Id));
            wrapper.AddNode(TreeNodeUtils.Create("Name", () => shape.Name));
            // Position and Extent each pack two numbers into one string, such as "x=10, y=20" and
            // "width=200, height=50".
            wrapper.AddNode(TreeNodeUtils.Create("Position", () => "x=" + shape.Left + ", y=" + shape.Top));
            wrapper.AddNode(TreeNodeUtils.Create("Extent", () => "width=" + shape.Width + ", height=" + shape.Height));
            wrapper.AddNode(TreeNodeUtils.Create("Rotation", () => shape.Rotation));
            wrapper.AddNode(TreeNodeUtils.Create("Connector", () => shape.Connector));
            // This second "Position" child is not read from the shape; it is the value of the
            // shared PINPOSITION attribute for this wrapper.
            wrapper.AddNode(TreeNodeUtils.Create("Position", () => DocumentTreeBuilder.PINPOSITION.Get(wrapper)));
            // The support flag is tested first and && short-circuits, so shape.Title is never read
            // when the application lacks SmartArt and chart support. The node is added only for a
            // non-empty title.
            if(ShapeWrapper.ApplicationSupportsSmartArtsAndCharts && !string.IsNullOrEmpty(shape.Title))
            {
                wrapper.AddNode(TreeNodeUtils.Create("Title", () => shape.Title));
            }
            // Text sections need a text frame. The raw text node is added only when the text is
            // non-empty, with line breaks made visible by ReplaceWhitespace, while the TextFrame,
            // TextFrame2 and TextEffect sections are added for any shape that has a frame,
            // including an empty one.
            if (shape.HasTextFrame == MsoTriState.msoTrue)
            {
                if (!string.IsNullOrEmpty(shape.TextFrame.TextRange.Text))
                {
                    wrapper.AddNode(TreeNodeUtils.Create("Text", () => ReplaceWhitespace(shape.TextFrame.TextRange.Text)));
                }
                wrapper.AddNode(CreateTextFrame(shape.TextFrame));
                wrapper.AddNode(CreateTextFrame2(shape.TextFrame2));
                wrapper.AddNode(CreateTextEffectFormat(shape.TextEffect));
            }
            // Fill and line sections are added whenever those objects are non-null; their
            // visibility is recorded inside the sections instead of deciding whether they appear.
            if (shape.Fill != null)
            {
                wrapper.AddNode(CreateFillFormat(shape.Fill));
            }
            if (!(shape.Line is null))
            {
                wrapper.AddNode(CreateLineFormat(shape.Line));
            }
            // Effects appear only when active: shadow and 3-D when Visible is msoTrue, reflection
            // and soft edge when their type is not the None member, glow when the radius is
            // positive. The null test comes first, so a null effect object is never dereferenced.
            if (shape.Shadow != null && shape.Shadow.Visible == MsoTriState.msoTrue)
            {
                wrapper.AddNode(CreateShadowFormat(shape.Shadow));
            }
            if (shape.Reflection != null && shape.Reflection.Type != MsoReflectionType.msoReflectionTypeNone)
            {
                wrapper.AddNode(CreateReflectionFormat(shape.Reflection));
            }
            // A glow with radius 0 counts as absent even if other glow properties are set.
            if (shape.Glow != null && shape.Glow.Radius > 0)
            {
                wrapper.AddNode(CreateGlowFormat(shape.Glow));
            }
            if (shape.SoftEdge != null && shape.SoftEdge.Type != MsoSoftEdgeType.msoSoftEdgeTypeNone)
            {
                wrapper.AddNode(CreateSoftEdgeFormat(shape.SoftEdge));
            }
            if (shape.ThreeD != null && shape.ThreeD.Visible == MsoTriState.msoTrue)
            {
                wrapper.AddNode(CreateThreeDFormat(shape.ThreeD));
            }
            // Shape tags follow the same rule as presentation and slide tags: no node for zero
            // tags.
            if (shape.Tags.Count > 0)
            {
                wrapper.AddNode(CreateTags(shape.Tags));
            }
            if (shape.Callout != null)
            {
                wrapper.AddNode(CreateCalloutFormat(shape.Callout));
            }
            // Action settings, animation settings and link format each sit in a separate try with
            // an empty catch. A shape whose read of one of these throws simply lacks that section,
            // and the other two are still attempted.
            try
            {
                if (shape.ActionSettings != null)
                {
                    wrapper.AddNode(CreateActionSettings(shape.ActionSettings));
                }
            }
            catch { }
            try
            {
                if (shape.AnimationSettings != null)
                {
                    wrapper.AddNode(CreateAnimationSettings(shape.AnimationSettings));
                }
            }
            catch { }
            try
            {
                if (shape.LinkFormat != null)
                {
                    wrapper.AddNode(CreateLinkFormat(shape.LinkFormat));
                }
            }
            catch { }
            // Placeholders get their PlaceholderFormat; plain autoshapes get their AutoShapeType
            // and, when at least one adjustment exists, the adjustment values. Other shape types
            // get neither.
            if (shape.Type == MsoShapeType.msoPlaceholder)
            {
                wrapper.AddNode(CreatePlaceholderFormat(shape.PlaceholderFormat));
            }
            else if (shape.Type == MsoShapeType.msoAutoShape)
            {
                wrapper.AddNode(TreeNodeUtils.Create("AutoShapeType", () => shape.AutoShapeType));
                if (shape.Adjustments != null && shape.Adjustments.Count > 0)
                {
                    wrapper.AddNode(CreateAdjustments(shape.Adjustments));
                }
            }
            // Content branch: at most one of group, table, SmartArt or chart is chosen, tested in
            // that order. A placeholder counts as a table, SmartArt or chart when its
            // ContainedType says so, so a content placeholder holding a table is expanded like a
            // table shape; ContainedType is read only after Type has matched msoPlaceholder.
            if (shape.Type == MsoShapeType.msoGroup)
            {
                wrapper.AddNode(CreateGroupShapes(shape.GroupItems));
            }
            else if (shape.Type == MsoShapeType.msoTable || (shape.Type == MsoShapeType.msoPlaceholder && shape.PlaceholderFormat.ContainedType == MsoShapeType.msoTable))
            {
                // The whole Shape is passed rather than its Table, because CreateTableCells reads
                // shape.Table itself.
                wrapper.AddNode(CreateTableCells(shape));
            }
            else if (ShapeWrapper.ApplicationSupportsSmartArtsAndCharts && (shape.Type == MsoShapeType.msoSmartArt || (shape.Type == MsoShapeType.msoPlaceholder && shape.PlaceholderFormat.ContainedType == MsoShapeType.msoSmartArt)))
            {
                // Reached only with the support flag set; otherwise the branch is skipped without
                // ever touching shape.SmartArt, and the same holds for shape.Chart below.
                wrapper.AddNode(CreateSmartArt(shape.SmartArt));
            }
            else if (ShapeWrapper.ApplicationSupportsSmartArtsAndCharts && (shape.Type == MsoShapeType.msoChart || (shape.Type == MsoShapeType.msoPlaceholder && shape.PlaceholderFormat.ContainedType == MsoShapeType.msoChart)))
            {
                wrapper.AddNode(CreateChart(shape.Chart));
            }
            // Connector shapes add their ConnectorFormat last, independently of the content branch
            // above.
            if (shape.Connector == MsoTriState.msoTrue)
            {
                wrapper.AddNode(CreateConnectorFormat(shape.ConnectorFormat));
            }
            // The wrapper is returned as its TreeNode base, so callers add it like any other node.
            return wrapper;
        }

        /// <summary>
        /// Interactive sequences are collected under one node built by CreateSequences, while the
        /// main sequence is added directly as a single Sequence node.
        /// </summary>
        public static TreeNode CreateTimeLine(TimeLine shape)
        {
            TreeNode node = TreeNodeUtils.Create("TimeLine");
            node.AddNode(CreateSequences(shape.InteractiveSequences, "Interactive sequences"));
            node.AddNode(CreateSequence(shape.MainSequence));
            return node;
        }

        /// <summary>
        /// One child per ActionSetting in the collection; used both for shapes and, through
        /// CreateTextRange, for every text range.
        /// </summary>
        public static TreeNode CreateActionSettings(ActionSettings settings)
        {
            TreeNode node = TreeNodeUtils.Create("ActionSettings");
            foreach (ActionSetting setting in settings)
            {
                node.AddNode(CreateActionSetting(setting));
            }
            return node;
        }

        public static TreeNode CreateActionSetting(ActionSetting setting)
        {
            TreeNode node = TreeNodeUtils.Create("ActionSetting");
            node.AddNode(TreeNodeUtils.Create("Action", () => setting.Action));
            node.AddNode(TreeNodeUtils.Create("ActionVerb", () => setting.ActionVerb));
            node.AddNode(TreeNodeUtils.Create("AnimateAction", () => setting.AnimateAction));
            node.AddNode(TreeNodeUtils.Create("Run", () => setting.Run));
            // Only the hyperlink is guarded; if reading or building it throws, that child is left
            // out and the remaining three properties are still added after it.
            try
            {
                node.AddNode(CreateHyperlink(setting.Hyperlink));
            }
            catch { }
            node.AddNode(TreeNodeUtils.Create("ShowAndReturn", () => setting.ShowAndReturn));
            node.AddNode(TreeNodeUtils.Create("SlideShowName", () => setting.SlideShowName));
            node.AddNode(TreeNodeUtils.Create("SoundEffect", () => setting.SoundEffect));
            return node;
        }

        /// <summary>
        /// Eleven legacy animation properties read from the AnimationSettings object; CreateShape
        /// adds this section only when the object is non-null and readable.
        /// </summary>
        public static TreeNode CreateAnimationSettings(AnimationSettings shape)
        {
            TreeNode node = TreeNodeUtils.Create("AnimationSettings");
            node.AddNode(TreeNodeUtils.Create("AdvanceMode", () => shape.AdvanceMode));
            node.AddNode(TreeNodeUtils.Create("AdvanceTime", () => shape.AdvanceTime));
            node.AddNode(TreeNodeUtils.Create("AfterEffect", () => shape.AfterEffect));
            node.AddNode(TreeNodeUtils.Create("AnimateBackground", () => shape.AnimateBackground));
            node.AddNode(TreeNodeUtils.Create("AnimateTextInReverse", () => shape.AnimateTextInReverse));
            node.AddNode(TreeNodeUtils.Create("AnimationOrder", () => shape.AnimationOrder));
            node.AddNode(TreeNodeUtils.Create("ChartUnitEffect", () => shape.ChartUnitEffect));
            node.AddNode(TreeNodeUtils.Create("EntryEffect", () => shape.EntryEffect));
            node.AddNode(TreeNodeUtils.Create("SoundEffect", () => shape.SoundEffect));
            node.AddNode(TreeNodeUtils.Create("TextLevelEffect", () => shape.TextLevelEffect));
            node.AddNode(TreeNodeUtils.Create("TextUnitEffect", () => shape.TextUnitEffect));
            return node;
        }

        /// <summary>
        /// Reached only when shape.LinkFormat is non-null and readable; CreateShape guards the
        /// call.
        /// </summary>
        public static TreeNode CreateLinkFormat(LinkFormat shape)
        {
            TreeNode node = TreeNodeUtils.Create("LinkFormat");
            node.AddNode(TreeNodeUtils.Create("AutoUpdate", () => shape.AutoUpdate));
            node.AddNode(TreeNodeUtils.Create("SourceFullName", () => shape.SourceFullName));
            return node;
        }

        /// <summary>
        /// Seven playback flags of a PlaySettings object, each passed as a lambda.
        /// </summary>
        public static TreeNode CreatePlaySettings(PlaySettings play)
        {
            TreeNode node = TreeNodeUtils.Create("PlaySettings");
            node.AddNode(TreeNodeUtils.Create("ActionVerb", () => play.ActionVerb));
            node.AddNode(TreeNodeUtils.Create("HideWhileNotPlaying", () => play.HideWhileNotPlaying));
            node.AddNode(TreeNodeUtils.Create("LoopUntilStopped", () => play.LoopUntilStopped));
            node.AddNode(TreeNodeUtils.Create("PauseAnimation", () => play.PauseAnimation));
            node.AddNode(TreeNodeUtils.Create("PlayOnEntry", () => play.PlayOnEntry));
            node.AddNode(TreeNodeUtils.Create("RewindMovie", () => play.RewindMovie));
            node.AddNode(TreeNodeUtils.Create("StopAfterSlides", () => play.StopAfterSlides));
            return node;
        }

        /// <summary>
        /// The name is appended to "Sequences" to form the label; each sequence in the collection
        /// becomes a Sequence node.
        /// </summary>
        public static TreeNode CreateSequences(Sequences sequences, string name)
        {
            TreeNode node = TreeNodeUtils.Create("Sequences" + name);
            foreach (Sequence sequence in sequences)
            {
                node.AddNode(CreateSequence(sequence));
            }
            return node;
        }

        /// <summary>
        /// Effects are added in the order the sequence enumerates them; an empty sequence yields a
        /// node with no children.
        /// </summary>
        public static TreeNode CreateSequence(Sequence sequence)
        {
            TreeNode node = TreeNodeUtils.Create("Sequence");
            foreach (Effect effect in sequence)
            {
                node.AddNode(CreateEffect(effect));
            }
            return node;
        }

        /// <summary>
        /// Behaviours come first, then display name and effect information. EffectParameters is
        /// built inside a try with an empty catch, so a failure there omits that child while the
        /// six scalar properties that follow are still added.
        /// </summary>
        public static TreeNode CreateEffect(Effect effectx)
        {
            Effect effect = effectx;
            TreeNode node = TreeNodeUtils.Create("Effect");
            node.AddNode(CreateAnimationBehaviors(effect.Behaviors));
            node.AddNode(TreeNodeUtils.Create("DisplayName", () => effect.DisplayName));
            node.AddNode(CreateEffectInformation(effect.EffectInformation));
            try
            {
                node.AddNode(CreateEffectParameters(effect.EffectParameters));
            }
            catch { }
            node.AddNode(TreeNodeUtils.Create("EffectType", () => effect.EffectType));
            node.AddNode(TreeNodeUtils.Create("Exit", () => effect.Exit));
            node.AddNode(TreeNodeUtils.Create("Index", () => effect.Index));
            node.AddNode(TreeNodeUtils.Create("Paragraph", () => effect.Paragraph));
            node.AddNode(TreeNodeUtils.Create("TextRangeLength", () => effect.TextRangeLength));
            node.AddNode(TreeNodeUtils.Create("TextRangeStart", () => effect.TextRangeStart));
            return node;
        }

        public static TreeNode CreateEffectInformation(EffectInformation col)
        {
            TreeNode node = TreeNodeUtils.Create("EffectInformation");
            node.AddNode(TreeNodeUtils.Create("AfterEffect", () => col.AfterEffect));
            node.AddNode(TreeNodeUtils.Create("AnimateBackground", () => col.AnimateBackground));
            node.AddNode(TreeNodeUtils.Create("AnimateTextInReverse", () => col.AnimateTextInReverse));
            node.AddNode(TreeNodeUtils.Create("BuildByLevelEffect", () => col.BuildByLevelEffect));
            node.AddNode(TreeNodeUtils.Create("TextUnitEffect", () => col.TextUnitEffect));
            return node;
        }

        /// <summary>
        /// Color2 is shown through the PowerPoint ColorFormat overload, labelled "ColorFormat:
        /// Color2".
        /// </summary>
        public static TreeNode CreateEffectParameters(EffectParameters paremeters)
        {
            TreeNode node = TreeNodeUtils.Create("EffectParameters");
            node.AddNode(TreeNodeUtils.Create("Amount", () => paremeters.Amount));
            node.AddNode(CreateColorFormat(paremeters.Color2, "Color2"));
            node.AddNode(TreeNodeUtils.Create("Direction", () => paremeters.Direction));
            node.AddNode(TreeNodeUtils.Create("FontName", () => paremeters.FontName));
            node.AddNode(TreeNodeUtils.Create("Relative", () => paremeters.Relative));
            node.AddNode(TreeNodeUtils.Create("Size", () => paremeters.Size));
            return node;
        }

        /// <summary>
        /// One node per AnimationBehavior in the collection, each showing four properties.
        /// </summary>
        public static TreeNode CreateAnimationBehaviors(AnimationBehaviors animationBehaviors)
        {
            TreeNode node = TreeNodeUtils.Create("AnimationBehaviors");
            foreach (AnimationBehavior v in animationBehaviors)
            {
                node.AddNode(CreateAnimationBehavior(v));
            }
            return node;
        }

        public static TreeNode CreateAnimationBehavior(AnimationBehavior behavior)
        {
            // nameof yields the string "AnimationBehavior"; ColorEffect is handed over as the raw
            // object.
            TreeNode node = TreeNodeUtils.Create(nameof(AnimationBehavior));
            node.AddNode(TreeNodeUtils.Create("Accumulate", () => behavior.Accumulate));
            node.AddNode(TreeNodeUtils.Create("Additive", () => behavior.Additive));
            node.AddNode(TreeNodeUtils.Create("Type", () => behavior.Type));
            node.AddNode(TreeNodeUtils.Create("ColorEffect", () => behavior.ColorEffect));
            return node;
        }

        /// <summary>
        /// Walks Table.Rows and each row's Cells with zero-based counters kept here, independent of
        /// the interop's own indexes. All cells go flat under one "Cells" node rather than being
        /// grouped by row: a 2 by 3 table yields six children labelled Cell 0:0, Cell 0:1, Cell
        /// 0:2, Cell 1:0, Cell 1:1 and Cell 1:2.
        /// </summary>
        public static TreeNode CreateTableCells(Shape shape)
        {
            TreeNode node = TreeNodeUtils.Create("Cells");

            var index = 0;
            foreach (Row r in shape.Table.Rows)
            {
                // The cell counter restarts at 0 for every row, while the row counter only
                // advances after the inner loop finishes.
                int cellIndex = 0;

                foreach (Cell c in r.Cells)
                {
                    node.AddNode(CreateTableCell(c, index, cellIndex));
                    cellIndex++;
                }

                index++;
            }
            return node;
        }

        /// <summary>
        /// A cell node holds its borders followed by the shape that carries its text and fill.
        /// </summary>
        public static TreeNode CreateTableCell(Cell cell, int rowIndex, int cellIndex)
        {
            TreeNode node = TreeNodeUtils.Create($"Cell {rowIndex}:{cellIndex}");
            node.AddNode(CreateTableCellBorders(cell));
            node.AddNode(CreateTableCellShape(cell.Shape));
            return node;
        }

        /// <summary>
        /// Loops over every PpBorderType member, fetches the matching LineFormat from cell.Borders
        /// and reuses CreateLineFormat for it.
        /// </summary>
        public static TreeNode CreateTableCellBorders(Cell cell)
        {
            TreeNode node = TreeNodeUtils.Create("Borders");
            foreach (object o in Enum.GetValues(typeof(PpBorderType)))
            {
                TreeNode line = CreateLineFormat(cell.Borders[(PpBorderType)o]);
                // The generic "LineFormat" label is replaced by the enum name without its first
                // two characters, so ppBorderTop is shown as BorderTop.
                line.ToTextConverter = new ConverterTreeNodeStaticText(o.ToString().Substring(2));
                node.AddNode(line);
            }
            return node;
        }

        /// <summary>
        /// Reduced form of CreateShape for the shape behind a cell: geometry, then text and both
        /// text frames when a frame exists, then fill when non-null; there are no effects, tags or
        /// TextEffect.
        /// </summary>
        public static TreeNode CreateTableCellShape(Shape shape)
        {
            TreeNode node = TreeNodeUtils.Create("CellShape");
            node.AddNode(TreeNodeUtils.Create("Position", () => "x=" + shape.Left + ", y=" + shape.Top));
            node.AddNode(TreeNodeUtils.Create("Extent", () => "width=" + shape.Width + ", height=" + shape.Height));
            if (shape.HasTextFrame == MsoTriState.msoTrue)
            {
                if (!string.IsNullOrEmpty(shape.TextFrame.TextRange.Text))
                {
                    node.AddNode(TreeNodeUtils.Create("Text", () => ReplaceWhitespace(shape.TextFrame.TextRange.Text)));
                }
                node.AddNode(CreateTextFrame(shape.TextFrame));
                node.AddNode(CreateTextFrame2(shape.TextFrame2));
            }
            if(shape.Fill != null)
            {
                node.AddNode(CreateFillFormat(shape.Fill));
            }
            return node;
        }

        /// <summary>
        /// Called only for soft edges whose type is not the None member; lists type and radius.
        /// </summary>
        public static TreeNode CreateSoftEdgeFormat(SoftEdgeFormat col)
        {
            TreeNode node = TreeNodeUtils.Create("SoftEdgeFormat");
            node.AddNode(TreeNodeUtils.Create("Type", () => col.Type));
            node.AddNode(TreeNodeUtils.Create("Radius", () => col.Radius));
            return node;
        }

        /// <summary>
        /// Records all 27 ThreeDFormat properties unconditionally; CreateShape calls it only when
        /// Visible is msoTrue.
        /// </summary>
        public static TreeNode CreateThreeDFormat(ThreeDFormat f)
        {
            TreeNode node = TreeNodeUtils.Create("ThreeDFormat");
            node.AddNode(TreeNodeUtils.Create("BevelBottomDepth", () => f.BevelBottomDepth));
            node.AddNode(TreeNodeUtils.Create("BevelBottomInset", () => f.BevelBottomInset));
            node.AddNode(TreeNodeUtils.Create("BevelBottomType", () => f.BevelBottomType));
            node.AddNode(TreeNodeUtils.Create("BevelTopDepth", () => f.BevelTopDepth));
            node.AddNode(TreeNodeUtils.Create("BevelTopInset", () => f.BevelTopInset));
            node.AddNode(TreeNodeUtils.Create("BevelTopType", () => f.BevelTopType));
            node.AddNode(TreeNodeUtils.Create("ContourColor", () => f.ContourColor));
            node.AddNode(TreeNodeUtils.Create("ContourWidth", () => f.ContourWidth));
            node.AddNode(TreeNodeUtils.Create("Depth", () => f.Depth));
            node.AddNode(TreeNodeUtils.Create("ExtrusionColor", () => f.ExtrusionColor));
            node.AddNode(TreeNodeUtils.Create("ExtrusionColorType", () => f.ExtrusionColorType));
            node.AddNode(TreeNodeUtils.Create("FieldOfView", () => f.FieldOfView));
            node.AddNode(TreeNodeUtils.Create("LightAngle", () => f.LightAngle));
            node.AddNode(TreeNodeUtils.Create("Perspective", () => f.Perspective));
            node.AddNode(TreeNodeUtils.Create("PresetCamera", () => f.PresetCamera));
            node.AddNode(TreeNodeUtils.Create("PresetExtrusionDirection", () => f.PresetExtrusionDirection));
            node.AddNode(TreeNodeUtils.Create("PresetLighting", () => f.PresetLighting));
            node.AddNode(TreeNodeUtils.Create("PresetLightingDirection", () => f.PresetLightingDirection));
            node.AddNode(TreeNodeUtils.Create("PresetLightingSoftness", () => f.PresetLightingSoftness));
            node.AddNode(TreeNodeUtils.Create("PresetMaterial", () => f.PresetMaterial));
            node.AddNode(TreeNodeUtils.Create("PresetThreeDFormat", () => f.PresetThreeDFormat));
            node.AddNode(TreeNodeUtils.Create("ProjectText", () => f.ProjectText));
            node.AddNode(TreeNodeUtils.Create("RotationX", () => f.RotationX));
            node.AddNode(TreeNodeUtils.Create("RotationY", () => f.RotationY));
            node.AddNode(TreeNodeUtils.Create("RotationZ", () => f.RotationZ));
            node.AddNode(TreeNodeUtils.Create("Visible", () => f.Visible));
            node.AddNode(TreeNodeUtils.Create("Z", () => f.Z));

            return node;
        }

        /// <summary>
        /// Adjustments are 1-based in the interop model, so i runs from 1 to Count inclusive and a
        /// count of 0 adds nothing. Each value becomes the label itself, stringified immediately
        /// rather than through a lambda: values 0.25, 0.5 and 0.1 give children "0.25", "0.5" and
        /// "0.1", with the current culture's decimal separator.
        /// </summary>
        public static TreeNode CreateAdjustments(Adjustments adjustments)
        {
            TreeNode node = TreeNodeUtils.Create("Adjustments");
            for (int i = 1; i <= adjustments.Count; i++)
            {
                node.AddNode(TreeNodeUtils.Create(adjustments[i].ToString()));
            }
            return node;
        }

        /// <summary>
        /// Nine callout properties; CreateShape calls this whenever shape.Callout is non-null.
        /// </summary>
        public static TreeNode CreateCalloutFormat(CalloutFormat cof)
        {
            TreeNode node = TreeNodeUtils.Create("CalloutFormat");
            node.AddNode(TreeNodeUtils.Create("Type", () => cof.Type));
            node.AddNode(TreeNodeUtils.Create("Accent", () => cof.Accent));
            node.AddNode(TreeNodeUtils.Create("Angle", () => cof.Angle));
            node.AddNode(TreeNodeUtils.Create("AutoAttach", () => cof.AutoAttach));
            node.AddNode(TreeNodeUtils.Create("AutoLength", () => cof.AutoLength));
            node.AddNode(TreeNodeUtils.Create("Border", () => cof.Border));
            node.AddNode(TreeNodeUtils.Create("DropType", () => cof.DropType));
            node.AddNode(TreeNodeUtils.Create("Gap", () => cof.Gap));
            node.AddNode(TreeNodeUtils.Create("Length", () => cof.Length));
            return node;
        }

        /// <summary>
        /// Connector kind plus whether each end is attached; CreateShape calls it only when
        /// Connector is msoTrue.
        /// </summary>
        public static TreeNode CreateConnectorFormat(ConnectorFormat cf)
        {
            TreeNode node = TreeNodeUtils.Create("ConnectorFormat");
            node.AddNode(TreeNodeUtils.Create("Type", () => cf.Type));
            node.AddNode(TreeNodeUtils.Create("BeginConnected", () => cf.BeginConnected));
            node.AddNode(TreeNodeUtils.Create("EndConnected", () => cf.EndConnected));

            return node;
        }

        /// <summary>
        /// Both AllNodes and Nodes are expanded. Because every node also recurses into its own
        /// children, nodes below the top level occur several times in the tree: directly under All
        /// nodes, under their parent there, and under their parent in Nodes.
        /// </summary>
        public static TreeNode CreateSmartArt(SmartArt smartArt)
        {
            TreeNode node = TreeNodeUtils.Create("SmartArt");
            node.AddNode(CreateSmartArtNodes(smartArt.AllNodes, "All nodes"));
            node.AddNode(CreateSmartArtNodes(smartArt.Nodes, "Nodes"));
            node.AddNode(CreateSmartArtColor(smartArt.Color));
            node.AddNode(CreateSmartArtLayout(smartArt.Layout));
            node.AddNode(CreateSmartArtQuickStyle(smartArt.QuickStyle));
            return node;
        }

        /// <summary>
        /// Category, description, id and name of the SmartArt colour style.
        /// </summary>
        public static TreeNode CreateSmartArtColor(SmartArtColor color)
        {
            TreeNode node = TreeNodeUtils.Create("SmartArt color");
            node.AddNode(TreeNodeUtils.Create("Category", () => color.Category));
            node.AddNode(TreeNodeUtils.Create("Description", () => color.Description));
            node.AddNode(TreeNodeUtils.Create("Id", () => color.Id));
            node.AddNode(TreeNodeUtils.Create("Name", () => color.Name));
            return node;
        }

        /// <summary>
        /// Category, description, id and name of the SmartArt layout.
        /// </summary>
        public static TreeNode CreateSmartArtLayout(SmartArtLayout layout)
        {
            TreeNode node = TreeNodeUtils.Create("SmartArt layout");
            node.AddNode(TreeNodeUtils.Create("Category", () => layout.Category));
            node.AddNode(TreeNodeUtils.Create("Description", () => layout.Description));
            node.AddNode(TreeNodeUtils.Create("Id", () => layout.Id));
            node.AddNode(TreeNodeUtils.Create("Name", () => layout.Name));
            return node;
        }

        /// <summary>
        /// Category, description, id and name of the SmartArt quick style.
        /// </summary>
        public static TreeNode CreateSmartArtQuickStyle(SmartArtQuickStyle quickStyle)
        {
            TreeNode node = TreeNodeUtils.Create("SmartArt layout");
            node.AddNode(TreeNodeUtils.Create("Category", () => quickStyle.Category));
            node.AddNode(TreeNodeUtils.Create("Description", () => quickStyle.Description));
            node.AddNode(TreeNodeUtils.Create("Id", () => quickStyle.Id));
            node.AddNode(TreeNodeUtils.Create("Name", () => quickStyle.Name));
            return node;
        }

        /// <summary>
        /// The name is appended to "Nodes" to form the label. Recursion with CreateSmartArtNode
        /// ends at nodes with no children, so its depth equals that of the SmartArt hierarchy.
        /// </summary>
        public static TreeNode CreateSmartArtNodes(SmartArtNodes nodes, string name)
        {
            TreeNode node = TreeNodeUtils.Create("Nodes" + name);
            foreach (SmartArtNode an in nodes)
            {
                node.AddNode(CreateSmartArtNode(an));
            }
            return node;
        }

        /// <summary>
        /// Each node lists its type and org-chart layout, its Office Core shapes through
        /// CreateShapeRange, its child nodes, and finally its text through the Core TextFrame2
        /// overload.
        /// </summary>
        public static TreeNode CreateSmartArtNode(SmartArtNode smartArtNode)
        {

            TreeNode node = TreeNodeUtils.Create("Node");
            node.AddNode(TreeNodeUtils.Create("Type", () => smartArtNode.Type));
            node.AddNode(TreeNodeUtils.Create("OrgChartLayout", () => smartArtNode.OrgChartLayout));
            node.AddNode(CreateShapeRange(smartArtNode.Shapes));
            node.AddNode(CreateSmartArtNodes(smartArtNode.Nodes, "Nodes"));
            node.AddNode(CreateTextFrame2(smartArtNode.TextFrame2));

            return node;
        }

        /// <summary>
        /// The Core ShapeRange is enumerated as Microsoft.Office.Core.Shape, which routes each item
        /// to the one-argument CreateShape overload below rather than the PowerPoint one. There is
        /// no per-shape try here, so an exception travels up to the enclosing PowerPoint shape,
        /// which CreateShapes then drops and logs.
        /// </summary>
        public static TreeNode CreateShapeRange(Microsoft.Office.Core.ShapeRange range)
        {
            TreeNode node = TreeNodeUtils.Create("Shapes");
            foreach (Microsoft.Office.Core.Shape shape in range)
            {
                node.AddNode(CreateShape(shape));
            }
            return node;
        }

        /// <summary>
        /// The label is "Shape " followed by the text when TextFrame2.HasText is msoTrue, otherwise
        /// just "Shape " with a trailing space; TextFrame2 is read immediately for that label. Fill
        /// and line resolve to the Office Core overloads.
        /// </summary>
        public static TreeNode CreateShape(Microsoft.Office.Core.Shape shape)
        {
            TreeNode node = TreeNodeUtils.Create("Shape " + (shape.TextFrame2.HasText == MsoTriState.msoTrue ? shape.TextFrame2.TextRange.Text : string.Empty));
            node.AddNode(TreeNodeUtils.Create("Type", () => shape.Type));
            node.AddNode(TreeNodeUtils.Create("Title", () => shape.Title));
            node.AddNode(TreeNodeUtils.Create("Left", () => shape.Left));
            node.AddNode(TreeNodeUtils.Create("Top", () => shape.Top));
            node.AddNode(TreeNodeUtils.Create("Width", () => shape.Width));
            node.AddNode(TreeNodeUtils.Create("Height", () => shape.Height));
            node.AddNode(CreateTextFrame2(shape.TextFrame2));
            node.AddNode(CreateFillFormat(shape.Fill));
            node.AddNode(CreateLineFormat(shape.Line));
            return node;
        }

        /// <summary>
        /// One ShapeNode child per element of the Core ShapeNodes collection.
        /// </summary>
        public static TreeNode CreateShapeNodes(Microsoft.Office.Core.ShapeNodes nodes)
        {
            TreeNode node = TreeNodeUtils.Create("ShapeNodes");
            foreach (Microsoft.Office.Core.ShapeNode an in nodes)
            {
                node.AddNode(CreateShapeNode(an));
            }
            return node;
        }

        /// <summary>
        /// Records only the segment type of a node.
        /// </summary>
        public static TreeNode CreateShapeNode(Microsoft.Office.Core.ShapeNode shapeNode)
        {
            TreeNode node = TreeNodeUtils.Create("ShapeNode");
            node.AddNode(TreeNodeUtils.Create("SegmentType", () => shapeNode.SegmentType));

            return node;
        }

        /// <summary>
        /// Same frame properties as the PowerPoint TextFrame2 overload plus PathFormat and
        /// WarpFormat, but only runs are listed. get_Runs is called with -1 for both start and
        /// length, the parameter defaults that cover the whole text.
        /// </summary>
        public static TreeNode CreateTextFrame2(Microsoft.Office.Core.TextFrame2 tf)
        {
            TreeNode node = TreeNodeUtils.Create("TextFrame2");
            node.AddNode(TreeNodeUtils.Create("AutoSize", () => tf.AutoSize));
            node.AddNode(TreeNodeUtils.Create("HasText", () => tf.HasText));
            node.AddNode(TreeNodeUtils.Create("HorizontalAnchor", () => tf.HorizontalAnchor));
            node.AddNode(TreeNodeUtils.Create("MarginBottom", () => tf.MarginBottom));
            node.AddNode(TreeNodeUtils.Create("MarginLeft", () => tf.MarginLeft));
            node.AddNode(TreeNodeUtils.Create("MarginRight", () => tf.MarginRight));
            node.AddNode(TreeNodeUtils.Create("MarginTop", () => tf.MarginTop));
            node.AddNode(TreeNodeUtils.Create("Orientation", () => tf.Orientation));
            node.AddNode(TreeNodeUtils.Create("PathFormat", () => tf.PathFormat));
            node.AddNode(TreeNodeUtils.Create("VerticalAnchor", () => tf.VerticalAnchor));
            node.AddNode(TreeNodeUtils.Create("WarpFormat", () => tf.WarpFormat));
            node.AddNode(TreeNodeUtils.Create("WordWrap", () => tf.WordWrap));

            // If reading the runs throws, a "Runs" node whose value is "Error: " plus the message
            // takes its place, so the failure stays visible in the tree instead of disappearing.
            try
            {
                node.AddNode(CreateTextRange2Runs(tf.TextRange.get_Runs(-1, -1), "Runs"));
            }
            catch (Exception ex)
            {
                node.AddNode(TreeNodeUtils.Create("Runs", () => "Error: " + ex.Message));
            }
            return node;
        }
        /// <summary>
        /// Group members are built with no slide, no presentation and ParentType.None wherever the
        /// group sits. They are not individually guarded: one failing member throws out of this
        /// method and CreateShapes then drops the whole group shape.
        /// </summary>
        public static TreeNode CreateGroupShapes(GroupShapes shapes)
        {
            TreeNode node = TreeNodeUtils.Create("GroupShapes");
            foreach (Shape sh in shapes)
            {
                node.AddNode(CreateShape(sh, null, null, ParentType.None));
            }
            return node;
        }

        /// <summary>
        /// Type, transparency and visibility are always listed. The gradient block is added only
        /// for a visible gradient fill, so a visible solid fill or a hidden gradient fill shows
        /// just the three basic entries and its colours.
        /// </summary>
        public static TreeNode CreateFillFormat(FillFormat fill)
        {
            TreeNode node = TreeNodeUtils.Create("FillFormat");
            node.AddNode(TreeNodeUtils.Create("Type", () => fill.Type));
            node.AddNode(TreeNodeUtils.Create("Transparency", () => fill.Transparency));
            node.AddNode(TreeNodeUtils.Create("Visible", () => fill.Visible));

            if (fill.Visible == MsoTriState.msoTrue && fill.Type == MsoFillType.msoFillGradient)
            {
                node.AddNode(TreeNodeUtils.Create("GradientColorType", () => fill.GradientColorType));
                node.AddNode(TreeNodeUtils.Create("GradientStyle", () => fill.GradientStyle));
                node.AddNode(TreeNodeUtils.Create("GradientVariant", () => fill.GradientVariant));
                node.AddNode(TreeNodeUtils.Create("Pattern", () => fill.Pattern));
                node.AddNode(TreeNodeUtils.Create("PresetGradientType", () => fill.PresetGradientType));
                node.AddNode(TreeNodeUtils.Create("PresetTexture", () => fill.PresetTexture));
                node.AddNode(TreeNodeUtils.Create("TextureType", () => fill.TextureType));
                node.AddNode(TreeNodeUtils.Create("RotateWithObject", () => fill.RotateWithObject));
                node.AddNode(CreateGradientStops(fill.GradientStops));
            }
            // Fore and back colours are added whenever the objects are non-null, whatever the fill
            // type or visibility.
            if (fill.ForeColor != null)
            {
                node.AddNode(CreateColorFormat(fill.ForeColor, "ForeColor"));
            }
            if(fill.BackColor != null)
            {
                node.AddNode(CreateColorFormat(fill.BackColor, "BackColor"));
            }

            return node;
        }

        /// <summary>
        /// Thirteen line properties are listed unconditionally, followed by the foreground colour
        /// when non-null; the back colour is not read. Also reused for every table-cell border.
        /// </summary>
        public static TreeNode CreateLineFormat(LineFormat line)
        {
            TreeNode node = TreeNodeUtils.Create("LineFormat");
            node.AddNode(TreeNodeUtils.Create("BeginArrowheadLength", () => line.BeginArrowheadLength));
            node.AddNode(TreeNodeUtils.Create("BeginArrowheadStyle", () => line.BeginArrowheadStyle));
            node.AddNode(TreeNodeUtils.Create("BeginArrowheadWidth", () => line.BeginArrowheadWidth));
            node.AddNode(TreeNodeUtils.Create("DashStyle", () => line.DashStyle));
            node.AddNode(TreeNodeUtils.Create("EndArrowheadLength", () => line.EndArrowheadLength));
            node.AddNode(TreeNodeUtils.Create("EndArrowheadStyle", () => line.EndArrowheadStyle));
            node.AddNode(TreeNodeUtils.Create("EndArrowheadWidth", () => line.EndArrowheadWidth));
            node.AddNode(TreeNodeUtils.Create("InsetPen", () => line.InsetPen));
            node.AddNode(TreeNodeUtils.Create("Pattern", () => line.Pattern));
            node.AddNode(TreeNodeUtils.Create("Transparency", () => line.Transparency));
            node.AddNode(TreeNodeUtils.Create("Visible", () => line.Visible));
            node.AddNode(TreeNodeUtils.Create("Weight", () => line.Weight));
            node.AddNode(TreeNodeUtils.Create("Style", () => line.Style));

            if (line.ForeColor != null)
            {
                node.AddNode(CreateColorFormat(line.ForeColor, "ForeColor"));
            }

            return node;
        }

        /// <summary>
        /// PowerPoint shadow overload; the Office Core ShadowFormat used by Font2 has its own
        /// overload further down.
        /// </summary>
        public static TreeNode CreateShadowFormat(ShadowFormat shadow)
        {
            TreeNode node = TreeNodeUtils.Create("ShadowFormat");
            node.AddNode(TreeNodeUtils.Create("Blur", () => shadow.Blur));
            node.AddNode(TreeNodeUtils.Create("Obscured", () => shadow.Obscured));
            node.AddNode(TreeNodeUtils.Create("OffsetX", () => shadow.OffsetX));
            node.AddNode(TreeNodeUtils.Create("OffsetY", () => shadow.OffsetY));
            node.AddNode(TreeNodeUtils.Create("RotateWithShape", () => shadow.RotateWithShape));
            node.AddNode(TreeNodeUtils.Create("Style", () => shadow.Style));
            node.AddNode(TreeNodeUtils.Create("Transparency", () => shadow.Transparency));
            node.AddNode(TreeNodeUtils.Create("Type", () => shadow.Type));
            node.AddNode(TreeNodeUtils.Create("Visible", () => shadow.Visible));

            return node;
        }

        /// <summary>
        /// Called only for reflections whose type is not the None member.
        /// </summary>
        public static TreeNode CreateReflectionFormat(ReflectionFormat col)
        {
            TreeNode node = TreeNodeUtils.Create("ReflectionFormat");
            node.AddNode(TreeNodeUtils.Create("Type", () => col.Type));
            node.AddNode(TreeNodeUtils.Create("Blur", () => col.Blur));
            node.AddNode(TreeNodeUtils.Create("Offset", () => col.Offset));
            node.AddNode(TreeNodeUtils.Create("Size", () => col.Size));
            node.AddNode(TreeNodeUtils.Create("Transparency", () => col.Transparency));

            return node;
        }

        /// <summary>
        /// Called only for glows with a positive radius; radius, transparency and colour are
        /// listed.
        /// </summary>
        public static TreeNode CreateGlowFormat(GlowFormat col)
        {
            TreeNode node = TreeNodeUtils.Create("GlowFormat");
            node.AddNode(TreeNodeUtils.Create("Radius", () => col.Radius));
            node.AddNode(TreeNodeUtils.Create("Transparency", () => col.Transparency));
            node.AddNode(CreateColorFormat(col.Color, "Color"));

            return node;
        }

        /// <summary>
        /// Chart subtree: alternative text and autoscaling, the axes collection when non-empty,
        /// titles of the category and value axes when present, ten flags, then data table, title
        /// and legend when their Has flags are true, chart and plot areas, series, and finally the
        /// chart's own shapes.
        /// </summary>
        public static TreeNode CreateChart(Chart chart)
        {
            TreeNode node = TreeNodeUtils.Create("Chart");
            node.AddNode(TreeNodeUtils.Create("AlternativeText", () => chart.AlternativeText));
            node.AddNode(TreeNodeUtils.Create("AutoScaling", () => chart.AutoScaling));

            // Axes(Type.Missing) asks for the whole collection. It is cast to IEnumerable and
            // probed with Any, then requested again for CreateChartAxes, so Axes is called twice
            // when the chart has axes.
            if (((IEnumerable)chart.Axes(Type.Missing)).Cast<object>().Any())
            {
                node.AddNode(CreateChartAxes(chart.Axes(Type.Missing)));
            }
            // The category and value axes are fetched by XlAxisType and converted with as, so a
            // result that is not a PowerPoint Axis becomes null. The IsNotNull check and HasTitle
            // must both pass before AxisTitle is read, and both titles use the same "AxisTitle:
            // <text>" label.
            Microsoft.Office.Interop.PowerPoint.Axis cat = chart.Axes(Microsoft.Office.Core.XlAxisType.xlCategory) as Microsoft.Office.Interop.PowerPoint.Axis;
            if (cat.IsNotNull() && cat.HasTitle)
            {
                node.AddNode(CreateChartAxisTitle(cat.AxisTitle));
            }
            Microsoft.Office.Interop.PowerPoint.Axis val = chart.Axes(Microsoft.Office.Core.XlAxisType.xlValue) as Microsoft.Office.Interop.PowerPoint.Axis;
            if (val.IsNotNull() && val.HasTitle)
            {
                node.AddNode(CreateChartAxisTitle(val.AxisTitle));
            }

            node.AddNode(TreeNodeUtils.Create("HasDataTable", () => chart.HasDataTable));
            node.AddNode(TreeNodeUtils.Create("HasLegend", () => chart.HasLegend));
            node.AddNode(TreeNodeUtils.Create("HasPivotFields", () => chart.HasPivotFields));
            node.AddNode(TreeNodeUtils.Create("HasTitle", () => chart.HasTitle));
            node.AddNode(TreeNodeUtils.Create("ShowAllFieldButtons", () => chart.ShowAllFieldButtons));
            node.AddNode(TreeNodeUtils.Create("ShowAxisFieldButtons", () => chart.ShowAxisFieldButtons));
            node.AddNode(TreeNodeUtils.Create("ShowDataLabelsOverMaximum", () => chart.ShowDataLabelsOverMaximum));
            node.AddNode(TreeNodeUtils.Create("ShowLegendFieldButtons", () => chart.ShowLegendFieldButtons));
            node.AddNode(TreeNodeUtils.Create("ShowReportFilterFieldButtons", () => chart.ShowReportFilterFieldButtons));
            node.AddNode(TreeNodeUtils.Create("ShowValueFieldButtons", () => chart.ShowValueFieldButtons));

            // Each of these sections is read only when its Has flag is true, so DataTable,
            // ChartTitle and Legend are never accessed on a chart that lacks them.
            if (chart.HasDataTable)
            {
                node.AddNode(CreateChartDataTable(chart.DataTable));
            }
            if (chart.HasTitle)
            {
                node.AddNode(CreateChartTitle(chart.ChartTitle));
            }
            if (chart.HasLegend)
            {
                node.AddNode(CreateChartLegend(chart.Legend));
            }
            node.AddNode(CreateChartArea(chart.ChartArea));
            node.AddNode(CreatePlotArea(chart.PlotArea));

            // Series collect in a separate node that is attached only when it ends up non-empty.
            MelmeTor.Model.TreeNode series = TreeNodeUtils.Create("Series");
            // Each item from MelmeTor.Utils.ToDynamic is dynamic, so the call to CreateChartSeries
            // is bound at run time against its IMsoSeries parameter.
            foreach (var s in MelmeTor.Utils.ToDynamic(chart.SeriesCollection(Type.Missing)))
            {
                series.AddNode(CreateChartSeries(s));
            }

            if (series.Children.Count > 0)
            {
                node.AddNode(series);
            }
            // ParentType.Table keeps CreateShapes from adding a Placeholders section for the
            // chart's own shapes.
            node.AddNode(CreateShapes(chart.Shapes, null, null, ParentType.Table));
            return node;
        }

        /// <summary>
        /// area.Fill selects the private ChartFillFormat overload of CreateChartAxisFormat rather
        /// than the public IMsoChartFormat one; border and format use the PowerPoint chart
        /// overloads.
        /// </summary>
        private static TreeNode CreateChartArea(Microsoft.Office.Interop.PowerPoint.ChartArea area)
        {
            TreeNode node = TreeNodeUtils.Create("ChartArea");
            node.AddNode(TreeNodeUtils.Create("Name", () => area.Name));
            node.AddNode(TreeNodeUtils.Create("Left", () => area.Left));
            node.AddNode(TreeNodeUtils.Create("Top", () => area.Top));
            node.AddNode(TreeNodeUtils.Create("Width", () => area.Width));
            node.AddNode(TreeNodeUtils.Create("Height", () => area.Height));
            node.AddNode(CreateChartAxisFormat(area.Fill));
            node.AddNode(CreateChartBorder(area.Border));
            node.AddNode(CreateChartFormat(area.Format));
            return node;
        }

        /// <summary>
        /// Same layout as CreateChartArea: name, geometry, fill, border and format, here for the
        /// plot area.
        /// </summary>
        private static TreeNode CreatePlotArea(Microsoft.Office.Interop.PowerPoint.PlotArea area)
        {
            TreeNode node = TreeNodeUtils.Create("PlotArea");
            node.AddNode(TreeNodeUtils.Create("Name", () => area.Name));
            node.AddNode(TreeNodeUtils.Create("Left", () => area.Left));
            node.AddNode(TreeNodeUtils.Create("Top", () => area.Top));
            node.AddNode(TreeNodeUtils.Create("Width", () => area.Width));
            node.AddNode(TreeNodeUtils.Create("Height", () => area.Height));
            node.AddNode(CreateChartAxisFormat(area.Fill));
            node.AddNode(CreateChartBorder(area.Border));
            node.AddNode(CreateChartFormat(area.Format));
            return node;
        }

        /// <summary>
        /// Position, name, shadow and width of the legend, followed by its font, border and format.
        /// </summary>
        public static TreeNode CreateChartLegend(Microsoft.Office.Interop.PowerPoint.Legend legend)
        {
            TreeNode node = TreeNodeUtils.Create("Legend");
            node.AddNode(TreeNodeUtils.Create("IncludeInLayout", () => legend.IncludeInLayout));
            node.AddNode(TreeNodeUtils.Create("Left", () => legend.Left));
            node.AddNode(TreeNodeUtils.Create("Name", () => legend.Name));
            node.AddNode(TreeNodeUtils.Create("Shadow", () => legend.Shadow));
            node.AddNode(TreeNodeUtils.Create("Top", () => legend.Top));
            node.AddNode(TreeNodeUtils.Create("Width", () => legend.Width));
            node.AddNode(CreateChartFont(legend.Font));
            node.AddNode(CreateChartBorder(legend.Border));
            node.AddNode(CreateChartFormat(legend.Format));
            return node;
        }

        /// <summary>
        /// Border, font and format of the chart data table.
        /// </summary>
        private static TreeNode CreateChartDataTable(Microsoft.Office.Interop.PowerPoint.DataTable table)
        {
            TreeNode node = TreeNodeUtils.Create("DataTable");
            node.AddNode(CreateChartBorder(table.Border));
            node.AddNode(CreateChartFont(table.Font));
            node.AddNode(CreateChartFormat(table.Format));
            return node;
        }

        /// <summary>
        /// The node is labelled with the series name. Error bars are added only when HasErrorBars
        /// is true.
        /// </summary>
        private static TreeNode CreateChartSeries(Microsoft.Office.Core.IMsoSeries series)
        {
            TreeNode node = TreeNodeUtils.Create(series.Name);
            if (series.HasErrorBars)
            {
                node.AddNode(CreateErrorBars(series.ErrorBars));
            }
            // Trendlines is read through late binding on the series object. The null check skips
            // the loop when the property returns null, and the loop runs 1-based up to Count,
            // converting each element with as to IMsoTrendline.
            dynamic trendlines = ((dynamic)series).Trendlines;
            if (trendlines != null)
            {
                for (int i = 1; i <= trendlines.Count; i++)
                {
                    node.AddNode(CreateTrendline(trendlines[i] as Microsoft.Office.Core.IMsoTrendline));
                }
            }
            // DataLabels(Type.Missing) may return a collection or a single label. An IEnumerable
            // result is listed label by label; anything else is converted with as and treated as
            // one IMsoDataLabel.
            if (series.HasDataLabels)
            {
                object labels = series.DataLabels(Type.Missing);
                if (labels is IEnumerable)
                {
                    node.AddNode(CreateDataLabels(labels as IEnumerable));
                }
                else
                {
                    node.AddNode(CreateDataLabel(labels as Microsoft.Office.Core.IMsoDataLabel));
                }
            }
            node.AddNode(CreateChartFormat(series.Format));
            node.AddNode(CreateChartWindowsBorder(series.Border));
            // XValues is converted with as Array and walked by its own bounds in CreateValues.
            node.AddNode(CreateValues(series.XValues as Array));
            return node;
        }

        /// <summary>
        /// Each enumerated element is cast to IMsoDataLabel by the foreach and gets its own node.
        /// </summary>
        private static TreeNode CreateDataLabels(IEnumerable labels)
        {
            TreeNode node = TreeNodeUtils.Create("DataLabels");
            foreach (Microsoft.Office.Core.IMsoDataLabel label in labels)
            {
                node.AddNode(CreateDataLabel(label));
            }
            return node;
        }

        /// <summary>
        /// Label name, border, font and format; the name is read immediately for the node label.
        /// </summary>
        private static TreeNode CreateDataLabel(Microsoft.Office.Core.IMsoDataLabel label)
        {
            TreeNode node = TreeNodeUtils.Create("DataLabel: " + label.Name);
            node.AddNode(CreateChartWindowsBorder(label.Border));
            node.AddNode(CreateChartFont(label.Font));
            node.AddNode(CreateChartFormat(label.Format));
            return node;
        }

        /// <summary>
        /// The trendline's line is shown through trendline.Format.Line, alongside its border.
        /// </summary>
        private static TreeNode CreateTrendline(Microsoft.Office.Core.IMsoTrendline trendline)
        {
            TreeNode node = TreeNodeUtils.Create("Trendline: " + trendline.Name);
            node.AddNode(CreateChartWindowsBorder(trendline.Border));
            node.AddNode(CreateLineFormat(trendline.Format.Line));
            return node;
        }

        /// <summary>
        /// Same structure as CreateTrendline: border plus the line of the error bars' format.
        /// </summary>
        private static TreeNode CreateErrorBars(Microsoft.Office.Core.IMsoErrorBars errorBars)
        {
            TreeNode node = TreeNodeUtils.Create("ErrorBars");
            node.AddNode(CreateChartWindowsBorder(errorBars.Border));
            node.AddNode(CreateLineFormat(errorBars.Format.Line));
            return node;
        }

        /// <summary>
        /// Takes the axes as object and casts them to IEnumerable, then casts each element to
        /// IMsoAxis; an element of another type throws InvalidCastException, which propagates until
        /// CreateShapes logs it.
        /// </summary>
        public static TreeNode CreateChartAxes(object axes)
        {
            TreeNode node = TreeNodeUtils.Create("Axes");
            foreach (object axis in (IEnumerable)axes)
            {
                node.AddNode(CreateChartAxis((Microsoft.Office.Core.IMsoAxis)axis));
            }
            return node;
        }

        /// <summary>
        /// Label, Text and Caption all come from the title; the label is computed immediately.
        /// </summary>
        private static TreeNode CreateChartAxisTitle(Microsoft.Office.Interop.PowerPoint.AxisTitle title)
        {
            TreeNode node = TreeNodeUtils.Create("AxisTitle: " + title.Text);
            node.AddNode(TreeNodeUtils.Create("Text", () => title.Text));
            node.AddNode(TreeNodeUtils.Create("Left", () => title.Left));
            node.AddNode(TreeNodeUtils.Create("Top", () => title.Top));
            node.AddNode(TreeNodeUtils.Create("Width", () => title.Width));
            node.AddNode(TreeNodeUtils.Create("Height", () => title.Height));
            node.AddNode(TreeNodeUtils.Create("Position", () => title.Position));
            node.AddNode(TreeNodeUtils.Create("Caption", () => title.Caption));
            node.AddNode(CreateChartBorder(title.Border));
            node.AddNode(CreateChartFormat(title.Format));
            return node;
        }

        /// <summary>
        /// The heading combines name and type: an axis named "Vertical" of type xlValue is labelled
        /// "Axis name: Vertical type: xlValue". Category axes list their category names and value
        /// axes their scale limits and units; axes of any other type get neither.
        /// </summary>
        public static TreeNode CreateChartAxis(Microsoft.Office.Core.IMsoAxis axis)
        {
            TreeNode node = TreeNodeUtils.Create(string.Format("Axis name: {0} type: {1}", axis.Name, axis.Type));
            node.AddNode(TreeNodeUtils.Create("Name", () => axis.Name));
            node.AddNode(TreeNodeUtils.Create("Type", () => axis.Type));
            if (axis.Type == Microsoft.Office.Core.XlAxisType.xlCategory)
            {
                node.AddNode(CreateCategories(axis.CategoryNames as Array));
            }
            else if (axis.Type == Microsoft.Office.Core.XlAxisType.xlValue)
            {
                node.AddNode(TreeNodeUtils.Create("MaximumScale", () => axis.MaximumScale));
                node.AddNode(TreeNodeUtils.Create("MinimumScale", () => axis.MinimumScale));
                node.AddNode(TreeNodeUtils.Create("MajorUnit", () => axis.MajorUnit));
                node.AddNode(TreeNodeUtils.Create("MinorUnit", () => axis.MinorUnit));
            }
            // Gridline sections appear only when the axis reports them, and each gets the label
            // passed to CreateGridLines.
            if (axis.HasMajorGridlines)
            {
                node.AddNode(CreateGridLines("MajorGridlines", axis.MajorGridlines));
            }
            if (axis.HasMinorGridlines)
            {
                node.AddNode(CreateGridLines("MinorGridlines", axis.MinorGridlines));
            }
            // The type test comes first, so HasDisplayUnitLabel is read only on value axes.
            if (axis.Type == Microsoft.Office.Core.XlAxisType.xlValue && axis.HasDisplayUnitLabel)
            {
                node.AddNode(CreateChartAxisLabel(axis.DisplayUnitLabel));
            }
            // Border, format and tick labels are guarded separately with empty catches, so any one
            // of them can fail without losing the others or the axis node.
            try
            {
                node.AddNode(CreateChartWindowsBorder(axis.Border));
            }
            catch { }
            try
            {
                node.AddNode(CreateChartAxisFormat(axis.Format));
            }
            catch { }
            try
            {
                node.AddNode(CreateChartTickLabels(axis.TickLabels));
            }
            catch { }
            return node;
        }

        /// <summary>
        /// Text, geometry, position, caption, border and format of the display unit label.
        /// </summary>
        private static TreeNode CreateChartAxisLabel(Microsoft.Office.Core.IMsoDisplayUnitLabel label)
        {
            TreeNode node = TreeNodeUtils.Create("UnitLabel");
            node.AddNode(TreeNodeUtils.Create("Text", () => label.Text));
            node.AddNode(TreeNodeUtils.Create("Left", () => label.Left));
            node.AddNode(TreeNodeUtils.Create("Top", () => label.Top));
            node.AddNode(TreeNodeUtils.Create("Width", () => label.Width));
            node.AddNode(TreeNodeUtils.Create("Height", () => label.Height));
            node.AddNode(TreeNodeUtils.Create("Position", () => label.Position));
            node.AddNode(TreeNodeUtils.Create("Caption", () => label.Caption));
            node.AddNode(CreateChartWindowsBorder(label.Border));
            node.AddNode(CreateChartFormat(label.Format));

            return node;
        }

        /// <summary>
        /// The first argument becomes the node label, so major and minor gridlines are told apart
        /// by it.
        /// </summary>
        private static TreeNode CreateGridLines(string v, Microsoft.Office.Core.GridLines gridLines)
        {
            TreeNode node = TreeNodeUtils.Create(v);
            node.AddNode(TreeNodeUtils.Create("Name", () => gridLines.Name));
            node.AddNode(CreateChartWindowsBorder(gridLines.Border));
            node.AddNode(CreateLineFormat(gridLines.Format.Line));
            return node;
        }

        /// <summary>
        /// Iterates from GetLowerBound(0) to GetUpperBound(0), so both 0-based arrays and the
        /// 1-based arrays COM often returns are walked completely: bounds 1..3 give three nodes for
        /// elements 1, 2 and 3. Only the first dimension is read, and each element is stringified
        /// immediately.
        /// </summary>
        private static TreeNode CreateCategories(Array names)
        {
            TreeNode node = TreeNodeUtils.Create("Categories");
            for (int i = names.GetLowerBound(0); i <= names.GetUpperBound(0); i++)
            {
                node.AddNode(TreeNodeUtils.Create(names.GetValue(i).ToString()));
            }
            return node;
        }

        /// <summary>
        /// Same bound-driven walk as CreateCategories, applied to the series X values.
        /// </summary>
        private static TreeNode CreateValues(Array values)
        {
            TreeNode node = TreeNodeUtils.Create("Values");
            for (int i = values.GetLowerBound(0); i <= values.GetUpperBound(0); i++)
            {
                node.AddNode(TreeNodeUtils.Create(values.GetValue(i).ToString()));
            }
            return node;
        }

        /// <summary>
        /// Public overload for Core chart formats: fill and line through the Office Core overloads,
        /// unguarded here; CreateChartAxis calls it inside its own try.
        /// </summary>
        public static TreeNode CreateChartAxisFormat(Microsoft.Office.Core.IMsoChartFormat format)
        {
            TreeNode node = TreeNodeUtils.Create("ChartFormat");
            node.AddNode(CreateFillFormat(format.Fill));
            node.AddNode(CreateLineFormat(format.Line));
            return node;
        }

        private static TreeNode CreateChartTickLabels(Microsoft.Office.Core.IMsoTickLabels labels)
        {
            TreeNode node = TreeNodeUtils.Create("TickLabels");
            // One try around every entry: the first exception ends the list and keeps the entries
            // added before it.
            try
            {
                node.AddNode(TreeNodeUtils.Create("AutoScaleFont", () => labels.AutoScaleFont));
                node.AddNode(TreeNodeUtils.Create("Depth", () => labels.Depth));
                node.AddNode(CreateChartFont(labels.Font));
                node.AddNode(CreateChartFormat(labels.Format));
                node.AddNode(TreeNodeUtils.Create("MultiLevel", () => labels.MultiLevel));
                node.AddNode(TreeNodeUtils.Create("Name", () => labels.Name));
                node.AddNode(TreeNodeUtils.Create("NumberFormat", () => labels.NumberFormat));
                node.AddNode(TreeNodeUtils.Create("NumberFormatLinked", () => labels.NumberFormatLinked));
                node.AddNode(TreeNodeUtils.Create("NumberFormatLocal", () => labels.NumberFormatLocal));
                node.AddNode(TreeNodeUtils.Create("Offset", () => labels.Offset));
                node.AddNode(TreeNodeUtils.Create("ReadingOrder", () => labels.ReadingOrder));
            }
            catch { }
            return node;
        }

        /// <summary>
        /// Geometry, alignment, caption, name, shadow and text of the chart title, then its format
        /// and font.
        /// </summary>
        public static TreeNode CreateChartTitle(ChartTitle title)
        {
            TreeNode node = TreeNodeUtils.Create("ChartTitle");
            node.AddNode(TreeNodeUtils.Create("Left", () => title.Left));
            node.AddNode(TreeNodeUtils.Create("Top", () => title.Top));
            node.AddNode(TreeNodeUtils.Create("Height", () => title.Height));
            node.AddNode(TreeNodeUtils.Create("Width", () => title.Width));
            // Both alignments are cast to XlConstants so an enum name rather than a bare number is
            // shown; both carry the label "Alignment", horizontal first.
            node.AddNode(TreeNodeUtils.Create("Alignment", () => (XlConstants)title.HorizontalAlignment));
            node.AddNode(TreeNodeUtils.Create("Alignment", () => (XlConstants)title.VerticalAlignment));
            node.AddNode(TreeNodeUtils.Create("Caption", () => title.Caption));
            node.AddNode(TreeNodeUtils.Create("Name", () => title.Name));
            node.AddNode(TreeNodeUtils.Create("Shadow", () => title.Shadow));
            node.AddNode(TreeNodeUtils.Create("Text", () => title.Text));
            node.AddNode(CreateChartFormat(title.Format));
            node.AddNode(CreateChartFont(title.Font));
            return node;
        }

        /// <summary>
        /// For the PowerPoint ChartFormat each of line, fill and TextFrame2 is tried separately;
        /// whichever fails is left out and the rest still appear.
        /// </summary>
        public static TreeNode CreateChartFormat(Microsoft.Office.Interop.PowerPoint.ChartFormat format)
        {
            TreeNode node = TreeNodeUtils.Create("ChartFormat");
            try
            {
                node.AddNode(CreateLineFormat(format.Line));
            }
            catch { }
            try
            {
                node.AddNode(CreateFillFormat(format.Fill));
            }
            catch { }
            try
            {
                node.AddNode(CreateTextFrame2(format.TextFrame2));
            }
            catch { }
            return node;
        }

        /// <summary>
        /// For the Core chart format, line and fill are unguarded and a failure propagates to the
        /// caller; only TextFrame2 is tried. The static type of the argument decides between this
        /// overload and the PowerPoint one above.
        /// </summary>
        public static TreeNode CreateChartFormat(Microsoft.Office.Core.IMsoChartFormat format)
        {
            TreeNode node = TreeNodeUtils.Create("ChartFormat");
            node.AddNode(CreateLineFormat(format.Line));
            node.AddNode(CreateFillFormat(format.Fill));
            try
            {
                node.AddNode(CreateTextFrame2(format.TextFrame2));
            }
            catch { }
            return node;
        }

        /// <summary>
        /// PowerPoint chart font overload: name and size only.
        /// </summary>
        public static TreeNode CreateChartFont(Microsoft.Office.Interop.PowerPoint.ChartFont font)
        {
            TreeNode node = TreeNodeUtils.Create("ChartFont");
            node.AddNode(TreeNodeUtils.Create("Name", () => font.Name));
            node.AddNode(TreeNodeUtils.Create("Size", () => font.Size));

            return node;
        }

        /// <summary>
        /// Office Core chart font overload with the same two entries.
        /// </summary>
        public static TreeNode CreateChartFont(Microsoft.Office.Core.ChartFont font)
        {
            TreeNode node = TreeNodeUtils.Create("ChartFont");
            node.AddNode(TreeNodeUtils.Create("Name", () => font.Name));
            node.AddNode(TreeNodeUtils.Create("Size", () => font.Size));

            return node;
        }

        /// <summary>
        /// Unlike CreateFillFormat, this lists the gradient properties for every fill type, not
        /// only for visible gradients. Colours are added when non-null through
        /// CreateChartColorFormat.
        /// </summary>
        private static TreeNode CreateChartAxisFormat(Microsoft.Office.Interop.PowerPoint.ChartFillFormat fill)
        {
            TreeNode node = TreeNodeUtils.Create("FillFormat");
            node.AddNode(TreeNodeUtils.Create("Type", () => fill.Type));
            node.AddNode(TreeNodeUtils.Create("Visible", () => fill.Visible));
            node.AddNode(TreeNodeUtils.Create("GradientColorType", () => fill.GradientColorType));
            node.AddNode(TreeNodeUtils.Create("GradientStyle", () => fill.GradientStyle));
            node.AddNode(TreeNodeUtils.Create("GradientVariant", () => fill.GradientVariant));
            node.AddNode(TreeNodeUtils.Create("Pattern", () => fill.Pattern));
            node.AddNode(TreeNodeUtils.Create("PresetGradientType", () => fill.PresetGradientType));
            node.AddNode(TreeNodeUtils.Create("PresetTexture", () => fill.PresetTexture));
            node.AddNode(TreeNodeUtils.Create("TextureType", () => fill.TextureType));
            if (fill.ForeColor != null)
            {
                node.AddNode(CreateChartColorFormat(fill.ForeColor, "ForeColor"));
            }
            if (fill.BackColor != null)
            {
                node.AddNode(CreateChartColorFormat(fill.BackColor, "BackColor"));
            }
            return node;
        }

        /// <summary>
        /// One try around the three entries, so a failure leaves the node with only the entries
        /// added before it, possibly none. RGB is shown as six-digit hex.
        /// </summary>
        private static TreeNode CreateChartColorFormat(Microsoft.Office.Interop.PowerPoint.ChartColorFormat color, string v)
        {
            TreeNode node = TreeNodeUtils.Create("ChartColorFormat: " + v);
            try
            {
                node.AddNode(TreeNodeUtils.Create("Type", () => color.Type));
                node.AddNode(TreeNodeUtils.Create("RGB", () => color.RGB.ToString("X6")));
                node.AddNode(TreeNodeUtils.Create("SchemeColor", () => color.SchemeColor));
            }
            catch { }

            return node;
        }

        /// <summary>
        /// Color is cast to int and printed as six-digit hex; ColorIndex, LineStyle and Weight are
        /// cast to the XlColorIndex, XlLineStyle and XlBorderWeight enums, so defined values show
        /// as names and any other value as its number.
        /// </summary>
        private static TreeNode CreateChartWindowsBorder(Microsoft.Office.Core.IMsoBorder border)
        {
            TreeNode node = TreeNodeUtils.Create("Border");
            node.AddNode(TreeNodeUtils.Create("Color", () => ((int)border.Color).ToString("X6")));
            node.AddNode(TreeNodeUtils.Create("ColorIndex", () => (XlColorIndex)border.ColorIndex));
            node.AddNode(TreeNodeUtils.Create("LineStyle", () => (XlLineStyle)border.LineStyle));
            node.AddNode(TreeNodeUtils.Create("Weight", () => (XlBorderWeight)border.Weight));
            return node;
        }

        /// <summary>
        /// Same four entries as CreateChartWindowsBorder, for the PowerPoint ChartBorder type used
        /// by areas, legend, data table and titles.
        /// </summary>
        private static TreeNode CreateChartBorder(Microsoft.Office.Interop.PowerPoint.ChartBorder border)
        {
            TreeNode node = TreeNodeUtils.Create("Border");
            node.AddNode(TreeNodeUtils.Create("Color", () => ((int)border.Color).ToString("X6")));
            node.AddNode(TreeNodeUtils.Create("ColorIndex", () => (XlColorIndex)border.ColorIndex));
            node.AddNode(TreeNodeUtils.Create("LineStyle", () => (XlLineStyle)border.LineStyle));
            node.AddNode(TreeNodeUtils.Create("Weight", () => (XlBorderWeight)border.Weight));
            return node;
        }

        /// <summary>
        /// The name is appended to the label, e.g. "ColorFormat: ForeColor", so fore, back and
        /// other colours stay distinguishable among siblings. RGB is printed with X6: 16711680
        /// prints as "FF0000".
        /// </summary>
        public static TreeNode CreateColorFormat(Microsoft.Office.Interop.PowerPoint.ColorFormat color, string name)
        {
            TreeNode node = TreeNodeUtils.Create("ColorFormat: " + name);
            node.AddNode(TreeNodeUtils.Create("Type", () => color.Type));
            node.AddNode(TreeNodeUtils.Create("Brightness", () => color.Brightness));
            node.AddNode(TreeNodeUtils.Create("ObjectThemeColor", () => color.ObjectThemeColor));
            node.AddNode(TreeNodeUtils.Create("RGB", () => color.RGB.ToString("X6")));
            node.AddNode(TreeNodeUtils.Create("SchemeColor", () => color.SchemeColor));
            node.AddNode(TreeNodeUtils.Create("TintAndShade", () => color.TintAndShade));

            return node;
        }

        /// <summary>
        /// One GradientStop node per stop, in collection order.
        /// </summary>
        public static TreeNode CreateGradientStops(GradientStops stops)
        {
            TreeNode node = TreeNodeUtils.Create("GradientStops");
            foreach (GradientStop b in stops)
            {
                node.AddNode(CreateGradientStop(b));
            }
            return node;
        }

        /// <summary>
        /// stop.Color is an Office Core ColorFormat, so this goes to the Core CreateColorFormat
        /// overload, labelled "ForeColor".
        /// </summary>
        public static TreeNode CreateGradientStop(GradientStop stop)
        {
            TreeNode node = TreeNodeUtils.Create("GradientStop");
            node.AddNode(CreateColorFormat(stop.Color, "ForeColor"));
            node.AddNode(TreeNodeUtils.Create("Position", () => stop.Position));
            node.AddNode(TreeNodeUtils.Create("Transparency", () => stop.Transparency));

            return node;
        }

        /// <summary>
        /// Placeholder type, the kind of content it holds, and its name.
        /// </summary>
        public static TreeNode CreatePlaceholderFormat(PlaceholderFormat pf)
        {
            TreeNode node = TreeNodeUtils.Create("PlaceholderFormat");
            node.AddNode(TreeNodeUtils.Create("Type", () => pf.Type));
            node.AddNode(TreeNodeUtils.Create("ContainedType", () => pf.ContainedType));
            node.AddNode(TreeNodeUtils.Create("Name", () => pf.Name));
            return node;
        }

        /// <summary>
        /// WordArt-style text effect properties; CreateShape adds them for every shape with a text
        /// frame.
        /// </summary>
        public static TreeNode CreateTextEffectFormat(TextEffectFormat tef)
        {
            TreeNode node = TreeNodeUtils.Create("TextEffectFormat");
            node.AddNode(TreeNodeUtils.Create("Alignment", () => tef.Alignment));

            node.AddNode(TreeNodeUtils.Create("FontBold", () => tef.FontBold));
            node.AddNode(TreeNodeUtils.Create("FontItalic", () => tef.FontItalic));
            node.AddNode(TreeNodeUtils.Create("FontName", () => tef.FontName));
            node.AddNode(TreeNodeUtils.Create("FontSize", () => tef.FontSize));
            node.AddNode(TreeNodeUtils.Create("KernedPairs", () => tef.KernedPairs));
            node.AddNode(TreeNodeUtils.Create("NormalizedHeight", () => tef.NormalizedHeight));
            node.AddNode(TreeNodeUtils.Create("PresetShape", () => tef.PresetShape));
            node.AddNode(TreeNodeUtils.Create("PresetTextEffect", () => tef.PresetTextEffect));
            node.AddNode(TreeNodeUtils.Create("RotatedChars", () => tef.RotatedChars));
            node.AddNode(TreeNodeUtils.Create("Text", () => tef.Text));
            node.AddNode(TreeNodeUtils.Create("Tracking", () => tef.Tracking));

            return node;
        }

        /// <summary>
        /// The whole TextRange is described once through CreateTextRange and then each of its
        /// paragraphs again through CreateParagraphs, so every character appears at several levels:
        /// the whole range, its runs, each paragraph and each paragraph's runs.
        /// </summary>
        public static TreeNode CreateTextFrame(TextFrame tf)
        {
            TreeNode node = TreeNodeUtils.Create("TextFrame");
            node.AddNode(TreeNodeUtils.Create("AutoSize", () => tf.AutoSize));
            node.AddNode(TreeNodeUtils.Create("HasText", () => tf.HasText));
            node.AddNode(TreeNodeUtils.Create("HorizontalAnchor", () => tf.HorizontalAnchor));
            node.AddNode(TreeNodeUtils.Create("MarginBottom", () => tf.MarginBottom));
            node.AddNode(TreeNodeUtils.Create("MarginLeft", () => tf.MarginLeft));
            node.AddNode(TreeNodeUtils.Create("MarginRight", () => tf.MarginRight));
            node.AddNode(TreeNodeUtils.Create("MarginTop", () => tf.MarginTop));
            node.AddNode(TreeNodeUtils.Create("Orientation", () => tf.Orientation));
            node.AddNode(TreeNodeUtils.Create("VerticalAnchor", () => tf.VerticalAnchor));
            node.AddNode(TreeNodeUtils.Create("WordWrap", () => tf.WordWrap));
            node.AddNode(CreateTextRange(tf.TextRange));
            // Paragraphs() is called with its optional arguments left at their defaults.
            node.AddNode(CreateParagraphs(tf.TextRange.Paragraphs()));

            return node;
        }

        /// <summary>
        /// A range node holds its own properties, its runs and its action settings, in that order.
        /// </summary>
        public static TreeNode CreateTextRange(TextRange tr)
        {
            TreeNode node = TreeNodeUtils.Create("TextRange");
            node.AddNode(CreateTextRangeChild(tr));
            node.AddNode(CreateTextRangeRuns(tr));
            node.AddNode(CreateActionSettings(tr.ActionSettings));            
            return node;
        }

        /// <summary>
        /// Each run is shown with CreateTextRangeChild only, without the action settings that
        /// CreateTextRange would add.
        /// </summary>
        public static TreeNode CreateTextRangeRuns(TextRange runs)
        {
            TreeNode node = TreeNodeUtils.Create("Runs");
            foreach (TextRange r in runs.Runs())
            {
                node.AddNode(CreateTextRangeChild(r));
            }
            return node;
        }

        /// <summary>
        /// Each paragraph range is passed to CreateTextRange, which in turn lists that paragraph's
        /// runs.
        /// </summary>
        public static TreeNode CreateParagraphs(TextRange paragraphs)
        {
            TreeNode node = TreeNodeUtils.Create("Paragraphs");
            foreach (TextRange t in paragraphs)
            {
                node.AddNode(CreateTextRange(t));
            }
            return node;
        }

        /// <summary>
        /// The label is built immediately from the text with ReplaceWhitespace applied.
        /// </summary>
        public static TreeNode CreateTextRangeChild(TextRange range)
        {
            TreeNode node = TreeNodeUtils.Create("TextRange: " + ReplaceWhitespace(range.Text) + ", length: ");
            // TextRange.Start is 1-based, so one is subtracted: a range beginning at the first
            // character shows Start 0.
            node.AddNode(TreeNodeUtils.Create("Start", () => range.Start - 1));
            node.AddNode(TreeNodeUtils.Create("Length", () => range.Length));
            node.AddNode(TreeNodeUtils.Create("IndentLevel", () => range.IndentLevel));
            node.AddNode(TreeNodeUtils.Create("LanguageID", () => range.LanguageID));
            // Bounds are paired into strings such as "36,120" for position and "200,18" for
            // extent.
            node.AddNode(TreeNodeUtils.Create("Position", () => range.BoundLeft + "," + range.BoundTop));
            node.AddNode(TreeNodeUtils.Create("Extent", () => range.BoundWidth + "," + range.BoundHeight));
            node.AddNode(CreateFont(range.Font));
            node.AddNode(CreateParagraphFormat(range.ParagraphFormat));

            return node;
        }

        /// <summary>
        /// Twelve font properties, then Color through the PowerPoint ColorFormat overload.
        /// </summary>
        public static TreeNode CreateFont(Font font)
        {
            TreeNode node = TreeNodeUtils.Create("Font");
            node.AddNode(TreeNodeUtils.Create("Name", () => font.Name));
            node.AddNode(TreeNodeUtils.Create("Size", () => font.Size));
            node.AddNode(TreeNodeUtils.Create("BaselineOffset", () => font.BaselineOffset));
            node.AddNode(TreeNodeUtils.Create("Bold", () => font.Bold));
            node.AddNode(TreeNodeUtils.Create("Italic", () => font.Italic));
            node.AddNode(TreeNodeUtils.Create("Embeddable", () => font.Embeddable));
            node.AddNode(TreeNodeUtils.Create("Embedded", () => font.Embedded));
            node.AddNode(TreeNodeUtils.Create("Emboss", () => font.Emboss));
            node.AddNode(TreeNodeUtils.Create("Shadow", () => font.Shadow));
            node.AddNode(TreeNodeUtils.Create("Subscript", () => font.Subscript));
            node.AddNode(TreeNodeUtils.Create("Superscript", () => font.Superscript));
            node.AddNode(TreeNodeUtils.Create("Underline", () => font.Underline));
            node.AddNode(CreateColorFormat(font.Color, "Color"));

            return node;
        }

        /// <summary>
        /// Bullet formatting is nested as its own child between BaseLineAlignment and
        /// HangingPunctuation.
        /// </summary>
        public static TreeNode CreateParagraphFormat(ParagraphFormat pf)
        {
            TreeNode node = TreeNodeUtils.Create("ParagraphFormat");
            node.AddNode(TreeNodeUtils.Create("Alignment", () => pf.Alignment));
            node.AddNode(TreeNodeUtils.Create("BaseLineAlignment", () => pf.BaseLineAlignment));
            node.AddNode(CreateBulletFormat(pf.Bullet));
            node.AddNode(TreeNodeUtils.Create("HangingPunctuation", () => pf.HangingPunctuation));
            node.AddNode(TreeNodeUtils.Create("LineRuleAfter", () => pf.LineRuleAfter));
            node.AddNode(TreeNodeUtils.Create("LineRuleBefore", () => pf.LineRuleBefore));
            node.AddNode(TreeNodeUtils.Create("LineRuleWithin", () => pf.LineRuleWithin));
            node.AddNode(TreeNodeUtils.Create("SpaceAfter", () => pf.SpaceAfter));
            node.AddNode(TreeNodeUtils.Create("SpaceBefore", () => pf.SpaceBefore));
            node.AddNode(TreeNodeUtils.Create("SpaceWithin", () => pf.SpaceWithin));
            node.AddNode(TreeNodeUtils.Create("TextDirection", () => pf.TextDirection));
            node.AddNode(TreeNodeUtils.Create("WordWrap", () => pf.WordWrap));
            return node;
        }

        /// <summary>
        /// RelativeSize is shown under the label "Length".
        /// </summary>
        public static TreeNode CreateBulletFormat(BulletFormat bf)
        {
            TreeNode node = TreeNodeUtils.Create("Bullet");
            node.AddNode(TreeNodeUtils.Create("Font", () => bf.Font));
            node.AddNode(TreeNodeUtils.Create("Character", () => bf.Character));
            node.AddNode(TreeNodeUtils.Create("Number", () => bf.Number));
            node.AddNode(TreeNodeUtils.Create("Length", () => bf.RelativeSize));
            node.AddNode(TreeNodeUtils.Create("StartValue", () => bf.StartValue));
            node.AddNode(TreeNodeUtils.Create("Style", () => bf.Style));
            node.AddNode(TreeNodeUtils.Create("Type", () => bf.Type));
            node.AddNode(TreeNodeUtils.Create("UseTextColor", () => bf.UseTextColor));
            node.AddNode(TreeNodeUtils.Create("UseTextFont", () => bf.UseTextFont));
            return node;
        }

        /// <summary>
        /// Runs, paragraphs and lines are each listed with -1 for start and length, and none is
        /// guarded, so a failing read propagates to the caller, whereas the Core overload records
        /// an error node for runs.
        /// </summary>
        public static TreeNode CreateTextFrame2(Microsoft.Office.Interop.PowerPoint.TextFrame2 tf)
        {
            TreeNode node = TreeNodeUtils.Create("TextFrame2");
            node.AddNode(TreeNodeUtils.Create("AutoSize", () => tf.AutoSize));
            node.AddNode(TreeNodeUtils.Create("HasText", () => tf.HasText));
            node.AddNode(TreeNodeUtils.Create("HorizontalAnchor", () => tf.HorizontalAnchor));
            node.AddNode(TreeNodeUtils.Create("MarginBottom", () => tf.MarginBottom));
            node.AddNode(TreeNodeUtils.Create("MarginLeft", () => tf.MarginLeft));
            node.AddNode(TreeNodeUtils.Create("MarginRight", () => tf.MarginRight));
            node.AddNode(TreeNodeUtils.Create("MarginTop", () => tf.MarginTop));
            node.AddNode(TreeNodeUtils.Create("Orientation", () => tf.Orientation));
            node.AddNode(TreeNodeUtils.Create("VerticalAnchor", () => tf.VerticalAnchor));
            node.AddNode(TreeNodeUtils.Create("WordWrap", () => tf.WordWrap));
            node.AddNode(CreateTextRange2Runs(tf.TextRange.get_Runs(-1, -1), "Runs"));
            node.AddNode(CreateTextRange2Runs(tf.TextRange.get_Paragraphs(-1, -1), "Paragraphs"));
            node.AddNode(CreateTextRange2Runs(tf.TextRange.get_Lines(-1, -1), "Lines"));
            return node;
        }

        /// <summary>
        /// Works on any TextRange2 collection view; name only labels the node, and each element
        /// goes to CreateTextRange2.
        /// </summary>
        public static TreeNode CreateTextRange2Runs(TextRange2 range, string name)
        {
            TreeNode node = TreeNodeUtils.Create(name);
            foreach (TextRange2 r in range)
            {
                node.AddNode(CreateTextRange2(r));
            }

            return node;
        }

        public static TreeNode CreateTextRange2(TextRange2 r)
        {
            // The label shows the text with visible line breaks; StartIndex below is shown as
            // returned, without the shift applied in CreateTextRangeChild.
            TreeNode node = TreeNodeUtils.Create("TextRange2: " + ReplaceWhitespace(r.Text));
            node.AddNode(TreeNodeUtils.Create("BoundLeft", () => r.BoundLeft));
            node.AddNode(TreeNodeUtils.Create("BoundTop", () => r.BoundTop));
            node.AddNode(TreeNodeUtils.Create("BoundWidth", () => r.BoundWidth));
            node.AddNode(TreeNodeUtils.Create("BoundHeight", () => r.BoundHeight));
            node.AddNode(TreeNodeUtils.Create("Count", () => r.Count));
            node.AddNode(CreateFont2(r.Font));
            node.AddNode(TreeNodeUtils.Create("ParagraphFormat", () => r.ParagraphFormat));
            node.AddNode(CreateParagraphFormat2(r.ParagraphFormat));
            node.AddNode(TreeNodeUtils.Create("StartIndex", () => r.Start));
            node.AddNode(TreeNodeUtils.Create("Length", () => r.Length));

            return node;
        }

        /// <summary>
        /// Core font: a list of scalar properties plus shadow, fill and line sub-nodes, which
        /// resolve to the Office Core overloads.
        /// </summary>
        public static TreeNode CreateFont2(Microsoft.Office.Core.Font2 f)
        {
            TreeNode node = TreeNodeUtils.Create("Font2");
            node.AddNode(TreeNodeUtils.Create("Name", () => f.Name));
            node.AddNode(TreeNodeUtils.Create("Size", () => f.Size));
            node.AddNode(TreeNodeUtils.Create("Allcaps", () => f.Allcaps));
            node.AddNode(TreeNodeUtils.Create("AutorotateNumbers", () => f.AutorotateNumbers));
            node.AddNode(TreeNodeUtils.Create("BaselineOffset", () => f.BaselineOffset));
            node.AddNode(TreeNodeUtils.Create("Bold", () => f.Bold));
            node.AddNode(TreeNodeUtils.Create("Caps", () => f.Caps));
            node.AddNode(TreeNodeUtils.Create("DoubleStrikeThrough", () => f.DoubleStrikeThrough));
            node.AddNode(TreeNodeUtils.Create("Embeddable", () => f.Embeddable));
            node.AddNode(TreeNodeUtils.Create("Embedded", () => f.Embedded));
            node.AddNode(TreeNodeUtils.Create("Equalize", () => f.Equalize));
            node.AddNode(TreeNodeUtils.Create("Highlight", () => f.Highlight));
            node.AddNode(TreeNodeUtils.Create("Italic", () => f.Italic));
            node.AddNode(TreeNodeUtils.Create("Kerning", () => f.Kerning));
            node.AddNode(TreeNodeUtils.Create("Smallcaps", () => f.Smallcaps));
            node.AddNode(TreeNodeUtils.Create("Spacing", () => f.Spacing));
            node.AddNode(TreeNodeUtils.Create("StrikeThrough", () => f.StrikeThrough));
            node.AddNode(CreateShadowFormat(f.Shadow));
            node.AddNode(TreeNodeUtils.Create("Subscript", () => f.Subscript));
            node.AddNode(TreeNodeUtils.Create("Superscript", () => f.Superscript));
            node.AddNode(TreeNodeUtils.Create("UnderlineStyle", () => f.UnderlineStyle));
            node.AddNode(CreateFillFormat(f.Fill));
            node.AddNode(CreateLineFormat(f.Line));
            return node;
        }

        /// <summary>
        /// Ends with the bullet's Font2, so each ParagraphFormat2 node carries a full font subtree
        /// for its bullet.
        /// </summary>
        public static TreeNode CreateBulletFormat2(Microsoft.Office.Core.BulletFormat2 f)
        {
            TreeNode node = TreeNodeUtils.Create("Bullet");
            node.AddNode(TreeNodeUtils.Create("Character", () => f.Character));
            node.AddNode(TreeNodeUtils.Create("Number", () => f.Number));
            node.AddNode(TreeNodeUtils.Create("Length", () => f.RelativeSize));
            node.AddNode(TreeNodeUtils.Create("StartValue", () => f.StartValue));
            node.AddNode(TreeNodeUtils.Create("Style", () => f.Style));
            node.AddNode(TreeNodeUtils.Create("Type", () => f.Type));
            node.AddNode(TreeNodeUtils.Create("UseTextColor", () => f.UseTextColor));
            node.AddNode(TreeNodeUtils.Create("UseTextFont", () => f.UseTextFont));
            node.AddNode(TreeNodeUtils.Create("Visible", () => f.Visible));
            node.AddNode(CreateFont2(f.Font));
            return node;
        }

        /// <summary>
        /// Office Core shadow overload with the same nine entries as the PowerPoint version.
        /// </summary>
        public static TreeNode CreateShadowFormat(Microsoft.Office.Core.ShadowFormat shadow)
        {
            TreeNode node = TreeNodeUtils.Create("ShadowFormat");
            node.AddNode(TreeNodeUtils.Create("Blur", () => shadow.Blur));
            node.AddNode(TreeNodeUtils.Create("Obscured", () => shadow.Obscured));
            node.AddNode(TreeNodeUtils.Create("OffsetX", () => shadow.OffsetX));
            node.AddNode(TreeNodeUtils.Create("OffsetY", () => shadow.OffsetY));
            node.AddNode(TreeNodeUtils.Create("RotateWithShape", () => shadow.RotateWithShape));
            node.AddNode(TreeNodeUtils.Create("Style", () => shadow.Style));
            node.AddNode(TreeNodeUtils.Create("Transparency", () => shadow.Transparency));
            node.AddNode(TreeNodeUtils.Create("Type", () => shadow.Type));
            node.AddNode(TreeNodeUtils.Create("Visible", () => shadow.Visible));
            return node;
        }

        /// <summary>
        /// Core fill: transparency, type and both colours always, with no visibility or gradient
        /// condition, unlike the PowerPoint overload.
        /// </summary>
        public static TreeNode CreateFillFormat(Microsoft.Office.Core.FillFormat f)
        {
            TreeNode node = TreeNodeUtils.Create("FillFormat");
            node.AddNode(TreeNodeUtils.Create("Transparency", () => f.Transparency));
            node.AddNode(TreeNodeUtils.Create("Type", () => f.Type));
            node.AddNode(CreateColorFormat(f.BackColor, "BackColor"));
            node.AddNode(CreateColorFormat(f.ForeColor, "ForeColor"));
            return node;
        }

        /// <summary>
        /// Core line: style, transparency, visibility, weight and both colours, all unconditional.
        /// </summary>
        public static TreeNode CreateLineFormat(Microsoft.Office.Core.LineFormat f)
        {
            TreeNode node = TreeNodeUtils.Create("LineFormat");
            node.AddNode(TreeNodeUtils.Create("Style", () => f.Style));
            node.AddNode(TreeNodeUtils.Create("Transparency", () => f.Transparency));
            node.AddNode(TreeNodeUtils.Create("Visible", () => f.Visible));
            node.AddNode(TreeNodeUtils.Create("Weight", () => f.Weight));
            node.AddNode(CreateColorFormat(f.BackColor, "BackColor"));
            node.AddNode(CreateColorFormat(f.ForeColor, "ForeColor"));
            return node;
        }

        /// <summary>
        /// Same entries as the PowerPoint ColorFormat overload except SchemeColor.
        /// </summary>
        public static TreeNode CreateColorFormat(Microsoft.Office.Core.ColorFormat f, string name)
        {
            TreeNode node = TreeNodeUtils.Create("ColorFormat: " + name);
            node.AddNode(TreeNodeUtils.Create("Type", () => f.Type));
            node.AddNode(TreeNodeUtils.Create("Brightness", () => f.Brightness));
            node.AddNode(TreeNodeUtils.Create("ObjectThemeColor", () => f.ObjectThemeColor));
            node.AddNode(TreeNodeUtils.Create("RGB", () => f.RGB.ToString("X6")));
            node.AddNode(TreeNodeUtils.Create("TintAndShade", () => f.TintAndShade));
            return node;
        }

        /// <summary>
        /// IndentLevel is shown under the label "Depth"; the bullet subtree comes last.
        /// </summary>
        public static TreeNode CreateParagraphFormat2(Microsoft.Office.Core.ParagraphFormat2 f)
        {
            TreeNode node = TreeNodeUtils.Create("ParagraphFormat");
            node.AddNode(TreeNodeUtils.Create("Alignment", () => f.Alignment));
            node.AddNode(TreeNodeUtils.Create("BaseLineAlignment", () => f.BaselineAlignment));
            node.AddNode(TreeNodeUtils.Create("FarEastLineBreakLevel", () => f.FarEastLineBreakLevel));
            node.AddNode(TreeNodeUtils.Create("FirstLineIndent", () => f.FirstLineIndent));
            node.AddNode(TreeNodeUtils.Create("HangingPunctuation", () => f.HangingPunctuation));
            node.AddNode(TreeNodeUtils.Create("Depth", () => f.IndentLevel));
            node.AddNode(TreeNodeUtils.Create("LeftIndent", () => f.LeftIndent));
            node.AddNode(TreeNodeUtils.Create("LineRuleAfter", () => f.LineRuleAfter));
            node.AddNode(TreeNodeUtils.Create("LineRuleBefore", () => f.LineRuleBefore));
            node.AddNode(TreeNodeUtils.Create("LineRuleWithin", () => f.LineRuleWithin));
            node.AddNode(TreeNodeUtils.Create("RightIndent", () => f.RightIndent));
            node.AddNode(TreeNodeUtils.Create("SpaceAfter", () => f.SpaceAfter));
            node.AddNode(TreeNodeUtils.Create("SpaceBefore", () => f.SpaceBefore));
            node.AddNode(TreeNodeUtils.Create("SpaceWithin", () => f.SpaceWithin));
            node.AddNode(TreeNodeUtils.Create("TextDirection", () => f.TextDirection));
            node.AddNode(TreeNodeUtils.Create("WordWrap", () => f.WordWrap));
            node.AddNode(CreateBulletFormat2(f.Bullet));
            return node;
        }

        /// <summary>
        /// Tags are 1-based, and Enumerable.Range(1, tags.Count) yields 1 through Count: three tags
        /// give i = 1, 2 and 3. Names are read immediately for the labels while values stay in
        /// lambdas; as i is the foreach variable, each lambda keeps its own index.
        /// </summary>
        public static TreeNode CreateTags(Tags tags)
        {
            TreeNode node = TreeNodeUtils.Create("Tags");
            foreach (int i in Enumerable.Range(1, tags.Count))
            {
                node.AddNode(TreeNodeUtils.Create(tags.Name(i), () => tags.Value(i)));
            }

            return node;
        }

        /// <summary>
        /// Makes line breaks visible in one-line labels; null or empty input returns the empty
        /// string.
        /// </summary>
        public static string ReplaceWhitespace(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            // Carriage returns are replaced first, so "a\r\nb" becomes "a (r) \nb" and then "a (r)
            // (n)b", while a lone "\n" becomes " (n)". Tabs and other whitespace are left
            // unchanged.
            return text.Replace("\r", " (r) ").Replace("\n", " (n)");
        }
    }
}
