using System.Linq;
using CalvaTia.Common.Models;
using CalvaTia.PptApi.Commands;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Commands
{
    /// <summary>
    /// Steps the outline of the selected shapes through the dash styles chosen in the settings
    /// (start, head, tail), beginning after the first shape's current style.
    /// </summary>
    public class CommandToggleOutlineDashStyle : CommandCustomBase
    {
        public CommandToggleOutlineDashStyle(Container container)
            : base(container, CommandBaseExtensions.IconId<CommandToggleOutlineDashStyle>())
        {
            Container.ResolveDependencies(this);
            ExecuteConditions = new SelectedShapesCondition(Container, this, 1).ToScalarArray();
        }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        [Inject]
        public Productivity Productivity { get; set; }

        protected override void ExecuteCore(object value)
        {
            var shapes = PptApi.SelectedShapes().ToArray();
            var styles = Productivity.OutlineSettingsDashStyles.Preferences.Select(p => p.ValueT).ToArray();
            var next = styles.NextOrFirst(new LineDashStyle(shapes.First().Line.DashStyle));

            PptApi.StartUndo(Title.ToString());
            foreach (var shape in shapes)
            {
                shape.Line.DashStyle = next.Value;
            }
        }
    }
}
