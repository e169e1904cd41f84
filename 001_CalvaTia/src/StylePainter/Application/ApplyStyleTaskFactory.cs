/*
 * Builds lazy sequences of ApplicationTask objects that pair a style tag with a source shape and a
 * destination shape, either by matching tags across two shape sets or by fanning one shape out to
 * templates.
 */
using System;
using System.Collections.Generic;
using CalvaTia.Common.Interfaces;
using CalvaTia.StylePainter.Models;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Patterns;
using Application = Microsoft.Office.Interop.PowerPoint.Application;


namespace CalvaTia.StylePainter.Application
{
    public partial class ApplyStyleTaskFactory : MelmeTor.Model.Base
    {
				public IEnumerable<ApplicationTask> TasksWithOriginalShape( IEnumerable<Shape> shapes, IEnumerable<Shape> originalShapes )
				{
					// Each shape and original pair whose tags are equal by name yields a task, so
					// a shape gets one task per match or none; 2 shapes and 3 originals cost 8
					// LoadStyle calls.
					foreach ( Shape sh in shapes ) {
						StylePainterTag tag = sh.LoadStyle();
						foreach ( Shape shp in originalShapes ) {
							StylePainterTag current = shp.LoadStyle();
							if ( Singleton<Models.StylePainterTag.ComparerNames>.Instance.Equals( tag, current ) ) {
								yield return new ApplicationTask { Style = current, Src = Converter.ToIShape( shp ), Dst = Converter.ToIShape( sh ) };
							}
						}
					}
				}

				public IEnumerable<ApplicationTask> TasksWithTemplateShape( Shape shape, IEnumerable<IShape> templateShapes )
				{
					// Loaded once, and every template shape receives this same tag.
					var tag = shape.LoadStyle();

					foreach ( var shp in templateShapes ) {
						yield return new ApplicationTask {
							Style = tag,
							Src = Converter.ToIShape( shape ),
							Dst = shp
						};
					}
				}
    }
}
