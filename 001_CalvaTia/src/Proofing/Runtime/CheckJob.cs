/*
 * Builds a check job by registering nine tasks, numbered 0 to 8, in order, with task 5 given three
 * type-to-handler mappings before it is added. An on/off debug command adds a debug task to the
 * job when switched on and removes it when switched off. COM exceptions saying the presentation
 * cannot be modified are turned into an abort message; the handler reports every other exception
 * as unhandled.
 */
using System;
using System.ComponentModel;

using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Application.Localization;
using CalvaTia.Common.Interfaces;
using CalvaTia.Common.Runtime;
using CalvaTia.Common.Attributes.Shape;
using CalvaTia.Common.Processors;
using CalvaTia.Proofing.Rules;
using CalvaTia.Common.Exceptions;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Proofing.Runtime
{
    public class CheckJob : Job
    {
        #region Properties

        public Container Container { get; set; }
        public CommandOnOff DebugMenuOnOff { get; set; }

        #endregion

        #region Constructors

        public CheckJob(Container container)
            : base(typeof(CheckJob).Name)
        {
            Container = container;
            // The debug command starts off, because its backing value is created as false.
            DebugMenuOnOff = Container.Factory.CreateOnOff(container, new DocObj<bool>(container, false), new LocalizedText("RuleSet.DebugJob.Menu"));
            DebugMenuOnOff.PropertyChangedInit += DebugMenuOnOff_OnPropertyChanged;

            // Task 5 is filled with its three mappings before it is added, so that it registers
            // complete, between task 4 and task 6.
            var task5 = new CheckTask5Preprocessor(Container);
            task5.Add(typeof(ShapeTitleCapitalization), ShapeTitleCapitalization.CapitalizedWords);
            task5.Add(typeof(ParserHyphenation), ParserHyphenation.CreateHyphenatedWords);
            task5.Add(typeof(RuleFootnotes), ParserFootnotes.UpdateFootnotes);

            Add(new CheckTask0ShapeGenerator(Container));
            Add(new CheckTask1UpdateInput(Container));
            Add(new CheckTask2UpdatePlaceholders(Container));
            // Unlike the other tasks, task 3 is created through the container's factory rather
            // than with new.
            Add(container.Factory.Create<CheckTask3ExtractColorScheme>(Container));
            Add(new CheckTask4ExtractDesignNames(Container));
            Add(task5);
            Add(new CheckTask6RunChecks(Container));
            Add(new CheckTask7WarningFilter(Container));
            Add(new CheckTask8UpdateOutput(Container));

            // Lets the job consult CheckJob_ErrorHandler for each exception; a true return marks
            // the exception as handled.
            ExceptionHandler = e => CheckJob_ErrorHandler(e);
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Returns true only for a COMException that matches the "cannot be modified" message,
        /// after setting AbortionMessage; it returns false for everything else.
        /// </summary>
        private bool CheckJob_ErrorHandler(Exception e)
        {
            var isHandled = false; // default return false

            if (e.IsA<System.Runtime.InteropServices.COMException>(PptExceptionMessages.MESSAGE_PRESENTATION_CANNOT_BE_MODIFIED))
            {
                AbortionMessage = new LocalizedText("CMF.Presentation.Unexpected_error");
                isHandled = true; // handle this type of exception
            }

            return isHandled;
        }

        /// <summary>
        /// The handler ignores which property changed and reads IsChecked each time. Its Contains
        /// checks keep a task from being added twice or removed when absent.
        /// </summary>
        private void DebugMenuOnOff_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var tasks = GetDebugTasks();
            if (DebugMenuOnOff.IsChecked)
            {
                foreach (var task in tasks)
                {
                    if (!Contains(task))
                    {
                        Add(task);
                    }
                }
            }
            else
            {
                foreach (var task in tasks)
                {
                    if (Contains(task))
                    {
                        Remove(task);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a one-element array holding a new debug task for this container. The typed array
        /// is assigned to ITask[] through array covariance.
        /// </summary>
        private ITask[] GetDebugTasks()
        {
            ITask[] list = new CheckTaskDebugAddPresentation[] {
                new CheckTaskDebugAddPresentation(Container)
            };

            return list;
        }

        #endregion
    }
}
