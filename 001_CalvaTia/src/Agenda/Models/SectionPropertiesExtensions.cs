/*
 * Wraps SectionProperties.AddSection so that a failure is logged at debug level, with the index,
 * the name and the current section count, before it is rethrown.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using MelmeTor;
using MelmeTor.Logging;

namespace CalvaTia.Agenda.Models
{
    public static class SectionPropertiesExtensions
    {
        public static int AddSectionWithLogException(this SectionProperties sectionProperties, int index, string name)
        {
            try
            {
                return sectionProperties.AddSection(index, name);
            }
            catch
            {
                var count = Execute.Call(() => sectionProperties.Count);
                Logger.Debug(string.Format("SectionProperties.AddSection Exception!, plugin: {0}, source: {1}, index: {2}, name: {3}, sectionCount: {4}", 
                    Logger.AppVersion, Logger.SourceSystem, index, name, count));
                // This rethrows the original exception with its stack trace intact.
                throw;
            }
        }
    }
}
