using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Navigators;
using CalvaTia.Common.UI.Notifier;
using MelmeTor.Patterns;

namespace CalvaTia.Proofing.Nodes
{
    /// <summary>
    /// Shows the navigator for a selected node of type T at the place where the last one stood;
    /// any other selection gets no navigator.
    /// </summary>
    public abstract class NavigatorFactoryBase<T> : INavigatorFactory where T : class, INavigatorContent
    {
        public NavigatorWindowModel Create(NavigatorFactoryContext context)
        {
            var content = context.SelectedNode as T;
            if (content == null)
                return null;
            return new NavigatorWindowModel(context.Container, context, content, context.LastAnchorPosition, context.LastAnchor);
        }
    }

    public class WarningNavigatorFactory : NavigatorFactoryBase<WarningNode>
    {
        public static WarningNavigatorFactory Instance
        {
            get { return Singleton<WarningNavigatorFactory>.Instance; }
        }
    }

    public class LevelUpNavigatorFactory : NavigatorFactoryBase<LevelUpNode>
    {
    }
}
