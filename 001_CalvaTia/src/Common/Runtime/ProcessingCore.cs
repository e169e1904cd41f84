/*
 * Bundles a window context, a main job and a Worker for background jobs. Any exception the Worker
 * reports becomes an error message on the UI hub display, with a report-a-problem command that
 * carries the exception.
 */
using System;
using CalvaTia.Common.Interfaces;
using CalvaTia.Support.Commands;
using CalvaTia.UiHub;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Messages;
using MelmeTor.Model;
using CalvaTia.WindowManagement.Models;

namespace CalvaTia.Common.Runtime
{
    public class ProcessingCore : ModelBase
    {
        public ProcessingCore(Container container, WindowContext wc, IJob mainJob)
            : base(container)
        {
            WindowContext = wc;
            MainJob = mainJob;
            Worker = new Worker(container);
            // This is subscribed once, here. OnException finds the display through Container, so
            // the container must hold a UiHub component whenever the Worker reports a failure.
            Worker.ExceptionOccured += OnException;
        }

        /// <summary>
        /// Calls MainJob.RunSync directly with the given context; the Worker and its queue are not
        /// involved.
        /// </summary>
        public void QueueRunSync(object context)
        {
            MainJob.RunSync(context);
        }

        public WindowContext WindowContext { get; protected set; }

        public IJob MainJob { get; protected set; }

        public Worker Worker { get; protected set; }

        protected void OnException(object sender, ExceptionArgs args)
        {
            Container.ComponentByType<UiHub.UiHub>().Display.AddMessage(new TextMessage(Container, Common.Models.Icons.Error, new LocalizedText("error"), new LocalizedText("message.internal_error"), typeof(ProcessingCore), typeof(CalvaTia.Proofing.Models.ProofingDocument), new CommandReportAProblem(Container, args.Exception)));
        }
    }
}
