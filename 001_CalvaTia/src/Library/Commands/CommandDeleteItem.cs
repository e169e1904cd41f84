/*
 * Asks the user in a modal message box to confirm deleting a library item. On OK, it sends every
 * candidate file name of the item to the recycle bin, followed by its located source file.
 */
using System.Linq;
using CalvaTia.Common.Exceptions;
using CalvaTia.Library.Models;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Extensions;
using CalvaTia.WindowManagement;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Os;
using MelmeTor.UI;

namespace CalvaTia.Library.Commands
{
    public class CommandDeleteItem : CommandCustomBase
    {
        public CommandDeleteItem(Container container, PartPath path)
            : base(container)
        {
            Path = path;
        }

        public PartPath Path { get; set; }

        protected override void ExecuteCore(object param)
        {
            var model = new MessageBoxModel(Container, new LocalizedText("TITLE_DELETE_FILE"),
                new LocalizedTextFormatted("DELETE_ITEM?", Path.Name),
                MessageBoxModel.Button.OK, MessageBoxModel.Button.Cancel);
            // The box is shown modally, so by the next statement the dialog has closed and Pressed
            // holds the button the user chose.
            Container.ComponentByType<MelmeTor.UI.ViewManager.ViewRegistry>().Show(model, MelmeTor.UI.ViewManager.WindowShowMode.Modal);

            // Only OK deletes. The list has the six candidate names from
            // CommandEditItem.FileNames, whether or not each exists, plus the source file; each is
            // sent with FOF_ALLOWUNDO so the deletion can be undone from the recycle bin.
            if (model.Pressed == MessageBoxModel.Button.OK)
                foreach (var fileName in CommandEditItem.FileNames(Path).Append(Path.LocateSourceFile().FullName))
                    RecycleBin.Send(fileName, RecycleBin.FileOperationFlags.FOF_ALLOWUNDO);
        }
    }
}
