using System.Collections.Generic;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Proofing
{
    public partial class Proofing
    {
        /// <summary>
        /// The nodes of the proofing settings: the check node with its display choosers, then the
        /// rule configurations.
        /// </summary>
        internal IEnumerable<TreeNode> SettingsNodes()
        {
            return LoadNodesLazy();
        }
    }

    /// <summary>
    /// Settings of the proofing component; a description node, as the settings tree merges only
    /// those.
    /// </summary>
    public class ProofingSettings : TreeNodeDescription
    {
        private Proofing proofing;

        public ProofingSettings(Container container)
            : base(container, CalvaTia.Common.Models.Texts.TitleFromType(typeof(Proofing)), LocalizedText.Empty)
        {
        }

        /// <summary>
        /// Setting the component builds the nodes of its settings.
        /// </summary>
        public Proofing Proofing
        {
            get { return proofing; }
            set
            {
                proofing = value;
                Children.Clear();
                AddNodeRange(proofing.SettingsNodes());
            }
        }
    }
}
