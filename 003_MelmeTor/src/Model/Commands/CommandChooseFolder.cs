/*
 * Lets the user pick a folder, starting the dialog at the current value of a shared
 * DocObj<string>. The chosen path is written back into that DocObj.
 */
using MelmeTor.UI;
using MelmeTor.Application.Localization;
using MelmeTor.Patterns;

namespace MelmeTor.Model.Commands
{
    public class CommandChooseFolder : CommandBase
    {
        DocObj<string> path;

        public CommandChooseFolder(Container container, DocObj<string> path)
            : base(container, new LocalizedText("FolderChooser"), IconId.Empty)
        {
            this.Path = path;
        }

        public override void Execute(object parameter)
        {
            var path = new FileDialogChooser().ChooseDir(Path.Value);
            // A null result from ChooseDir leaves Path.Value unchanged.
            if (path != null)
            {
                Path.Value = path;
            }
        }

        public DocObj<string> Path
        {
            get { return path; }
            set { path = value; }
        }
    }
}
