/*
 * Command that turns the first selected shape into an Excel-linked shape. It opens an undo entry
 * and asks TagBuilder for a tag describing the shape. With a tag, LinkBuilder creates the linked
 * shape, the tag is saved onto it and the original shape is deleted. Without one, a precondition
 * message is shown and the callout view is hidden.
 */
using System.ComponentModel;
using System.Linq;
using MelmeTor.Model;
using CalvaTia.Common.UI.Notifier;
using CalvaTia.ExcelLink.Models;
using CalvaTia.PptApi;
using MelmeTor.Extensions;
using MelmeTor.Model.Commands;
using MelmeTor.UI.ViewManager;
using MelmeTor.Threading;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.ExcelLink.Commands
{
    /// <summary>
    /// 
    ///     This class handles the creation and managment of Excel link shapes
    ///     
    /// </summary>
    public class CommandExcelLink : CommandCustomBase
    {
        #region Constructor

        public CommandExcelLink(Container container) : base(container, new MelmeTor.Model.IconId("IconExcelLink"))
        {
            // Fills the [Inject] properties PptApi and ViewRegistry, which ExecuteCore uses, so
            // this has to run in the constructor.
            this.Container.ResolveDependencies(this);
        }

        #endregion

        #region Methods
        protected override void ExecuteCore(object value)
        {
            this.PptApi.StartUndo(this.Title.Id);

            // First throws when nothing is selected. Only the first of several selected shapes is
            // used.
            var s = this.PptApi.SelectedShapes().First();

            var tag = this.Container.Factory.Create<TagBuilder>(this.Container).BuildTag(s);

            if (tag.IsNotNull())
            {
                var r = this.Container.Factory.Create<LinkBuilder>(this.Container).CreateShape(s);
                // The tag is stored on the new shape before the source shape is deleted.
                tag.Save(r);            
                s.Delete();
            }
            else
            {
                this.ShowPreconditionMessage(ExceptionGuardCatchAndShowMessage.DEFAULT_TITLE);
                this.ViewRegistry.Hide(typeof(CalloutModel));
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets PptApi
        /// </summary>
        [Inject]
        public PptApi.PptApi PptApi { get; set; }

        /// <summary>
        /// Gets or sets ViewRegistry
        /// </summary>
        [Inject]
        public ViewRegistry ViewRegistry { get; set; }
        #endregion
    }
}
