/*
 * Gates a command on how many shapes are selected: CanExecute compares the selection count in the
 * injected PptApi's cache with a minimum. The constructor subscribes a handler that forwards each
 * selection change to the command, so the command asks CanExecute again.
 */
using MelmeTor.Model.Commands;

namespace CalvaTia.PptApi.Commands
{
    using System;

    using MelmeTor;
    using MelmeTor.Model;

    public class SelectedShapesCondition : ExecuteConditionBase, IEquatable<SelectedShapesCondition>
    {
        private int selectedShapes;
        private CommandBase command;
        private PptApi pptApi;

        public SelectedShapesCondition(Container container, CommandBase command, int min = 1) 
            : base (container)
        {
            this.Command = command;
            this.SelectedShapes = min;
            // PptApi must already hold a value at this point, or subscribing throws.
            this.PptApi.SelectedShapesChange += PptApi_SelectedShapesChange;
        }

        public override bool CanExecute()
        {
            // With min 2, one selected shape gives false, and two or more give true.
            return this.PptApi.SelectedShapesCache.SelectedShapes >= this.SelectedShapes;
        }

        public int SelectedShapes 
        {
            get { return this.selectedShapes; }
            set { this.selectedShapes = value; }
        }

        public CommandBase Command 
        {
            get { return this.command; }
            set { this.command = value; }
        }

        [Inject]
        public PptApi PptApi 
        {
            get { return this.pptApi; }
            set { this.pptApi = value; }
        }

        public void PptApi_SelectedShapesChange(object sender, EventArgs e) 
        {
            // The sender is ignored, and the event args are passed on unchanged.
            Command.NotifyCanExecuteChanged(e);
        }

        #region Equality
        public override bool Equals(object obj)
        {
            return Equals(obj as SelectedShapesCondition);
        }

        public bool Equals(SelectedShapesCondition other)
        {
            // Only base state and the minimum are compared; Command takes no part in equality.
            return base.Equals(other) && Utils.AreEqual(this.SelectedShapes, other.SelectedShapes);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ this.SelectedShapes.GetHashCode();
        }
        #endregion
    }
}
