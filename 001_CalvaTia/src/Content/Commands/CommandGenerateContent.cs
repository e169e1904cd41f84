/*
 * Fills a presentation with sample layout slides by composing small shape builders that all
 * implement one Insert method. Insert draws into a rectangle on a slide for one position in a
 * series. Stacks split the rectangle into equal cells and give each cell a fresh series position.
 * Headered boxes split it into a header band and a body. Leaf builders add chevrons, circles,
 * oval-and-pie pairs or tables, formatted through the shared TextBoxUtils helpers. Most Insert
 * methods are iterators, so ExecuteCore forces each variant with ToArray while drawing it onto its
 * own newly appended slide.
 */
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Workspace;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Extensions;
using System.Collections.Generic;

namespace CalvaTia.Content.Commands
{
    public class CommandGenerateContent : CommandCustomBase
    {
        #region IInserter

        /// <summary>
        /// The contract shared by every builder: draw inside rect on slide and return the created
        /// shapes. An implementation written as an iterator creates nothing until its result is
        /// enumerated. A composite builder either passes the caller's item through or replaces it
        /// with its own series position.
        /// </summary>
        public interface IInserter
        {
            IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> Insert(Slide slide, RectF rect, ItemOfSeries item);
        }

        #endregion

        #region FakeAttributes

        public class Chevron : IInserter
        {
            public Chevron()
                : this(15f)
            {
            }

            /// <summary>
            /// Writes adjustment values onto a wrapped shape; Insert gives it one value per
            /// chevron.
            /// </summary>
            IAttribute m_Adjustments = new ShapeAdjustmentsAbs(null);
            
            
            public Chevron(float offset)
            {
                Offset = offset;
            }

            private float m_Offset;

            public float Offset
            {
                get { return m_Offset; }
                set
                {
                    m_Offset = value;
                }
            }

            /// <summary>
            /// Adds one chevron filling r. The shape is yielded before it is coloured and adjusted,
            /// so the formatting lines only run when the consumer asks for the next element. A
            /// caller that stops after the first element gets an unformatted chevron; the callers
            /// here use foreach or ToArray, which run it to the end.
            /// </summary>
            public IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> Insert(Slide slide, RectF r, ItemOfSeries item)
            {
                {
                    var shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeChevron, r.Left, r.Top, r.Width, r.Height);
                    yield return shape;
                    TextBoxUtils.FormatBackgroundColor(shape.Fill);
                    TextBoxUtils.FormatLineColor(shape.Line);
                    // The adjustment attribute's Set takes a ShapeWrapper rather than the raw
                    // interop shape, so the new chevron is wrapped first.
                    var shapeWrapper = new ShapeWrapper(MelmeTor.Model.Container.CreateTestContainer(), shape, null, null, null, ParentType.Slide, false, ShapeFeatures.Layout);
                    // The single adjustment value is the item's Index/Count ratio, e.g. index 2 of
                    // 6 gives about 0.333, and the first item of any series gives 0.
                    this.m_Adjustments.Set(shapeWrapper, new[] { item.Value });
                }
            }
        }

        /// <summary>
        /// Position of one element within a series of Count elements. Stacks create one per cell,
        /// and leaf builders turn it into an adjustment value, an angle or part of a shape name.
        /// </summary>
        public class ItemOfSeries
        {
            public ItemOfSeries(int count, int index)
            {
                Count = count;
                Index = index;
            }

            int m_Count;

            public int Count
            {
                get { return m_Count; }
                set
                {
                    m_Count = value;
                }
            }

            int m_Index;

            public int Index
            {
                get { return m_Index; }
                set
                {
                    m_Index = value;
                }
            }

            /// <summary>
            /// Index is cast to float before dividing, so 1 of 4 gives 0.25 rather than integer 0.
            /// Count 0 gives NaN for index 0 and infinity for a positive index, with no exception.
            /// </summary>
            public float Value
            {
                get { return (float) Index/Count; }
            }

            public bool IsFirst
            {
                get { return Index == 0; }
            }
        }

        public class ColoredProcess : IInserter
        {
            IAttribute m_Adjustments = new ShapeAdjustmentsAbs(null);

            public ColoredProcess()
            {
                N = 3;
                Offset = 30.0F;
            }

            private int m_N;


            public int N
            {
                get { return m_N; }
                set
                {
                    m_N = value;
                }
            }

            private float m_Offset;

            public float Offset
            {
                get { return m_Offset; }
                set
                {
                    m_Offset = value;
                }
            }

            /// <summary>
            /// Follows the same sequence as Chevron.Insert, but with a flowchart connector shape.
            /// The shape is yielded first; it is filled, outlined and given Index/Count as its
            /// adjustment only when enumeration resumes.
            /// </summary>
            public IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> Insert(Slide slide, RectF r, ItemOfSeries item)
            {
                {
                    var shape = slide.Shapes.AddShape(MsoAutoShapeType.msoShapeFlowchartConnector, r.Left, r.Top, r.Width, r.Height);
                    yield return shape;
                    TextBoxUtils.FormatBackgroundColor(shape.Fill);
                    TextBoxUtils.FormatLineColor(shape.Line);
                    var shapeWrapper = new ShapeWrapper(MelmeTor.Model.Container.CreateTestContainer(), shape, null, null, null, ParentType.Slide, false, ShapeFeatures.Layout);
                    this.m_Adjustments.Set(shapeWrapper, new[] { item.Value });
                }
            }
        }


        /// <summary>
        /// Draws an outlined oval and, over it, a pie slice whose sweep grows with the item's
        /// fraction. Unlike the other leaf builders it fills a List eagerly, so all its shapes
        /// exist as soon as Insert returns.
        /// </summary>
        public class HarveyBallsForCombine : IInserter
        {
            /// <summary>
            /// Takes two values per call here, sweep then offset, written by SetAngles.
            /// </summary>
            private IAttribute m_Adjustments = new ShapeAdjustments(null);

            public HarveyBallsForCombine()
            {
            }


            public IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> Insert(Slide slide, RectF rect, ItemOfSeries item)
            {
                PointF center = new PointF(50f, 50f);
                // Only the top-left corner of rect is used. center serves as a fixed 50 by 50
                // size, so every ball is 50 points across whatever cell it is given.
                var rectBorder = new RectF(rect.Left, rect.Top, center.X, center.Y);
                var list = new List<Microsoft.Office.Interop.PowerPoint.Shape>();
                list.Add(AddBorder(slide, rectBorder, item));
                // While Index is below Count a slice is added and Value is below 1. For an Index
                // at or past Count no slice is drawn; instead the oval itself is filled, showing a
                // full ball.
                if (item.Index < item.Count)
                {
                    // The sweep starts at -90 and adds the fraction of 360 scaled by 0.999. For
                    // index 1 of 4 that is -90 + 360 × 0.25 × 0.999 = -0.09; the second angle is
                    // always 270.
                    list.Add(AddPie(slide, rectBorder, -90f + 360f * item.Value * 0.999f, 270f, item));
                }
                else
                {
                    // list[0] is the oval from AddBorder, which starts with its fill hidden, so
                    // the fill must be made visible before it is coloured.
                    list[0].Fill.Visible = MsoTriState.msoTrue;
                    TextBoxUtils.FormatBackgroundColor(list[0].Fill);
                }
                return list;
            }

            Microsoft.Office.Interop.PowerPoint.Shape AddBorder(Slide slide, RectF h, ItemOfSeries item)
            {
                var shapeInner =
                    slide.Shapes.AddShape(MsoAutoShapeType.msoShapeOval, h.Left, h.Top, h.Width,
                                          h.Height);
                // The name embeds Index and Count, e.g. Shape_Donut_2_In_5 for index 2 of 5.
                shapeInner.Name = "Shape_Donut_{0}_In_{1}".StringFormat(item.Index, item.Count);
                // Locking the aspect ratio keeps the oval proportional when it is later resized in
                // PowerPoint.
                shapeInner.LockAspectRatio = MsoTriState.msoTrue;
                TextBoxUtils.FormatLineColor(shapeInner.Line);
                shapeInner.Fill.Visible = MsoTriState.msoFalse;
                return shapeInner;
            }

            Microsoft.Office.Interop.PowerPoint.Shape AddPie(Slide slide, RectF h, float sweep, float offset, ItemOfSeries item)
            {
                var shapeArc =
                    slide.Shapes.AddShape(MsoAutoShapeType.msoShapePie, h.Left, h.Top, h.Width, h.Height);
                shapeArc.Name = "Shape_PieCut_{0}_In_{1}".StringFormat(item.Index, item.Count);
                shapeArc.LockAspectRatio = MsoTriState.msoTrue;
                TextBoxUtils.FormatBackgroundColor(shapeArc.Fill);
                TextBoxUtils.FormatLineColor(shapeArc.Line);
                // Both angles are lowered by 0.001 before being written. The 270 offset becomes
                // 269.999, and the -0.09 sweep from the example above becomes -0.091.
                float m = -0.001f;
                SetAngles(shapeArc, sweep + m, offset + m);
                return shapeArc;
            }

            Microsoft.Office.Interop.PowerPoint.Shape AddFreeform(Slide slide, RectF r)
            {
                var freeformBuilder = slide.Shapes.BuildFreeform(MsoEditingType.msoEditingAuto, 0f, 0f);
                freeformBuilder.AddNodes(MsoSegmentType.msoSegmentCurve, MsoEditingType.msoEditingCorner,
                    10f, 0f, 10f, 10f, 0f, 20f);
                return freeformBuilder.ConvertToShape();
            }

            /// <summary>
            /// Writes sweep and offset, in that order, as the pie's adjustments through a wrapper
            /// built around the raw shape.
            /// </summary>
            void SetAngles(Microsoft.Office.Interop.PowerPoint.Shape shapeArc, float sweep, float offset)
            {
                ShapeWrapper shapeWrapper = new ShapeWrapper(MelmeTor.Model.Container.CreateTestContainer(), shapeArc, null, null, null, ParentType.Slide, false, ShapeFeatures.Layout);
                m_Adjustments.Set(shapeWrapper, new[] {sweep, offset});
            }
        }

        #endregion

        #region Inserters
        public class TextBoxApi : IInserter
        {
            #region IInserter

            public TextBoxApi(Microsoft.Office.Interop.PowerPoint.Presentation presentation)
            {

            }

            public IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> Insert(Slide slide, RectF r, ItemOfSeries item)
            {
                return Enumerable.Empty<Microsoft.Office.Interop.PowerPoint.Shape>();
            }

            #endregion
        }

        public class TextBoxMaster : IInserter
        {
            Presentation m_Presentation;

            public TextBoxMaster(Presentation presentation)
            {
                Presentation = presentation;
                // Calls Copy on the shape returned by FindFirstBodyPlaceholder, which puts it on
                // the clipboard. This happens once, when the inserter is built, not on each Insert
                // call.
                presentation.FindFirstBodyPlaceholder().Copy();
            }

            private Presentation Presentation
            {
                get { return m_Presentation; }
                set
                {
                    m_Presentation = value;
                }
            }

            #region IInserter

            #region IInserter implementation

            public IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> Insert(Slide slide, RectF r, ItemOfSeries item)
            {
                return Enumerable.Empty<Microsoft.Office.Interop.PowerPoint.Shape>();
            }

            #endregion

            #endregion
        }

        /// <summary>
        /// Puts a one-row, two-column table at the top of the rectangle, with header text on the
        /// left and body text on the right. The body inserter then fills the space below the table.
        /// </summary>
        public class TextBoxHeaderedHorizontal : IInserter
        {
            private IInserter m_Header;
            private IInserter m_Body;

            public TextBoxHeaderedHorizontal(IInserter inserterHeader, IInserter inserterBody)
            {
                Header = inserterHeader;
                Body = inserterBody;
            }

            private IInserter Header
            {
                get { return m_Header; }
                set
                {
                    m_Header = value;
                }
            }

            private IInserter Body
            {
                get { return m_Body; }
                set
                {
                    m_Body = value;
                }
            }


            public IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> Insert(Slide slide, RectF r, ItemOfSeries item)
            {
                {
                    var shapeTable = slide.Shapes.AddTable(1, 2, r.Left, r.Top, r.Width, TextBoxUtils.DEFAULT_HEADER_HEIGHT);
                    shapeTable.Name = "Table_Header_Item_{0}_In_{1}".StringFormat(item.Index, item.Count);
                    // Interop rows and cells are 1-based, so Cells[2] of row 1 is the right-hand
                    // body cell and Cells[1] the left-hand header cell.
                    var cellBody = shapeTable.Table.Rows[1].Cells[2];
                    var cellHeader = shapeTable.Table.Rows[1].Cells[1];
                    shapeTable.Table.Rows[1].Height = TextBoxUtils.DEFAULT_HEADER_HEIGHT;
                    TextBoxUtils.FormatBody(cellBody.Shape, true);
                    TextBoxUtils.FormatHeader(cellHeader.Shape, true);
                    cellHeader.Shape.Width = TextBoxUtils.DEFAULT_HEADER_WIDTH;
                    // FormatBody above set this cell's fill invisible; this later call applies the
                    // solid tinted fill, so the order of the two calls decides the cell's final
                    // fill.
                    TextBoxUtils.FormatBackgroundColor(cellBody.Shape.Fill);
                    TextBoxUtils.FormatBackgroundColor(cellHeader.Shape.Fill);
                    TextBoxUtils.FormatLineColor(cellHeader.Shape.Line);
                    // The table is yielded only after all its formatting, unlike Chevron, where
                    // formatting follows the yield.
                    yield return shapeTable;
                    {
                        // The body area starts at the table's Height as read now, after text and
                        // formatting were applied, not at the constant. For example, r of height
                        // 300 with a 40-point table leaves a 260-point body.
                        var rectBody = new RectF(r.Left, r.Top + shapeTable.Height, r.Width, r.Height - shapeTable.Height);
                        foreach (var shape in Body.Insert(slide, rectBody, item))
                        {
                            yield return shape;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits the rectangle into a header band of DEFAULT_HEADER_HEIGHT at the top and a body
        /// below it. It runs the header inserter, then the body inserter, passing the caller's item
        /// to both.
        /// </summary>
        public class TextBoxHeaderedVertical : IInserter
        {
            IInserter m_Header;
            IInserter m_Body;

            public TextBoxHeaderedVertical(IInserter inserterHeader, IInserter inserterBody)
            {
                Header = inserterHeader;
                Body = inserterBody;
            }

            private IInserter Header
            {
                get { return m_Header; }
                set
                {
                    m_Header = value;
                }
            }

            private IInserter Body
            {
                get { return m_Body; }
                set
                {
                    m_Body = value;
                }
            }

            public IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> Insert(Slide slide, RectF r, ItemOfSeries item)
            {
                {
                    var rectHeader = new RectF(r.Left, r.Top, r.Width, TextBoxUtils.DEFAULT_HEADER_HEIGHT);
                    foreach (var shape in Header.Insert(slide, rectHeader, item))
                    {
                        yield return shape;
                    }
                    // Example: r.Top 100 and r.Height 200 give a header from 100 to 140 and a body
                    // starting at 140 with height 160. If r.Height is under 40, the body height is
                    // negative and is passed on as is.
                    var rectBody = new RectF(r.Left, r.Top + TextBoxUtils.DEFAULT_HEADER_HEIGHT, r.Width, r.Height - TextBoxUtils.DEFAULT_HEADER_HEIGHT);
                    foreach (var shape in Body.Insert(slide, rectBody, item))
                    {
                        yield return shape;
                    }
                }
            }
        }
        #endregion

        #region utils

        /// <summary>
        /// Formatting shared by all builders. Fills and outlines use theme colour Accent1 and text
        /// uses Text1, so the colours follow the presentation's theme.
        /// </summary>
        public class TextBoxUtils
        {
            /// <summary>
            /// These are public, static and writable, so changing either value affects every header
            /// built afterwards by both headered boxes.
            /// </summary>
            public static float DEFAULT_HEADER_HEIGHT = 40f;
            public static float DEFAULT_HEADER_WIDTH = 120f;

            /// <summary>
            /// With isTable true, only the fill, font and text steps run. Auto-size, word wrap,
            /// outline and vertical anchor are set only for non-table shapes. The header always
            /// gets fixed bold sample text and no bullet.
            /// </summary>
            public static void FormatHeader(Microsoft.Office.Interop.PowerPoint.Shape shape, bool isTable)
            {
                if (!isTable)
                {
                    shape.TextFrame2.AutoSize = MsoAutoSize.msoAutoSizeNone;
                    shape.TextFrame2.WordWrap = MsoTriState.msoTrue;
                    FormatLineColor(shape.Line);
                    shape.TextFrame2.VerticalAnchor = MsoVerticalAnchor.msoAnchorMiddle;
                }
                FormatBackgroundColor(shape.Fill);
                shape.TextFrame2.TextRange.Font.Fill.ForeColor.ObjectThemeColor =
                    MsoThemeColorIndex.msoThemeColorText1;
                shape.TextFrame2.TextRange.Font.Bold = MsoTriState.msoTrue;
                shape.TextFrame2.TextRange.Text = "Title Slide";
                shape.TextFrame2.TextRange.ParagraphFormat.Bullet.Type = MsoBulletType.msoBulletNone;

            }
            /// <summary>
            /// Uses the same isTable split as FormatHeader. The body ends with a hidden fill and
            /// non-bold placeholder text, so a caller that wants a tinted body must call
            /// FormatBackgroundColor after this.
            /// </summary>
            public static void FormatBody(Microsoft.Office.Interop.PowerPoint.Shape shape, bool isTable)
            {
                if (!isTable)
                {
                    shape.TextFrame2.AutoSize = MsoAutoSize.msoAutoSizeNone;
                    shape.TextFrame2.WordWrap = MsoTriState.msoTrue;
                    FormatLineColor(shape.Line);
                }
                shape.TextFrame2.TextRange.Font.Fill.ForeColor.ObjectThemeColor =
                    MsoThemeColorIndex.msoThemeColorText1;
                shape.TextFrame2.TextRange.Font.Bold = MsoTriState.msoFalse;
                shape.Fill.Visible = MsoTriState.msoFalse;
                shape.TextFrame2.TextRange.Text = ("Lorem, Ipsum, Dolor, Sit Amet, Consecterim, Elit, Sed, Do," +
                                                  " Eiusmod, Tempor, Incididunt, Ut, Labore, Et, Dolore, Magna, " +
                                                  "Aliqua, Ut, Enim, Ad, Minim, Veniam, Quis, Nostrud,Exercitation," +
                                                  " Ullamco, Laboris, Nisi, Ut ");

            }

            public static void FormatBackgroundColor(Microsoft.Office.Interop.PowerPoint.FillFormat fill)
            {
                // The fill is made solid before its colour is set. A Brightness of 0.8, on the -1
                // to 1 scale, gives a light tint of Accent1.
                fill.Solid();
                fill.ForeColor.ObjectThemeColor = MsoThemeColorIndex.msoThemeColorAccent1;
                fill.ForeColor.Brightness = 0.8f;

            }

            public static void FormatLineColor(Microsoft.Office.Interop.PowerPoint.LineFormat line)
            {
                line.Style = MsoLineStyle.msoLineSingle;
                line.ForeColor.ObjectThemeColor = MsoThemeColorIndex.msoThemeColorAccent1;

            }
        }
        #endregion

        /// <summary>
        /// Draws one table of Rows × Cols cells filling the rect, with header cells chosen by the
        /// two flags.
        /// </summary>
        public class Table : IInserter
        {
            private string m_Title;
            private int m_Cols;
            private int m_Rows;
            private bool m_IsFirstColumnHeader;
            private bool m_IsFirstRowHeader;

            public Table(int cols, int rows, bool isFirstColumnHeader, bool isFirstRowHeader, string title)
            {
                Cols = cols;
                Rows = rows;
                IsFirstColumnHeader = isFirstColumnHeader;
                IsFirstRowHeader = isFirstRowHeader;
                Title = title;
            }


            public static IEnumerable<IInserter> Create(bool isFirstColumnHeader, bool isFirstRowHeader, string title)
            {
                // Produces six tables, from 1×1 up to 6×6, all sharing the same flags and title.
                return from i in Enumerable.Range(1, 6)
                       select new Table(i, i, isFirstColumnHeader, isFirstRowHeader, title);
            }

            public IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> Insert(Slide slide, RectF rect, ItemOfSeries item)
            {
                {
                    // AddTable takes rows before columns, the reverse of the constructor's cols,
                    // rows order. The Create variants are square, so the two orders give the same
                    // table there.
                    var shape = slide.Shapes.AddTable(Rows, Cols, rect.Left, rect.Top, rect.Width, rect.Height);
                    for (var row = 1; row <= Rows; row++)
                    {
                        for (var col = 1; col <= Cols; col++)
                        {
                            var cellShape = shape.Table.Cell(row, col).Shape;
                            // A cell is a header if it is in row 1 with IsFirstRowHeader set, or
                            // in column 1 with IsFirstColumnHeader set. With both flags set, the
                            // top-left cell matches both tests but is formatted once, as a header.
                            if ((IsFirstRowHeader && row == 1) || (IsFirstColumnHeader && col == 1))
                            {
                                TextBoxUtils.FormatHeader(cellShape, true);
                            }
                            else
                            {
                                TextBoxUtils.FormatBody(cellShape, true);
                            }
                        }
                    }
                    // The table is yielded only after every cell is formatted, so a caller that
                    // takes just the first element still gets a finished table.
                    yield return shape;
                }
            }

            private string Title
            {
                get { return m_Title; }
                set
                {
                    m_Title = value;
                }
            }

            private int Cols
            {
                get { return m_Cols; }
                set
                {
                    m_Cols = value;
                }
            }

            private int Rows
            {
                get { return m_Rows; }
                set
                {
                    m_Rows = value;
                }
            }

            private bool IsFirstColumnHeader
            {
                get { return m_IsFirstColumnHeader; }
                set
                {
                    m_IsFirstColumnHeader = value;
                }
            }

            private bool IsFirstRowHeader
            {
                get { return m_IsFirstRowHeader; }
                set
                {
                    m_IsFirstRowHeader = value;
                }
            }
        }

        /// <summary>
        /// Splits the rectangle into N equal rows separated by Gap and runs the inner inserter once
        /// per row.
        /// </summary>
        public class StackVertical : IInserter
        {
            private IInserter m_Inserter;
            private float m_Gap;
            private int m_N;
            private string m_Title;

            public StackVertical(IInserter inserter, float gap, int n, string title)
            {
                Inserter = inserter;
                Gap = gap;
                N = n;
                Title = title;
            }

            /// <summary>
            /// Builds one stack for each N from min to max inclusive; for example, 2 and 5 give N =
            /// 2, 3, 4 and 5. If max is min - 1 the result is empty. A smaller max makes
            /// Enumerable.Range throw ArgumentOutOfRangeException as soon as Create is called.
            /// </summary>
            public static IEnumerable<IInserter> Create(int min, int max, IInserter inserter, float gap, string title)
            {
                return
                    Enumerable.Select(
                        Enumerable.Range(min, max - min + 1),
                        i => new StackVertical(inserter, gap, i, title));
            }

            public IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> Insert(Slide slide, RectF rect, ItemOfSeries item)
            {
                {
                    // The gaps are taken out first and the rest is shared equally. Height 400, N 3
                    // and Gap 10 give heightAll 380 and rows about 126.67 high, with tops at 0,
                    // 136.67 and 273.33 from rect.Top. N 0 draws no rows.
                    var heightAll = rect.Height - (N - 1) * Gap;
                    var heightItem = heightAll/N;
                    for (int i = 0; i < N; i++)
                    {
                        var rectItem = new RectF(rect.Left, rect.Top + (heightItem + Gap) * i, rect.Width, heightItem);
                        // Each row gets a fresh ItemOfSeries(N, i) and the caller's item is
                        // ignored, so nested builders see only their position in this stack.
                        foreach (var shape in Inserter.Insert(slide, rectItem, new ItemOfSeries(N, i)))
                        {
                            yield return shape;
                        }
                    }
                }
            }

            private IInserter Inserter
            {
                get { return m_Inserter; }
                set
                {
                    m_Inserter = value;
                }
            }

            private float Gap
            {
                get { return m_Gap; }
                set
                {
                    m_Gap = value;
                }
            }

            private int N
            {
                get { return m_N; }
                set
                {
                    m_N = value;
                }
            }

            private string Title
            {
                get { return m_Title; }
                set
                {
                    m_Title = value;
                }
            }
        }


        /// <summary>
        /// Horizontal counterpart of StackVertical, with an optional extra cell after the last one.
        /// </summary>
        public class StackHorizontal : IInserter
        {
            private IInserter m_Inserter;
            private float m_Gap;
            private int m_N;
            private string m_Title;
            private bool m_IncludeLast;

            public StackHorizontal(IInserter inserter, float gap, int n, string title, bool includeLast)
            {
                Inserter = inserter;
                Gap = gap;
                N = n;
                Title = title;
                IncludeLast = includeLast;
            }

            /// <summary>
            /// Always builds six stacks, N = 1 to 6, all with IncludeLast false.
            /// </summary>
            public static IEnumerable<IInserter> Create(IInserter inserter, float gap, string title)
            {
                return
                    Enumerable.Select(
                        new[] {1, 2, 3, 4, 5, 6},
                        i => new StackHorizontal(inserter, gap, i, title, false));
            }

            #region IInserter

            public IEnumerable<Microsoft.Office.Interop.PowerPoint.Shape> Insert(Slide slide, RectF rect, ItemOfSeries item)
            {
                {
                    // Width 600, N 4 and Gap 10 give widthAll 570 and cells 142.5 wide. They start
                    // at 0, 152.5, 305 and 457.5 from rect.Left, so the last ends exactly at 600.
                    var widthAll = rect.Width - (N - 1) * Gap;
                    var widthItem = widthAll / N;
                    for (int i = 0; i < N; i++)
                    {
                        var rectItem = new RectF(rect.Left + (widthItem + Gap) * i, rect.Top, widthItem, rect.Height);
                        foreach (var x in Inserter.Insert(slide, rectItem, new ItemOfSeries(N, i)))
                        {
                            yield return x;
                        }
                    }
                    // With IncludeLast set, one more cell of the same width is placed at index N,
                    // starting Gap past the rect's right edge. It gets the same ItemOfSeries(N, N
                    // - 1) as the last regular cell.
                    if (IncludeLast)
                    {
                        var rectLast = new RectF(rect.Left + (widthItem + Gap) * N, rect.Top, widthItem, rect.Height);
                        foreach (var x in Inserter.Insert(slide, rectLast, new ItemOfSeries(N, N - 1)))
                        {
                            yield return x;
                        }
                    }
                }
            }
            #endregion

            private IInserter Inserter
            {
                get { return m_Inserter; }
                set
                {
                    m_Inserter = value;
                }
            }

            private float Gap
            {
                get { return m_Gap; }
                set
                {
                    m_Gap = value;
                }
            }

            private int N
            {
                get { return m_N; }
                set
                {
                    m_N = value;
                }
            }

            private string Title
            {
                get { return m_Title; }
                set
                {
                    m_Title = value;
                }
            }

            private bool IncludeLast
            {
                get { return m_IncludeLast; }
                set
                {
                    m_IncludeLast = value;
                }
            }
        }

        #region utils
        public CommandGenerateContent(Container container)
            : base(container)
        {
            // Fills the [Inject]-marked PptApi property that ExecuteCore reads for the active
            // presentation and selected slide.
            container.ResolveDependencies(this);
        }

        #endregion

        #region Commands

        /// <summary>
        /// TITLE: Generate Content Slides
        /// </summary>
        protected override void ExecuteCore(object parameter)
        {
            var presentation = PptApi.Application.ActivePresentation;
            var slide = PptApi.SelectedSlide(false);
            // The value 10 serves both as the chevron's offset and as the gap in every stack
            // below.
            var offset = 10f;
            var chevron = new Chevron(offset);

            // This single header inserter is shared by all variants. Its constructor runs once
            // here, so the placeholder copy happens once per command run.
            var inserterHeaderItem = new TextBoxMaster(presentation);

            // gridV and gridVChevron stack a header band over a body, with a chevron as the header
            // in gridVChevron. gridH puts a header table above a body.
            var gridV = new TextBoxHeaderedVertical(inserterHeaderItem, inserterHeaderItem);
            var gridH = new TextBoxHeaderedHorizontal(inserterHeaderItem, inserterHeaderItem);
            var gridVChevron = new TextBoxHeaderedVertical(chevron, inserterHeaderItem);

            // Every generated slide uses this same rectangle, taken from the selected slide, as
            // the area to fill.
            var r = new WorkspaceExtractorBodyPlaceholder().Extract(presentation, slide);
            // The variants number 55: four horizontal groups of 6, two vertical groups of 4 (N 2
            // to 5), one of 5 (N 1 to 5) and three table groups of 6. One run therefore appends 55
            // slides.
            var variants = Enumerable.Empty<IInserter>()
                .Concat(CommandGenerateContent.StackHorizontal.Create(inserterHeaderItem, offset, title: "0Header"))
                .Concat(CommandGenerateContent.StackVertical.Create(2, 5, inserterHeaderItem, offset, title: "0Header"))
                .Concat(CommandGenerateContent.StackHorizontal.Create(gridV, offset, title: "1Grid"))
                .Concat(CommandGenerateContent.StackVertical.Create(2, 5, gridH, offset, title: "1Grid"))
                .Concat(CommandGenerateContent.StackHorizontal.Create(chevron, offset, title: "2Chevrons"))
                .Concat(CommandGenerateContent.StackHorizontal.Create(gridVChevron, offset, title: "3Grid Chevrons"))
                .Concat(CommandGenerateContent.StackVertical.Create(1, 5, new CommandGenerateContent.ColoredProcess(), offset, title: "ColourProcess"))
                .Concat(CommandGenerateContent.Table.Create(false, true, title: "4Table"))
                .Concat(CommandGenerateContent.Table.Create(true, false, title: "4Table"))
                .Concat(CommandGenerateContent.Table.Create(true, true, title: "4Table"));

            foreach (var j in variants)
            {
                // Each variant gets a new Title Only slide after the current last slide; the index
                // is Count + 1 because slide indices are 1-based.
                var targetSlide = presentation.Slides.Add(presentation.Slides.Count + 1, PpSlideLayout.ppLayoutTitleOnly);
                // ToArray forces the lazy Insert iterators to run to the end; without it,
                // iterator-based variants would add no shapes. The root item, count 1 and index 0,
                // has Value 0, and stacks replace it with their own positions.
                j.Insert(targetSlide, r, new ItemOfSeries(1, 0)).ToArray();
            }
        }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }
        #endregion
    }
}
