/*
 * Opens a style's shape for editing by building a task chain and processing it in slices on the UI
 * thread, with failures passed to OnError. The chain shows the create-style document in a large
 * pane and adds the tasks from CommandToggleCreateStyleDocument. It then selects the custom layout
 * that holds the source shape and finally selects the shape itself. PptApi and WindowManagement
 * are filled in by dependency injection in the constructor.
 */
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.FixedResources;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Models;
using CalvaTia.Common.Tasks;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using CalvaTia.StylePainter.Creation;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Threading;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.StylePainter.Commands
{
    public class CommandEditStyle : CommandCustomBase
    {
        private Shape sourceShape;
        private PptApi.PptApi pptApi;
        private WindowManagement.WindowManagement windowManagement;

        public CommandEditStyle(Container container, Shape source)
          : base(container)
        {
            // This fills the [Inject] properties, and InitCreateStyleWindow depends on
            // WindowManagement being set here.
            Container.ResolveDependencies(this);
            SourceShape = source;
        }

        protected override void ExecuteCore(object value)
        {
            this.ProcessSlicedInUiThread(CreateTasks(), OnError);
        }

        public Node CreateTasks()
        {
            // The order matters: the window is shown, the create-style document toggled and the
            // shape's layout shown before the shape is selected in it.
            var t = new Node(Container);
            t.AddNode(new Invoke(Container, InitCreateStyleWindow));
            t.AddNode(Container.CommandByType<CommandToggleCreateStyleDocument>().CreateTasks(false));
            // The parent is cast to CustomLayout, so a source shape that sits anywhere other than
            // a layout makes this step throw when it runs.
            t.AddNode(new Invoke(Container, () => ((CustomLayout)SourceShape.Parent).Select()));
            t.AddNode(new TaskSelectShapes(Container, new DocObj<ShapeRange>(Container, SourceShape.ShapeRange())));
            return t;
        }

        public Shape SourceShape
        {
            get { return sourceShape; }
            set { sourceShape = value; }
        }

        [Inject]
        public PptApi.PptApi PptApi
        {
            get { return pptApi; }
            set { pptApi = value; }
        }

        [Inject]
        public WindowManagement.WindowManagement WindowManagement
        {
            get { return windowManagement; }
            set { windowManagement = value; }
        }

        private void InitCreateStyleWindow()
        {
            WindowManagement.ShowView(PaneSize.Big, Container.ComponentByType<CreateStyleDocument>());
        }
    }
}
