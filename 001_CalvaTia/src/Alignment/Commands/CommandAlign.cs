/*
 * Aligns the selected shapes on one attribute through its layout. On the first apply, when two or
 * more shapes are already aligned, it instead shows a callout above the first shape. Filter keeps
 * the shapes that have the attribute, and IsValid requires at least one. Apply then asks
 * MustAlign, and ApplyCounter grows on every call, so a second apply on the same selection always
 * aligns. ResetSnappingPoint clears the layout's snapping points and sets the counter back to 0.
 * The Alignment component triggers this reset when the selection ids change or when another
 * alignment command runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Alignment.Interfaces;
using CalvaTia.Alignment.Models;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.UI.Notifier;
using CalvaTia.PptApi;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.UI.ViewManager;
using MelmeTor.Math;

namespace CalvaTia.Alignment.Commands
{
    public class CommandAlign : CommandAlignmentBase
    {
        #region Member Variables

        #endregion

        #region Properties

        public IAttribute Attribute { get; set; }
        public ILayout Layout { get; set; }
        /// <summary>
        /// Counts applies since the last reset; any value above 0 makes MustAlign return true.
        /// </summary>
        public int ApplyCounter { get; set; }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        [Inject]
        public ViewRegistry ViewRegistry { get; set; }

        public IConverter<PointF, PointF> PptToScreenConverter { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public CommandAlign(Container container, LocalizedText text, IAttribute attribute) : this(container, text, text.TitleToIconId(), attribute, new LayoutAlign(attribute))
        {            
        }
        public CommandAlign(Container container, LocalizedText text, IconId iconId, IAttribute attribute, ILayout layout) : base(container, text, iconId)
        {
            Attribute = attribute;
            Layout = layout;
            // Dependencies must be resolved before the next line, because the converter is built
            // from the injected PptApi.
            Container.ResolveDependencies(this);
            PptToScreenConverter = new PptToScreenConverter(PptApi);
        }

        #endregion

        #region Methods

        public override IEnumerable<IShape> Filter(IEnumerable<IShape> shapes)
        {
            return shapes.Where(shape => Attribute.Has(shape));
        }

        public override bool IsValid(IEnumerable<IShape> shapes)
        {
            // An empty filtered selection is invalid.
            return shapes.Count() > 0;
        }
        public override LocalizedText ErrorMessage()
        {
            // The hint text depends on the Alignment component's compatibility flag.
            if (!Container.ComponentByType<Alignment>().ThinkCellCompatibilityMode.Value)
            {
                return new LocalizedText(Resources.Strings.AlignmentInformation1NoThinkCellCompatibilityMode);
            }
            else
            {
                return new LocalizedText(Resources.Strings.AlignmentInformation1ThinkCellCompatibilityMode);
            }
        }

        public override void Apply(IEnumerable<IShape> shapes)
        {
            if (MustAlign(shapes))
            {                
                // Any open callout is hidden before the shapes are moved.
                ViewRegistry.Hide(typeof(CalloutModel));
                // The layout also receives the selection mode from the shape cache.
                Layout.Apply(shapes, PptApi.SelectedShapesCache.SelectionMode);
            }
            else
            {
                CalloutModel alignmentInformation = CalculateModel(shapes);
                ViewRegistry.Show(alignmentInformation);
            }

            // Incremented in both branches: after a callout, the next apply aligns even though the
            // shapes are already aligned.
            ApplyCounter ++;
        }

        public virtual CalloutModel CalculateModel(IEnumerable<IShape> shapes)
        {
            return new CalloutModel(Container)
            {
                CalloutAnchor = CalloutAnchor.Bottom,
                AnchorPosition = CalculateAnchorPosition(shapes),
                Content = CalculateContent(),
                ToolTip = this.Description
            };
        }

        public virtual PointF CalculateAnchorPosition(IEnumerable<IShape> shapes)
        {
            IShape firstShape = shapes.First();
            // Anchors 15 points above the first shape before converting to screen space; a shape
            // at (100, 200) gives (100, 185).
            PointF position = new PointF(firstShape.Position.X, firstShape.Position.Y - 15);
            return PptToScreenConverter.Convert(position);
        }

        public virtual object CalculateContent()
        {
            LocalizedText content = LocalizedText.Empty;
            // A title in the align family is stripped of its prefix and turned from PascalCase
            // into a lower-case phrase.
            if (Title.Id.Contains(Resources.Strings.AlignBegin))
            {
                string position = Title.Id.StripBegin(Resources.Strings.AlignBegin).PascalCaseToSentence().ToLower();
                content = new LocalizedTextFormatted(string.Format(Resources.Strings.AlignmentInformation2Template, Resources.Strings.AlignBegin),
                                                     string.Format(Resources.Strings.AlignmentInformation3Template, position));
            }
            else if (Title.Id.Contains(Resources.Strings.PositionBegin))
            {
                string position = Title.Id.StripBegin(Resources.Strings.PositionBegin).ToLower();
                content = new LocalizedTextFormatted(string.Format(Resources.Strings.AlignmentInformation2Template, Resources.Strings.AlignBegin),
                                                     string.Format(Resources.Strings.AlignmentInformation4Template, position));
            }
            // Content stays empty when the title matches neither prefix.
            return new TreeNodeDescription(Container, content, Description);
        }

        public bool MustAlign(IEnumerable<IShape> shapes)
        {
            // The as cast yields null for any other layout type, and MustAlign then always returns
            // true.
            LayoutAlign layoutAlign = Layout as LayoutAlign;

            // The conditions short-circuit, so IsAligned runs only on the first apply with two or
            // more shapes.
            return  layoutAlign.IsNull() ||
                    ApplyCounter > 0 ||
                    shapes.Count() < 2 ||
                    ( ! layoutAlign.IsAligned(shapes));
        }

        public override void ResetSnappingPoint()
        {
            Layout.ResetSnappingPoints();
            ApplyCounter = 0;
        }
        #endregion
    }
}
