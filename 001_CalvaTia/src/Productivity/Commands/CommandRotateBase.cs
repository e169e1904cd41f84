/*
 * A rotate command that passes its Mso id and icon to CommandPptBase. The parameterless
 * constructor uses a test container, an empty Mso id and an empty icon.
 */
using MelmeTor.Model;

namespace CalvaTia.Productivity.Commands {
    public class CommandRotateBase : CommandPptBase {

        public CommandRotateBase() : base(Container.CreateTestContainer(), string.Empty, IconId.Empty) {
        }

        public CommandRotateBase(Container container, string msoId, IconId iconId) : base(container, msoId, iconId) {
        }
    }
}
