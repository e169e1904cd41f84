/*
 * Configuration variant that reuses the CYREFEN configuration unchanged, passing its model
 * container straight to the base constructor.
 */
using ModelContainer = MelmeTor.Model.Container;
using CYREFENConfiguration = CalvaTia.Configuration.CYREFEN.CYREFEN;

namespace CalvaTia.Configuration.BRASAFENEvaluation
{
    public class BRASAFENEvaluation : CYREFENConfiguration
    {
        public BRASAFENEvaluation(ModelContainer container)
            : base(container)
        {
        }
    }
}
