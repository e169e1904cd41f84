/*
 * Processor that selects shapes looking like file names and reports itself as a single boolean
 * tree node.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using CalvaTia.Common.Nodes;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.UI;
using CalvaTia.Common.Models;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Extensions;

namespace CalvaTia.TemplateChanger.Processors
{
		public class ProcessorDeleteFilenames : ProcessorBase
    {
        /// <summary>
        /// A shape passes when any FILENAME_EXTENSIONS entry satisfies EqualsIgnoreCaseAny against
        /// its Name, IntName or Text; the Where and the loop apply this same test, and nothing runs
        /// until the result is enumerated.
        /// </summary>
        private IEnumerable<IShape> FilterShapes( IEnumerable<IShape> source )
        {
            var shapes = source.Where( shp =>
            {
					return StringExtensions.FILENAME_EXTENSIONS.Any(
							ext => ext.EqualsIgnoreCaseAny( new string[] { shp.Name, shp.IntName, shp.Text } )
							);
            });

            foreach ( var sh in shapes ) {
                if ( StringExtensions.FILENAME_EXTENSIONS.Any(
                        ext => ext.EqualsIgnoreCaseAny( new string[] { sh.Name, sh.IntName, sh.Text } )
                        ) ) {
                    yield return sh;
                }
            }
        }

				/// <summary>
				/// Yields the same single node as the base Process, built from this processor's
				/// settings.
				/// </summary>
				public override IEnumerable<TreeNode> Process()
				{
					yield return new TreeNodeBool( Container, Title, Description, IsEnabled );
				}
		}
}
