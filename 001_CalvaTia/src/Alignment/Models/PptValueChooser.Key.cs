using MelmeTor.Application.Localization;
using MelmeTor.Model;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Alignment.Models
{
    public partial class PptValueChooser
    {
        /// <summary>
        /// Name of the preference that keeps the chosen unit.
        /// </summary>
        private const string Unit_BackingStoreId = "Unit";

        /// <summary>
        /// Chooser over a value of its own, in points; the key is the value's title.
        /// </summary>
        public PptValueChooser(Container container, float valuePoints, string key)
            : this(container, new DocObj<float>(container, valuePoints) { Annotation = new Annotation(key, string.Empty) })
        {
        }
    }
}
