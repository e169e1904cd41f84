using System;

namespace MelmeTor.Os
{
    /// <summary>
    /// Makes new GUIDs; a subclass can hand out predictable ones.
    /// </summary>
    public class GuidFactory
    {
        public virtual Guid Create()
        {
            return Guid.NewGuid();
        }
    }
}
