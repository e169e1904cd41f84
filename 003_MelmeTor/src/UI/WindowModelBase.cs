/*
 * Base model for a window: a title that starts empty, a visibility flag that starts true, and a
 * localized close command. The command's callback only sets that flag to false, so closing hides
 * the window's state rather than discarding the model.
 */
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace MelmeTor.UI {
    public class WindowModelBase : ModelBase {

        public WindowModelBase(Container container) : base(container) {
            Title = new DocObj<string>(container, string.Empty);
            IsVisible = new DocObj<bool>(container, true);
            CommandClose =
                container.Factory.CreateCallback(container, hide, new LocalizedText("CommandClose"));
        }

        public DocObj<bool> IsVisible { get; private set; }
        public DocObj<string> Title { get; private set; }

        public CommandBase CommandClose { get; set; }

        void hide() {
            IsVisible.Value = false;
        }
    }
}
