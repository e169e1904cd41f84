/*
 * Turns a tree of builder nodes and fields into a filter, and reports value changes from anywhere
 * in that tree. CreateFilterImpl works recursively. Each nested builder node and each field
 * becomes a FilterNode or filter part with the same mode, and empty branches are dropped.
 * CreateFilter wraps that conversion in an ItemFilter as a factory delegate. The node also tracks
 * its own Children collection: it subscribes to the PropertyChanged events of added field choosers
 * and nested nodes, and unsubscribes from removed ones. A value change at any level is handed to
 * InternalNotifyPropertyChanged, so it passes upward one level at a time.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using CalvaTia.Library.Index;
using CalvaTia.Library.Models;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Builder.Models
{
	public class BuilderFilterNode : TreeNode
	{

		public BuilderFilterNode(Container container, FilterMode mode)
			: base(container)
		{
			Mode = mode;
			// The handler is attached in the constructor, so every later add or remove on Children
			// goes through Children_CollectionChanged and keeps the chooser subscriptions matched
			// to the current children.
			Children.CollectionChanged += new NotifyCollectionChangedEventHandler(Children_CollectionChanged);
		}

		public static ItemFilter CreateItemFilter(Container container, LocalizedText title, Func<FilterBase> createFilterFunc)
		{
			// The filter gets no icon, and the title text is taken from the LocalizedText at this
			// point.
			return new ItemFilter(container, Icons.None, title.ToString(), createFilterFunc, typeof(BuilderFilterNode));
		}

		FilterMode mode;
		public FilterMode Mode
		{
			get { return mode; }
			set { mode = value; }
		}

		public virtual ItemFilter CreateFilter()
		{
			// CreateFilterImpl is passed as a delegate rather than as a result, so the filter tree
			// is built from whatever children exist when ItemFilter invokes it.
			return CreateItemFilter(Container, LocalizedText.Empty, CreateFilterImpl);
		}

		public virtual FilterNode CreateFilterImpl()
		{
			// Nested nodes are added before fields, and null results are skipped. Returning null
			// when nothing survives lets the parent drop this branch as well: a node whose only
			// child is an empty nested node also yields null.
			FilterNode node = new FilterNode(Container) { Mode = Mode };
			node.AddNodeRange(
				ChildrenOfType<BuilderFilterNode>()
				.Select(a => a.CreateFilterImpl())
				.Where(a => a.IsNotNull())
			);
			node.AddNodeRange(
				ChildrenOfType<BuilderFilterField>()
				.Select(a => a.CreateFilterImpl())
				.Where(a => a.IsNotNull())
			);
			if (!node.Children.Any())
			{
				return null;
			}
			return node;
		}

		public void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Old items are unsubscribed before new ones are subscribed, so a Replace event, which
			// fills both lists, ends with only the new items attached.
			if (e.OldItems != null)
			{
				// A field is observed through its ChooserT, cast to ModelBase, rather than through
				// the field itself.
				foreach (BuilderFilterField field in e.OldItems.OfType<BuilderFilterField>()) ((ModelBase)field.ChooserT).PropertyChanged -= new PropertyChangedEventHandler(Chooser_PropertyChanged);
				foreach (BuilderFilterNode node in e.OldItems.OfType<BuilderFilterNode>()) node.PropertyChanged -= new PropertyChangedEventHandler(Chooser_PropertyChanged);
			}
			if (e.NewItems != null)
			{
				foreach (BuilderFilterField field in e.NewItems.OfType<BuilderFilterField>()) ((ModelBase)field.ChooserT).PropertyChanged += new PropertyChangedEventHandler(Chooser_PropertyChanged);
				foreach (BuilderFilterNode node in e.NewItems.OfType<BuilderFilterNode>()) node.PropertyChanged += new PropertyChangedEventHandler(Chooser_PropertyChanged);
			}
		}

		public void Chooser_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only value changes are forwarded; other property names from choosers or nested nodes
			// are ignored.
			if (e.PropertyName == DocObjConsts.PROPERTY_NAME_VALUE)
			{
				InternalNotifyPropertyChanged(e.PropertyName);
			}
		}

	}

}
