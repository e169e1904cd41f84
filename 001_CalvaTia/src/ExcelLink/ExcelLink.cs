/*
 * Component that registers the Excel link and Excel update commands. It creates a PowerPoint
 * selection observer when constructed and, for each document, supplies one ExcelLinkDocument
 * component.
 */
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.ExcelLink.Commands;
using CalvaTia.ExcelLink.Models;

namespace CalvaTia.ExcelLink
{
    public class ExcelLink : Component
    {
        #region Constructor

        public ExcelLink(Container container)
            : base(container)
        {
            // Created at construction, before Init and command registration.
            this.SelectionObserver = this.Container.Factory.Create<SelectionObserverPpt>(this.Container);
        }

        #endregion

        #region Methods

        public override void Init()
        {
            base.Init();
            this.InitCommands();
        }

        public override void InitCommands()
        {
            base.InitCommands();
            this.Commands.Add(this.Container.Factory.Create<CommandExcelLink>(this.Container));
            this.Commands.Add(this.Container.Factory.Create<CommandExcelUpdate>(this.Container));
        }

        /// <summary>
        /// Each document gets its own record of the selected table's or chart's Excel source.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<Component> CreateDocumentComponent(Container parent)
        {
            // Built with this component's factory but given the parent container. The array is
            // created at once, unlike an iterator that defers creation.
            return new[] { this.Container.Factory.Create<ExcelLinkDocument>(parent) };
        }
        #endregion

        #region Properties


        public SelectionObserverPpt SelectionObserver { get; set; }

        #endregion
    }
}
