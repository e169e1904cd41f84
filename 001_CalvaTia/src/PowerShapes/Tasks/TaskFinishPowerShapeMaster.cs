using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Math;
using MelmeTor.Model;
using MelmeTor.Threading.Tasks;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace CalvaTia.PowerShapes.Tasks
{
    /// <summary>
    /// Used as a step in the insert pipeline, taking the container, the destination presentation,
    /// the copy pasted into the slide master and the active layer.
    /// </summary>
    public class TaskFinishPowerShapeMaster : Invoke
    {
    }
}
