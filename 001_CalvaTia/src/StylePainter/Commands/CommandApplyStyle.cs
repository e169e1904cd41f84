/*
 * A task command whose DoTask yields only its own TaskNode.
 */
using System.Collections.Generic;
using CalvaTia.Common.Nodes;
using CalvaTia.TableOfContent.Models;

namespace CalvaTia.StylePainter.Commands
{
	public class CommandApplyStyle : CommandTaskBase
	{
		public override IEnumerable<TaskNode> DoTask()
		{
			yield return TaskNode;
		}
    }
}
