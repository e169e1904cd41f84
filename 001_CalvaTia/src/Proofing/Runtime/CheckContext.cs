/*
 * Holds everything a check run works on: the container, processing core, processors, PowerPoint
 * presentation, wrapped input, result root node, slide filter and tree node settings. It is a
 * plain set of settable properties with no checks. The context can be filled through the full
 * constructor, or created empty and set property by property.
 */
using System.Collections.Generic;

using Microsoft.Office.Interop.PowerPoint;
using MelmeTor.Model;
using MelmeTor.Patterns.Filtering;
using CalvaTia.Common.Runtime;
using CalvaTia.Common.Models;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules;

namespace CalvaTia.Proofing.Runtime
{
    public class CheckContext
    {
        #region Properties

        public Container Container { get; set; }
        public ProcessingCore ProcessingCore { get; set; }
        public Presentation Presentation { get; set; }
        /// <summary>
        /// Filters the sequence of interop slides that the check covers.
        /// </summary>
        public ISequenceFilter<Slide> SlideFilter { get; set; }
        public PresentationWrapper RootInput { get; set; }
        public RootNode RootOutput { get; set; }
        public Processor Processors { get; set; }

        public IEnumerable<TreeNodeDescription> Settings { get; set; }

        #endregion

        #region Constructors

        public CheckContext() { }
        /// <summary>
        /// Each argument is stored as given, without null checks. Note that the filter comes before
        /// the settings here, an order that differs from the property list, so positional calls
        /// must follow this parameter order.
        /// </summary>
        public CheckContext(
                    Container container, ProcessingCore core,
                    Processor processors,
                    Presentation presentation,
                    PresentationWrapper input, RootNode output,
                    ISequenceFilter<Slide> filter,
                    IEnumerable<TreeNodeDescription> settings
               )
        {
            Container = container;
            ProcessingCore = core;

            Processors = processors;

            Presentation = presentation;
            RootInput = input;
            RootOutput = output;
            SlideFilter = filter;
            Settings = settings;
        }
        #endregion
    }
}
