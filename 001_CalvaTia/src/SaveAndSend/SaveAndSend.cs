/*
 * Component that registers the save-copy and e-mail commands and owns a list of disposables
 * released on exit. Init first adds both command types to the injected Limitations, when there is
 * one, and then builds the commands. Exit disposes the collected items before the base exit runs.
 */
using System;
using System.Collections.Generic;
using CalvaTia.Limitations;
using CalvaTia.SaveAndSend.Commands;
using CalvaTia.SaveAndSend.Models;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.SaveAndSend
{
    public class SaveAndSend : Component
    {
        #region Constructors
        public SaveAndSend(Container container)
            : base(container)
        {
            DisposeOnExit = new List<IDisposable>();
        }
        #endregion

        #region Overrides
        public override void Init()
        {
            base.Init();
            PrepareLimitations();
            InitCommands();
        }

        public override void Exit()
        {
            DisposeAllItems();
            base.Exit();
        }
        #endregion

        public void PrepareLimitations()
        {
            if (Limitations.IsNotNull())
                Limitations.CommandLimitations.AddTypes(
                    typeof (CommandSendAsEmail), typeof (CommandSaveCopyAs)
                );
        }

        public override void InitCommands()
        {
            base.InitCommands();
            var presentationRange = Enum.GetValues(typeof (PresentationRange));
            var presentationFormat = Enum.GetValues(typeof (PresentationFormat));

            // One command of each kind per pair of range and format, so with 3 ranges and 2
            // formats this adds 12 commands.
            foreach (PresentationRange range in presentationRange)
                foreach (PresentationFormat format in presentationFormat)
                {
                    Commands.Add(Container.Factory.Create<CommandSendAsEmail>(Container, range, format));
                    Commands.Add(Container.Factory.Create<CommandSaveCopyAs>(Container, range, format));
                }
        }

        [Inject] public Limitations.Limitations Limitations { get; set; }

        public void AddDisposableItem(IDisposable item)
        {
            DisposeOnExit.Add(item);
        }

        public void DisposeAllItems()
        {
            // Each Dispose runs in its own try, so one failing item does not stop the rest; the
            // list is cleared afterwards, so a second call disposes nothing again.
            foreach (var item in DisposeOnExit)
                try
                {
                    item.Dispose();
                }
// ReSharper disable once EmptyGeneralCatchClause
                catch
                {
                    ;
                }
            DisposeOnExit.Clear();
        }

        public List<IDisposable> DisposeOnExit { get; set; }
    }
}
