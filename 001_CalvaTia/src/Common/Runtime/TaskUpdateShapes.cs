/*
 * A task that updates the given shapes, one per slice, skipping clean ones when OnlyDirtyOnes is
 * set; its lifecycle methods do nothing.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.Common.Runtime
{
    public class TaskUpdateShapes : ITask
    {
        public TaskUpdateShapes(IShape[] shapes, bool onlyDirtyOnes)
        {
            Shapes = shapes;
            OnlyDirtyOnes = onlyDirtyOnes;
        }

        public void Prepare(object context)
        {
        }

        public void Init(object input)
        {
        }

        public void Exit()
        {
        }

        public object Output
        {
            get;
            set;
        }

        public void ProcessSlice()
        {
            var shape = Shapes[Index];
            // With OnlyDirtyOnes false every shape is updated; with it true, only shapes whose
            // IsDirty returns true are updated.
            if (shape.IsDirty() || !OnlyDirtyOnes)
            {
                shape.Update();
            }
        }

        public int Count
        {
            // Count follows the array, so replacing Shapes changes how many slices remain.
            get { return Shapes.Length; }
        }

        public int Index { get; set; }

        public IShape[] Shapes { get; set; }
        public bool OnlyDirtyOnes { get; set; }
    }
}
