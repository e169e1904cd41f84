/*
 * Base for wrapper commands whose localized title key is "Cmd", a space and the given id, so the
 * id Copy gives the key "Cmd Copy".
 */
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Common.Commands
{
    public abstract class CommandMsoWrapper : CommandCustomBase
    {
        public CommandMsoWrapper(Container container, string msoId)
            : base(container, new LocalizedText(string.Format("{0} {1}", "Cmd", msoId)), IconId.Empty) {}
    }
}
