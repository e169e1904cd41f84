/*
 * Command that switches a builder content node into showing its results by setting
 * IsShowingResults to true.
 */
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using CalvaTia.Builder.Models;
using MelmeTor.Application.Localization;

namespace CalvaTia.Builder.Commands
{
    public class CommandBuilderShowResults : CommandCustomBase
    {
        private BuilderNodeContent _contentNode;

        public CommandBuilderShowResults(Container container, BuilderNodeContent contentNode, string itemsDescription) : base(container, IconId.Empty)
        {
            ContentNode = contentNode;
            // Title, Description and Error all render just the items description. string.Format
            // with "{0}" as its argument yields "{0}" again, so all three use the same format.
            Title = new LocalizedTextFormatted("{0}", itemsDescription);
            Description = new LocalizedTextFormatted(string.Format("{0}", "{0}"), itemsDescription);
            Error = new LocalizedTextFormatted(string.Format("{0}", "{0}"), itemsDescription);
        }

        protected override void ExecuteCore(object value)
        {
            ContentNode.IsShowingResults.Value = true;
        }

        public BuilderNodeContent ContentNode
        {
            get { return _contentNode; }
            private set { _contentNode = value; }
        }
    }
}
