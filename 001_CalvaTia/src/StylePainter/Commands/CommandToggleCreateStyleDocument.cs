using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Model;
using static MelmeTor.Threading.Tasks;
using CalvaTia.Common.Commands;
using CalvaTia.PptApi.Extensions;
using CalvaTia.StylePainter.Creation;

namespace CalvaTia.StylePainter.Commands
{
    public partial class CommandToggleCreateStyleDocument :
        CommandToggleComponent<CreateStyleDocument>
    {
        public CommandToggleCreateStyleDocument(Container container)
            :base(
                container,
                new IconId("geomicon_format_painter_light_bulb"))
        {
            GotoMasterView = DocFactory.CreatePref<bool>(Container,
                PREFERENCE_GOTO_MASTER_VIEW, true);
            // Runs after each toggle, copying the current selection into the style layout when the
            // preference is on.
            AfterCommandExecuted += (s, e) =>
            {
                if(GotoMasterView.Value)
                {
                    //Make sure we end up in master view.
                    //If the window is alredy in master view 
                    //we are already good
                    //Otherwise we need to toggle the master view
                    var node = CreateTasks(true);
                    ProcessSlicedInUiThread(node);
                }
            };
        }

        public static readonly string PREFERENCE_GOTO_MASTER_VIEW =
            "PreferenceStudioGotoMasterView"; 
        /// <summary>
        /// Creates a node to be run that ensures the style paint document
        /// is selected
        /// The slide master of the current slide is entered
        /// <para>Optionally the current shape selection is copied to the 
        /// selected layout</para>
        /// </summary>
        public virtual Node CreateTasks(bool copyShape)
        {
            var wc = Container.ComponentByType<WindowManagement.WindowManagement>()
                .ActiveWindowContext;
            var layout = new DocObj<CustomLayout>(Container);

            var shapes = Container.ComponentByType<PptApi.PptApi>().SelectedShapes();

            // Tasks run in the order added: master view first, then the layout is fetched or
            // created into the shared holder, then navigation, and the copy last because it reads
            // that holder.
            var node = new Node(Container);
            node.AddNode(new Tasks.TaskSetWindowMasterView(Container));
            node.AddNode(new Tasks.TaskGetOrCreateStyleLayout(Container ,
                wc.Window.Presentation, layout));
            node.AddNode(new Invoke(Container, () =>
            {
                Navigate(wc.Document);
            }));
            // The copy task is only added when there is something to copy.
            if(copyShape && shapes.Any())
            {
                node.AddNode(new Common.Tasks.TaskCopySelectShapeToLayout(Container,
                    new DocObj<ShapeRange>(Container, shapes.ShapeRange()),
                    new DocObj<ShapeRange>(Container), layout));
            }
            return node;
        }

        public DocObj<bool> GotoMasterView { get; set; }

    }
}
