using System.Runtime.InteropServices;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;
using CalvaTia.PptApi.Extensions;
using CalvaTia.UiHub;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Commands {
    /// <summary>
    /// Represents command to execute standard PowerPoint routine. It delegates calling of command to PptApi.
    /// Before calling of command there is a check if there are any selected objects. If not, then command
    /// execution is skipped
    /// </summary>
    public class CommandPptBase : CommandCustomBase {
        private string _msoId;

        /// <summary>
        /// The displayed title comes from the MSO id through the CommandText format, so every
        /// built-in command gets its own text.
        /// </summary>
        public CommandPptBase(Container container, string msoId, IconId iconId) : base(container, new LocalizedText(string.Format(MsoIds.CommandText, msoId)), iconId) {
            MsoId = msoId;
            // Default condition of at least one selected shape; subclasses such as the group
            // command replace it.
            ExecuteConditions = new SelectedShapesCondition(Container, this, 1).ToScalarArray();
        }

        protected override void ExecuteCore(object value) {
            try {
                Container.ComponentByType<PptApi.PptApi>().ExecuteMso(MsoId);
            }
            catch (COMException) {
                Container.ComponentByType<UiHub.UiHub>().ShowError(Error);
            }
        }

        public string MsoId {
            get { return _msoId; }
            set { _msoId = value; }
        }
    }
}
