/*
 * Moves the builder's selection to the next or previous leaf node. Each instance is bound to one
 * root and one direction. It listens to the root's Selection, so whenever the selection moves it
 * refreshes the content node's filters and re-evaluates whether it can run. With nothing selected,
 * Next goes to the root's first builder child and Previous finds no target.
 */
using MelmeTor.Model.Commands;
using CalvaTia.Builder.Models;
using System;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using System.ComponentModel;
using MelmeTor;
using System.Linq;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Builder.Commands
{
    public class CommandBuilderNavigate : CommandCustomBase
    {
        public enum Direction { Previous, Next }

        private BuilderNodeRoot _builderRoot;
        private Direction _direction;

        public CommandBuilderNavigate(Container container, BuilderNodeRoot builderRoot, Direction direction) : base(container,
            new LocalizedText(string.Format("{0} {1}", "", direction)), IconId.Empty)
        {
            BuilderRoot = builderRoot;
            BuilderRoot.Selection.PropertyChanged += UpdateCanExecute;
            DirectionValue = direction;
        }

        public BuilderNodeRoot BuilderRoot
        {
            get { return _builderRoot; }
            set { _builderRoot = value; }
        }

        public Direction DirectionValue
        {
            get { return _direction; }
            set { _direction = value; }
        }

        protected override bool CanExecuteCore(object value)
        {
            // A forward move is blocked while the selected node reports it cannot proceed. A
            // backward move is allowed whenever a target exists, and a null target disables both.
            return base.CanExecuteCore(value) &&
                   FindNextNode() != null &&
                   (BuilderRoot.Selection.Value == null || BuilderRoot.Selection.Value.CanProceed() || DirectionValue == Direction.Previous);
        }

        protected override void ExecuteCore(object value)
        {
            BuilderRoot.Selection.Value = FindNextNode();
        }

        public virtual BuilderNodeBase FindNextNode()
        {
            BuilderNodeBase result = null;
            var selected = BuilderRoot.Selection.Value;

            switch (DirectionValue)
            {
                case Direction.Next:
                    if(selected == null)
                    {
                        // With no selection, Next picks the root's first builder child, which may
                        // itself be a group node.
                        result = BuilderRoot.ChildrenOfType<BuilderNodeBase>().FirstOrDefault();
                    }
                    else
                    {
                        // Only leaf builder nodes, those with no builder-node children, are stops,
                        // so group nodes are skipped.
                        result = (BuilderNodeBase)selected.NextWhere(a => a is BuilderNodeBase && !a.ChildrenOfType<BuilderNodeBase>().Any());
                    }
                    break;

                case Direction.Previous:
                    if (selected != null)
                    {
                        result = (BuilderNodeBase)selected.PrevWhere(a => a is BuilderNodeBase && !a.ChildrenOfType<BuilderNodeBase>().Any());
                    }
                    break;

                default:
                    throw new ArgumentException(string.Format("Unknown argument: {0}", DirectionValue));
            }

            return result;
        }

        private void UpdateCanExecute(object sender, PropertyChangedEventArgs args)
        {
            // A selected content node refreshes its filter availability before CanExecute is
            // re-queried, so the new state is already in place.
            var contentNode = BuilderRoot.Selection.Value as BuilderNodeContent;
            if (contentNode.IsNotNull())
            {
                contentNode.UpdateFilterAvailability();
            }
            NotifyCanExecuteChanged();
        }
    }
}
