/*
 * Runs a list of delegates as task slices, one Action per slice. Progress is reported as the
 * status prefix, a one-based position and the total. Actions must be assigned before Prepare,
 * which takes Count from its length.
 */
using System;
using CalvaTia.Common.Runtime;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Runtime
{
    public class CheckTaskActions : CheckTaskBase
    {
        #region /--- INIT ---/

        public CheckTaskActions(Container container)
            : base(container)
        {
        }

        public override void Prepare(object context)
        {
            //--- Execute ---//
            base.Prepare(context);
            Count = Actions.Length;
        }

        #endregion /--- INIT ---/

        #region /--- PROCESS SLICE ---/

        public override void ProcessSlice()
        {
            //--- Process ---//
            UpdateStatus(new LocalizedTextFormatted("{0} {1} / {2}", StatusPrefix, Index + 1, Count));
            Actions[Index].Invoke();
        }


        #endregion /--- PROCESS SLICE ---/

        #region /--- PROPERTIES ---/

        public LocalizedText StatusPrefix { get; set; }

        public Action[] Actions { get; set; }


        #endregion /--- PROPERTIES ---/
    }
}
