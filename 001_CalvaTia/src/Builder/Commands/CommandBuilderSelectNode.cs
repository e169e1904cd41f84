/*
 * Command that selects one fixed builder node by setting its IsSelected flag to true. The target
 * is set once in the constructor and cannot change.
 */
using MelmeTor.Model.Commands;
using CalvaTia.Builder.Models;
using MelmeTor.Model;
using MelmeTor.Application.Localization;

namespace CalvaTia.Builder.Commands
{
    public class CommandBuilderSelectNode : CommandCustomBase
    {
        private readonly BuilderNodeBase _target;

        public CommandBuilderSelectNode(Container container, BuilderNodeBase target) : base(container,
            LocalizedText.Empty, IconId.Empty)
        {
            _target = target;
        }

        protected override void ExecuteCore(object value)
        {
            Target.IsSelected.Value = true;
        }

        public BuilderNodeBase Target
        {
            get { return _target; }
        }
    }
}
