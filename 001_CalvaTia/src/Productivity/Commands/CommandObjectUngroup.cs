/*
 * Runs PowerPoint's Ungroup command through CommandArrangeBase, with a selected-shapes condition
 * of 1. After each execution it tells PptApi that the window selection changed.
 */
using System;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Extensions;
using MelmeTor.Model;

namespace CalvaTia.Productivity.Commands {
    public class CommandObjectUngroup : CommandArrangeBase {
        public CommandObjectUngroup(Container container) : base(container, MsoIds.Ungroup, new IconId(IconIds.UNGROUP)) {
            AfterCommandExecuted += OnAfterCommandExecuted;
            ExecuteConditions = new SelectedShapesCondition(Container, this, 1).ToScalarArray();
        }

        public virtual void OnAfterCommandExecuted(object sender, EventArgs e) {
            // Uses the inherited PptApi property, while the group command resolves the component
            // from the Container.
            PptApi.NotifyApplicationWindowSelectionChange();
        }
    }
}
