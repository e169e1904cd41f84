using CalvaTia.Configuration.BRASAFENEvaluation;

namespace CalvaTia.Configuration.KPMGLU {
    /// <summary>
    /// Adds nothing to BRASAFENEvaluation.
    /// </summary>
    public class KPMGLU : BRASAFENEvaluation.BRASAFENEvaluation {
        public KPMGLU(MelmeTor.Model.Container container) : base(container) { }
    }
}
