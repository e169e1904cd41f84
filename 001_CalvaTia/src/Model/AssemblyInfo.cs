using System.Reflection;

namespace CalvaTia.Model
{
    /// <summary>
    /// Facts about an assembly; Default describes the add-in's own assembly.
    /// </summary>
    public class AssemblyInfo
    {
        public static readonly AssemblyInfo Default = new AssemblyInfo(typeof(AssemblyInfo).Assembly);

        public AssemblyInfo(Assembly assembly)
        {
            AssemblyName = assembly.GetName().Name;
        }

        public string AssemblyName { get; private set; }
    }
}
