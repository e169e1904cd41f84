/*
 * Runs once on the shapes beforehand and once afterwards on each shape's transformation.
 */
using System.Collections.Generic;
using CalvaTia.Common.Interfaces;

namespace CalvaTia.TemplateChanger.Processors
{
	public interface IProcessor
	{
		void ProcessBefore(IEnumerable<IShape> shapes);
		void ProcessAfter(IEnumerable<Transformation<IShape>> shapes);
	}
}
