using CalvaTia.Configuration.TELNOVIA;
using MelmeTor.Model;

namespace CalvaTia.Configuration.ALVIVEL
{
    /// <summary>
    /// Behaves exactly like TELNOVIA, but records its own type name.
    /// </summary>
    public class ALVIVEL : TELNOVIA.TELNOVIA
    {
        public ALVIVEL(Container container) : base(container)
        {
        }
    }
}
