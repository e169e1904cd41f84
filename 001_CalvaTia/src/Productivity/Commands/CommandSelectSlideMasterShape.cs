/*
 * Selects the one slide-master shape that matches Filter. When a match is found, it queues a node
 * that first switches the window to master view and then selects the shape, and runs that node
 * sliced on the UI thread. When nothing matches, it shows the precondition message under the
 * default title. PptApi and WindowManagement are injected in the constructor.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.PptApi;
using CalvaTia.StylePainter.Tasks;
using CalvaTia.WindowManagement;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Productivity.Commands {
    public class CommandSelectSlideMasterShape : CommandCustomBase {
        private Predicate<Shape> _filter;
        private PptApi.PptApi _pptApi;
        private WindowManagement.WindowManagement _windowManagement;

        public CommandSelectSlideMasterShape(Container container, LocalizedText title, Predicate<Shape> filter) : base(container, title, IconId.Empty) {
            Filter = filter;

            Container.ResolveDependencies(this);
        }

        protected override void ExecuteCore(object value) {
            // SingleOrDefault throws if more than one master shape matches Filter; zero matches
            // gives null.
            Shape shapeForex = PptApi.AllSlideMasterShapes().SingleOrDefault(x => Filter(x));

            if (Utils.IsNotNull(shapeForex)) {
                Node node = new Node(Container);
                // Master view is set first so the selection task that follows runs in a view where
                // the master shape can be selected.
                node.AddNode(new TaskSetWindowMasterView(Container));
                node.AddNode(new Invoke(Container, () => PptApi.Selection.Select(shapeForex)));

                ProcessSlicedInUiThread(node);
            }
            else {
                ShowPreconditionMessage(ExceptionGuardCatchAndShowMessage.DEFAULT_TITLE);
            }
        }

        public Predicate<Shape> Filter {
            get { return _filter; }
            set { _filter = value; }
        }

        [Inject]
        public PptApi.PptApi PptApi {
            get { return _pptApi; }
            set { _pptApi = value; }
        }

        [Inject]
        public WindowManagement.WindowManagement WindowManagement {
            get { return _windowManagement; }
            set { _windowManagement = value;}
        }
    }
}
