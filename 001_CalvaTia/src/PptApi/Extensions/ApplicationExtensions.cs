/*
 * Extension helpers that ask the PowerPoint application for its version, for the view and pane
 * shown in the active window, and for what is selected there. Each view check first calls
 * HasActiveWindow, then reads ActiveWindow, and returns false if any exception is thrown. The four
 * Selected getters first call IsSlideOrLayoutOrSlideMasterViewActive, then read
 * ActiveWindow.Selection. When they fail they return an empty sequence or null. The
 * IsSlideSelected, IsShapeSelected and IsTextSelected checks have no such guard, so they need an
 * open window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.Application.Deployment;
using MelmeTor.Extensions;
using MelmeTor.Logging;
using MelmeTor.Patterns;
using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;
using TextFrame = Microsoft.Office.Interop.PowerPoint.TextFrame;
using Version = MelmeTor.Application.Deployment.Version;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;

namespace CalvaTia.PptApi.Extensions
{
    public static class ApplicationExtensions
    {
        public static Version ToVersion(this Application app)
        {
            // Versions are compared through the major/minor comparer. If reading app.Version
            // fails, the fallback is a Version built with that comparer alone, so callers get a
            // value rather than an exception.
            try
            {
                return new Version(app.Version, Singleton<Version.MajorMinorComparer>.Instance);
            }
            catch
            {
                return new Version(Singleton<Version.MajorMinorComparer>.Instance);
            }
        }

        public static bool HasActiveWindow(this Application application)
        {
            // Window.Active is an MsoTriState, so it goes through ToBool. The helpers below check
            // this before touching ActiveWindow, because reading ActiveWindow raises a COM error
            // when no window is open.
            return application.Windows.Cast<DocumentWindow>().Any(w => w.Active.ToBool());
        }

        public static bool IsSlideOrLayoutOrSlideMasterViewActive(this Application application)
        {
            try
            {
                if (application.HasActiveWindow())
                {
                    DocumentWindow window = application.ActiveWindow;
                    // Every condition must hold. There must be at least one slide. The window must
                    // be in normal, slide or master view. The focused pane must be the slide or
                    // master pane, not thumbnails or notes. The edited object must be a Slide,
                    // CustomLayout or Master. For example, normal view with the thumbnail pane
                    // focused fails on the pane check.
                    return application.ActivePresentation.Slides.Count > 0 &&
                           (window.ViewType == PpViewType.ppViewNormal ||
                            window.ViewType == PpViewType.ppViewSlide ||
                            window.ViewType == PpViewType.ppViewSlideMaster) &&
                           (window.ActivePane.ViewType == PpViewType.ppViewSlide ||
                            window.ActivePane.ViewType == PpViewType.ppViewSlideMaster) &&
                           (window.View.Slide is Slide ||
                            window.View.Slide is CustomLayout ||
                            window.View.Slide is Master);
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool IsSlideViewActive(this Application application)
        {
            try
            {
                if (application.HasActiveWindow())
                {
                    DocumentWindow window = application.ActiveWindow;
                    // A narrower form of the check above. It accepts only a real Slide in the
                    // slide pane, so layout and master editing return false.
                    return application.ActivePresentation.Slides.Count > 0 &&
                           (window.ViewType == PpViewType.ppViewNormal ||
                            window.ViewType == PpViewType.ppViewSlide) &&
                           window.ActivePane.ViewType == PpViewType.ppViewSlide &&
                           window.View.Slide is Slide;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool IsSlideView(this Application application)
        {
            try
            {
                if (application.HasActiveWindow())
                {
                    DocumentWindow window = application.ActiveWindow;
                    PpViewType windowViewType = window.ViewType;
                    // Unlike the two checks above, the active pane is not inspected here. Only the
                    // window view type and the type of the object being edited decide the result.
                    return (windowViewType == PpViewType.ppViewNormal || windowViewType == PpViewType.ppViewSlideMaster) &&
                           window.View.Slide is Slide;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool IsSlideMasterView(this Application application)
        {
            try
            {
                if (application.HasActiveWindow())
                {
                    DocumentWindow window = application.ActiveWindow;
                    PpViewType windowViewType = window.ViewType;
                    // The same view-type test as IsSlideView, but it matches when the edited
                    // object is a layout or master instead of a slide.
                    return (windowViewType == PpViewType.ppViewNormal || windowViewType == PpViewType.ppViewSlideMaster) &&
                           (window.View.Slide is CustomLayout || window.View.Slide is Master);
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool IsSlideSelectionView(this Application application)
        {
            try
            {
                if (application.HasActiveWindow())
                {
                    PpViewType windowViewTyp = application.ActiveWindow.ViewType;
                    PpViewType paneViewType = application.ActiveWindow.ActivePane.ViewType;
                    // The thumbnail pane is accepted here as well as the slide pane. Focus on the
                    // slide list still counts as a slide-selection view.
                    return (windowViewTyp == PpViewType.ppViewNormal || windowViewTyp == PpViewType.ppViewSlide) &&
                           (paneViewType == PpViewType.ppViewSlide || paneViewType == PpViewType.ppViewThumbnails);
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool IsSlideSorterView(this Application application)
        {
            try
            {
                // The && short-circuits, so ActiveWindow is read only after an active window has
                // been confirmed.
                return application.HasActiveWindow() &&
                       application.ActiveWindow.ViewType == PpViewType.ppViewSlideSorter;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool ActivateSlidePane(this DocumentWindow window)
        {
            // The return value reports whether focus actually moved. It is true only when the
            // slide pane was not already active and Activate was called.
            Pane pane = window.PaneSlide();
            if (window.ActivePane != pane)
            {
                pane.Activate();
                return true;
            }
            return false;
        }

        public static bool IsSlideSelected(this Application app)
        {
            // The selection must be of slides, and the view must be one that shows slides as items
            // (sorter, thumbnails or normal). ActiveWindow is read without a guard, so an active
            // window must exist.
            return app.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionSlides &&
                   (app.ActiveWindow.View.Type == PpViewType.ppViewSlideSorter ||
                    app.ActiveWindow.View.Type == PpViewType.ppViewThumbnails ||
                    app.ActiveWindow.View.Type == PpViewType.ppViewNormal);
        }

        public static bool IsShapeOrTextSelected(this Application app)
        {
            return app.IsShapeSelected() || app.IsTextSelected();
        }


        public static bool IsShapeSelected(this Application app)
        {
            // A shape selection counts only in slide or normal view. ActiveWindow is read without
            // a guard, as in IsSlideSelected.
            return app.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionShapes &&
                   (app.ActiveWindow.View.Type == PpViewType.ppViewSlide ||
                    app.ActiveWindow.View.Type == PpViewType.ppViewNormal);
        }

        public static bool IsTextSelected(this Application app)
        {
            return app.ActiveWindow.Selection.Type == PpSelectionType.ppSelectionText &&
                   (app.ActiveWindow.View.Type == PpViewType.ppViewSlide ||
                    app.ActiveWindow.View.Type == PpViewType.ppViewNormal);
        }


        public static int CurrentSlideIndex(this Application application)
        {
            // With no slides it returns 0 without reading the view. Otherwise it returns the
            // 1-based SlideIndex of the edited object cast to Slide; for example, editing the
            // third slide gives 3.
            return application.ActivePresentation.Slides.Count > 0 ? application.ActiveWindow.View.Slide.ToCast<Slide>().SlideIndex : 0;

        }

        private static bool IsSmartArtBulletSelection(this Selection selection)
        {
            // True when a SmartArt shape is selected together with a child range in which any
            // text-bearing child has an unnumbered bullet.
            if (selection.IsSmartArtSelection() && selection.HasChildShapeRange)
            {
                return selection.ChildShapeRange.Cast<Shape>().Any(s => s.HasTextFrame.ToBool() && s.TextFrame2.TextRange.ParagraphFormat.Bullet.Type == MsoBulletType.msoBulletUnnumbered);
            }
            return false;
        }

        private static bool IsChartSelection(this Selection selection)
        {
            // Only the first shape in the range is examined, with false passed as the value to use
            // when there is none.
            return selection.ShapeRange.Cast<Shape>().FirstOrDefault().IfNotNull(s => s.Type == MsoShapeType.msoChart, false);
        }

        private static bool IsSmartArtSelection(this Selection selection)
        {
            return selection.ShapeRange.Cast<Shape>().FirstOrDefault().IfNotNull(s => s.Type == MsoShapeType.msoSmartArt, false);
        }

        private static IEnumerable<TextFrame2> TableCellsTextRange2(Shape shape)
        {
            // Cells are visited column by column, and only selected cells whose shape has a text
            // frame are kept, so several selected cells give several frames.
            return shape.Table.Columns.Cast<Column>().SelectMany(column => column.Cells.Cast<Cell>())
                    .Where(cell => cell.Selected && cell.Shape.HasTextFrame.ToBool())
                    .Select(cell => cell.Shape.TextFrame2);
        }

        public static void PasteKeepSourceFormatting(this Application application)
        {

            // ExecuteMso runs a built-in ribbon command by its id. It acts on whatever the
            // clipboard and current selection hold.
            application.CommandBars.ExecuteMso(MsoIds.PasteSourceFormatting);
        }

        public static bool IsPpamAddinLoaded(this Application app, string addinFile)
        {
            try
            {
                // Full names are compared after ToLower on both sides, so the match ignores case.
                // A null addinFile throws inside the try and is logged, returning false.
                return app.AddIns.Cast<AddIn>().Any(addIn => addIn.FullName.ToLower() == addinFile.ToLower());
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
                return false;
            }
        }

        public static IEnumerable<Shape> SelectedShapes(this Application application)
        {
            IEnumerable<Shape> selectedShapes = Enumerable.Empty<Shape>();
            try
            {
                if (application.IsSlideOrLayoutOrSlideMasterViewActive())
                {
                    Selection selection = application.ActiveWindow.Selection;
                    if (selection.Type == PpSelectionType.ppSelectionText || selection.Type == PpSelectionType.ppSelectionShapes)
                    {
                        if (selection.ShapeRange.Count > 0)
                        {
                            // A child range takes priority over the top-level range. With both
                            // present, the child shapes are returned and the top-level shapes are
                            // not.
                            if (selection.HasChildShapeRange)
                            {
                                selectedShapes = selection.ChildShapeRange.Cast<Shape>();
                            }
                            else
                            {
                                selectedShapes = selection.ShapeRange.Cast<Shape>();
                            }
                        }
                    }


                }
            }
            catch
            {
                // ignored
            }
            // The Cast sequences are lazy, so the COM collections are read only when the caller
            // enumerates them.
            return selectedShapes;
        }

        public static IEnumerable<TextFrame2> SelectedTextFrame2s(this Application application)
        {
            IEnumerable<TextFrame2> textRanges = Enumerable.Empty<TextFrame2>();
            try
            {
                if (application.IsSlideOrLayoutOrSlideMasterViewActive())
                {
                    Version version = application.ToVersion();
                    // The version is needed only because SmartArt text in the 2007 release is
                    // skipped on the direct text path below.
                    bool isPPT2007 = version == PPTVersions.VERSION_2007;

                    Selection selection = application.ActiveWindow.Selection;

                    // A selection of type Text
                    if (selection.Type == PpSelectionType.ppSelectionText && !selection.IsChartSelection())
                    {
                        // Chart text, 2007 SmartArt text and SmartArt bullet text skip this direct
                        // return. They fall through to the shape-range collection below, because a
                        // text selection also passes that later type test.
                        if (!isPPT2007 || !selection.IsSmartArtSelection())
                        {
                            if (!selection.IsSmartArtBulletSelection() && selection.TextRange.Parent != null)
                            {
                                // The selected TextRange belongs to a TextFrame whose parent is
                                // the shape. That shape's TextFrame2 is returned wrapped as the
                                // single result.
                                return ((selection.TextRange.Parent as TextFrame).Parent as Shape).TextFrame2.ToScalarArray();
                            }
                        }

                    }

                    if (selection.Type != PpSelectionType.ppSelectionNone &&
                        selection.Type != PpSelectionType.ppSelectionSlides &&
                        selection.ShapeRange != null)
                    {
                        // The shapes are materialised once here, so the frame query and the table
                        // query share one array instead of re-reading ShapeRange.
                        var shapes = selection.ShapeRange.Cast<Shape>().ToArray();

                        IEnumerable<TextFrame2> textFrameRanges =
                            shapes
                                .Where(shape => shape.HasTextFrame.ToBool())
                                .Select(shape => shape.TextFrame2);

                        // Table cell text
                        IEnumerable<TextFrame2> tableTextFrameRanges =
                            shapes
                                .Where(shape => shape.Type == MsoShapeType.msoTable && shape.HasTable.ToBool())
                                .SelectMany(TableCellsTextRange2);

                        // A selection inside a group or SmartArt contributes its child shapes'
                        // frames in addition to the top-level ones.
                        IEnumerable<TextFrame2> groupTextFrameRanges =
                            selection.HasChildShapeRange
                                ? selection.ChildShapeRange.Cast<Shape>()
                                    .Where(shape => shape.HasTextFrame.ToBool())
                                    .Select(shape => shape.TextFrame2)
                                : Enumerable.Empty<TextFrame2>();

                        // The combined sequence is deferred. The filters and TextFrame2 reads run
                        // when the caller enumerates it, after this method's try block has ended.
                        textRanges = textFrameRanges.Concat(tableTextFrameRanges).Concat(groupTextFrameRanges);
                    }
                }
            }
            catch
            {
                // ignored
            }

            return textRanges;
        }

        public static TextRange SelectedTextRange(this Application application)
        {
            // Stays null unless text is selected in a slide, layout or master view. Failures are
            // logged rather than silently ignored, unlike the shape and frame getters.
            TextRange selectedTextRange = null;
            try
            {
                if (application.IsSlideOrLayoutOrSlideMasterViewActive())
                {
                    Selection selection = application.ActiveWindow.Selection;
                    if (selection.Type == PpSelectionType.ppSelectionText)
                    {
                        selectedTextRange = selection.TextRange;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            return selectedTextRange;
        }

        public static Microsoft.Office.Core.TextRange2 SelectedTextRange2(this Application application)
        {
            // Mirrors SelectedTextRange, but it returns the Office TextRange2 of the same text
            // selection.
            Microsoft.Office.Core.TextRange2 selectedTextRange = null;
            try
            {
                if (application.IsSlideOrLayoutOrSlideMasterViewActive())
                {
                    Selection selection = application.ActiveWindow.Selection;
                    if (selection.Type == PpSelectionType.ppSelectionText)
                    {
                        selectedTextRange = selection.TextRange2;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
            return selectedTextRange;
        }
    }
}
