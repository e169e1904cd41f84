/*
 * Runs PowerPoint's Group command through CommandArrangeBase. After each execution it tells PptApi
 * that the application window selection changed, which mirrors the ungroup command.
 */
using System;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Extensions;
using MelmeTor.Extensions;
using MelmeTor.Model;
// ReSharper disable RedundantThisQualifier

namespace CalvaTia.Productivity.Commands {
    public class CommandObjectsGroup : CommandArrangeBase {
        public CommandObjectsGroup(Container container) : base(container, MsoIds.Group, new IconId(IconIds.GROUP)) {
            AfterCommandExecuted += OnAfterCommandExecuted;
            // The condition parameter is 2 here, versus 1 for ungrouping.
            ExecuteConditions = new SelectedShapesCondition(Container, this, 2).ToScalarArray();
        }

        public virtual void OnAfterCommandExecuted(object sender, EventArgs e) {
            Container.ComponentByType<PptApi.PptApi>().NotifyApplicationWindowSelectionChange();
        }
    }
}
