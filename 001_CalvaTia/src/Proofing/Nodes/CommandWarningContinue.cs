using CalvaTia.Common.Nodes;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Proofing.Nodes
{
    /// <summary>
    /// Loosens the warning level filter of the tree that holds the level-up entry, so the warnings
    /// it hid are shown.
    /// </summary>
    public class CommandWarningContinue : CommandCustomBase
    {
        public CommandWarningContinue(Container container, LevelUpNode node, WarningLevels level)
            : base(container, new LocalizedText("CommandWarningContinue"), IconId.Empty)
        {
            Node = node;
            Level = level > WarningLevels.Level5 ? WarningLevels.Level5 : level;
        }

        public LevelUpNode Node { get; private set; }

        public WarningLevels Level { get; private set; }

        protected override void ExecuteCore(object value)
        {
            var root = Node.ParentOfType<RootNode>() ?? Node.Document as RootNode;
            if (root != null)
            {
                root.WarningLevelFilter.Level.ValueT = Level;
            }
        }
    }
}
