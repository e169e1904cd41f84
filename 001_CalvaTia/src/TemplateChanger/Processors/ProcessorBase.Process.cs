/*
 * Gives processors a default Process step that yields one boolean tree node.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;
using CalvaTia.Common.Nodes;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.UI;
using CalvaTia.Common.Models;
using CalvaTia.Common.Interfaces;

namespace CalvaTia.TemplateChanger.Processors
{
		public abstract partial class ProcessorBase : TreeNode, IEquatable<ProcessorBase>, IProcessor
    {
				/// <summary>
				/// Overridable; the node carries the processor's Container, Title, Description and
				/// current IsEnabled.
				/// </summary>
				public virtual IEnumerable<TreeNode> Process()
				{
					yield return new TreeNodeBool(Container, Title, Description, IsEnabled);
				}
		}
}
