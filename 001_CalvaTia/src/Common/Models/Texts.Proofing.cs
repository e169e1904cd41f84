using MelmeTor.Application.Localization;

namespace CalvaTia.Common.Models {
    public partial class Texts {
        /// <summary>
        /// The note a rule's quick info carries when its warning level keeps its warnings hidden.
        /// </summary>
        public static LocalizedText IgnoredByWarningLevel {
            get { return new LocalizedText("IgnoredByWarningLevel"); }
        }
    }
}
