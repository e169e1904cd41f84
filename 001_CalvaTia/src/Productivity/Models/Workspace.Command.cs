using CalvaTia.Common.Models;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Models
{
    public partial class Workspace
    {
        /// <summary>
        /// A command that marks the workspace (the body area) on the master of the selected slide
        /// with a hidden placeholder, as one undo step.
        /// </summary>
        public CommandBase CreateCommand()
        {
            var title = Texts.Title<Workspace>();
            return Container.Factory.CreateCallback(Container, () =>
            {
                PptApi.StartUndo(title.ToString());
                InsertPlaceholder();
            }, title);
        }
    }
}
