using ModelContainer = MelmeTor.Model.Container;
using TELNOVIAConfiguration = CalvaTia.Configuration.TELNOVIA.TELNOVIA;

namespace CalvaTia.Configuration.PrinoRa
{
    /// <summary>
    /// Client setup variant that keeps every TELNOVIA configuration behaviour unchanged and adds
    /// nothing of its own.
    /// </summary>
    public class PrinoRa : TELNOVIAConfiguration
    {
        public PrinoRa(ModelContainer container)
            : base(container)
        {
        }
    }
}
