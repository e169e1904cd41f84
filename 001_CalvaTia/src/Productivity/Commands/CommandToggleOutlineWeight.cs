using System.Linq;
using Microsoft.Office.Core;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.PptApi.Commands;

namespace CalvaTia.Productivity.Commands
{
    /// <summary>
    /// Sets the outline of the selected shapes to one weight; checked while every selected shape
    /// with an outline has that weight.
    /// </summary>
    public class CommandToggleOutlineWeight : CommandCustomOnOff
    {
        public CommandToggleOutlineWeight(Container container, float weight)
            : base(container, new LocalizedTextFormatted("OutlineWeightPt", weight), IconId.Empty)
        {
            Weight = weight;
            Container.ResolveDependencies(this);
            ExecuteConditions = new SelectedShapesCondition(Container, this, 1).ToScalarArray();
        }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        /// <summary>
        /// Weight in points.
        /// </summary>
        public float Weight { get; private set; }

        protected override bool GetIsChecked()
        {
            var lines = PptApi.SelectedShapes().Where(s => s.Line.Visible == MsoTriState.msoTrue).ToArray();
            return lines.Any() && lines.All(s => s.Line.Weight == Weight);
        }

        /// <summary>
        /// Unchecking leaves the weight as it is: a weight is only ever replaced by another one.
        /// </summary>
        protected override void SetIsChecked(bool value)
        {
            PptApi.StartUndo(Title.ToString());
            foreach (var shape in PptApi.SelectedShapes())
            {
                shape.Line.Visible = MsoTriState.msoTrue;
                shape.Line.Weight = Weight;
            }
        }
    }
}
