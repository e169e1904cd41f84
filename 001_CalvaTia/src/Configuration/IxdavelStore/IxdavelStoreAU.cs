using MelmeTor.Model;

namespace CalvaTia.Configuration.IxdavelStore
{
    /// <summary>
    /// Takes all its behaviour from IxdavelStoreBase without adding anything.
    /// </summary>
    public class IxdavelStoreAU : IxdavelStoreBase
    {
        public IxdavelStoreAU(Container container) : base(container)
        {
        }
    }
}
