using CalvaTia.Limitations.Models;
using CalvaTia.WindowManagement.Models;
using MelmeTor;
using MelmeTor.Application.Limitations;
using MelmeTor.Application.Online;
using Component = MelmeTor.Model.Component;

namespace CalvaTia.Limitations
{
    public partial class Limitations : Component
    {
        /// <summary>
        /// Shows a licence pane in the big pane: of the active window, or with PaneMode.Exclusive
        /// of every open window and of those opened later, so that no window gets past it. Before
        /// any window (the state machine starts in Init) the first window to come shows it.
        /// </summary>
        public void ShowView(object pane, PaneMode paneMode)
        {
            var windowManagement = Container.ComponentByType<WindowManagement.WindowManagement>();
            if (Utils.IsNull(windowManagement))
            {
                return;
            }

            if (paneMode == PaneMode.Exclusive)
            {
                windowManagement.DefaultView = new DefaultViewPermanent(pane, new MelmeTor.Model.DocObj<bool>(Container, false));
                foreach (var windowContext in windowManagement.WindowContexts)
                {
                    windowContext.ShowView(PaneSize.Big, pane);
                }
            }
            else if (Utils.IsNull(windowManagement.ActiveWindowContext))
            {
                windowManagement.DefaultView = new DefaultViewOneTime(pane);
            }
            else
            {
                windowManagement.ShowView(PaneSize.Big, pane);
            }
        }

        /// <summary>
        /// Withdraws an offline licence so that only an online one counts: the serial becomes an
        /// expired one holding the free features, then the licence is checked online again. Any
        /// other serial is left as it is.
        /// </summary>
        public void Deactivate()
        {
            if (Utils.IsNull(Serial.Value) || !Serial.Value.IsOfflineLicense)
            {
                return;
            }

            LimitationControl.Unlock(Serial.Value.ToExpiredSerial(Features.ToFeatureSet(Features.Free)), Client.Create(Container));
            Container.Factory.Create<StateCheckLicense>(this).Start();
        }
    }
}
