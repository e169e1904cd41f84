using System;
using System.Linq;
using CalvaTia.Productivity.Models;
using MelmeTor;
using MelmeTor.Model;

namespace CalvaTia.ExcelLink.Models
{
    /// <summary>
    /// Holds the Excel source of the table or chart that is selected alone, read from the running
    /// Excel when the selection changes; null when there is none.
    /// </summary>
    public class ExcelLinkDocument : Component
    {
        public ExcelLinkDocument(Container container) : base(container)
        {
            Container.ResolveDependencies(this);
            SourceTag = new DocObj<ExcelLinkSourceTag>(Container);
            // SelectedShapesChange is raised before WindowSelectionChange, so the tag is current
            // when the triggers read it.
            PptApi.SelectedShapesChange += OnSelectedShapesChange;
            UpdateSourceTag();
        }

        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        public DocObj<ExcelLinkSourceTag> SourceTag { get; private set; }

        /// <summary>
        /// A failure to read Excel leaves no tag and does not reach the host's event.
        /// </summary>
        private void OnSelectedShapesChange(object sender, EventArgs e)
        {
            SourceTag.Value = null;
            Execute.Call(UpdateSourceTag, Execute.Mode.NeverFailLogExceptions);
        }

        public void UpdateSourceTag()
        {
            ExcelLinkSourceTag tag = null;
            if (PptApi.SelectedShapesCache.SelectedShapes == 1)
            {
                var shape = PptApi.SelectedShapes().First();
                if (shape.IsTableSafe() || shape.IsChartSafe())
                    tag = Container.Factory.Create<TagBuilder>(Container).BuildTag(shape);
            }
            SourceTag.Value = tag;
        }
    }
}
