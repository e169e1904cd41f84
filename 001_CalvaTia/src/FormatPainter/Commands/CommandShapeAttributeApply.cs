/*
 * Applies the stored format painter format by calling CommandApplyFormat.ApplyFormat. It is gated
 * by an active-window condition, a one-shape selection condition, and a check that the document
 * holds a format.
 */
using CalvaTia.FormatPainter.Models;
using CalvaTia.PptApi.Commands;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using static MelmeTor.Utils;

namespace CalvaTia.FormatPainter.Commands
{
    public class CommandShapeAttributeApply : CommandCustomBase
    {
        public CommandShapeAttributeApply(Container container)
            : base(container, new IconId("applyColorsIcon"))
        {
            ExecuteConditions = new IExecuteCondition[]
            {
                new ActiveWindowContextCondition(Container),
                new SelectedShapesCondition(container, this, 1),
            };
        }
        
        /// <summary>
        /// Looks up the document on every call and returns false if none is registered or it holds
        /// no format yet.
        /// </summary>
        protected override bool CanExecuteCore(object value)
        {
            var document = Container.ComponentByType<FormatPainterDocument>();
            return IsNotNull(document) && IsNotNull(document.Format.Value);
        }

        protected override void ExecuteCore(object value) 
            => Container.CommandByType<CommandApplyFormat>().ApplyFormat();
    }
}
