using System;
using System.Collections.Generic;
using System.Linq;
using CalvaTia.Proofing.Warnings;
using MelmeTor.Application.Localization;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Nodes
{
    /// <summary>
    /// The level chooser holds Level1 to Level5 by index: index i shows the warnings of level i + 1
    /// and of the levels above it. Warnings of an undefined level always pass; ignored and
    /// switched-off ones pass only while hidden warnings are shown.
    /// </summary>
    public partial class WarningLevelFilter
    {
        static readonly WarningLevels[] LEVELS = { WarningLevels.Level1, WarningLevels.Level2, WarningLevels.Level3, WarningLevels.Level4, WarningLevels.Level5 };

        public WarningLevelFilter(Container container, DocObj<GroupingType> groupingType)
            : base(container)
        {
            GroupingType = groupingType;
            Level = new DocObjChooser<WarningLevels>(container, LEVELS.Select(t => t.ToLocalizedKeyValue()).ToArray(),
                new BackingStorePreferences<int>(container, typeof(WarningLevelFilter).Name + ".Level", 0));
            ShowHidden = new DocObj<bool>(container, false);

            // A default other than Persistent overrides the stored level on every construction.
            var proofing = container.ComponentByType<Proofing>();
            if (proofing != null && proofing.DefaultLevel != null && LEVELS.Contains(proofing.DefaultLevel.ValueT))
            {
                Level.ValueT = proofing.DefaultLevel.ValueT;
            }

            Level.PropertyChanged += (sender, args) => OnPredicateChanged();
            ShowHidden.PropertyChanged += (sender, args) => OnPredicateChanged();
        }

        public DocObj<GroupingType> GroupingType { get; private set; }

        public DocObjChooser<WarningLevels> Level { get; private set; }

        public DocObj<bool> ShowHidden { get; private set; }

        /// <summary>
        /// Raised when the level or the show-hidden switch changes; a change of grouping regroups
        /// the tree, which filters anew.
        /// </summary>
        public event EventHandler PredicateChanged;

        void OnPredicateChanged()
        {
            var handler = PredicateChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public IEnumerable<TreeNode> Filter(IEnumerable<TreeNode> sequence)
        {
            return FilterLazy(sequence).ToArray();
        }

        /// <summary>
        /// The tools view lists its warnings whatever their level.
        /// </summary>
        public bool IsMatching(WarningNode node)
        {
            var level = node.WarningLevel;
            if (level == WarningLevels.Ignored || level == WarningLevels.Off)
                return ShowHidden.Value;
            if (ShowHidden.Value || level == WarningLevels.Undefined)
                return true;
            if (GroupingType != null && GroupingType.Value == Warnings.GroupingType.Tools)
                return true;
            return level <= LEVELS[Math.Max(0, Math.Min(Level.Value, LEVELS.Length - 1))];
        }

        /// <summary>
        /// A level chooser stored in the preferences under "WarningLevels." and the name.
        /// </summary>
        public static DocObjChooser<WarningLevels> CreateChooser(Container container, string name, int defaultValue, params WarningLevels[] levels)
        {
            var key = typeof(WarningLevels).Name + "." + name;
            var chooser = new DocObjChooser<WarningLevels>(container, levels.Select(t => t.ToLocalizedKeyValue()).ToArray(), new BackingStorePreferences<int>(container, key, defaultValue));
            chooser.Annotation = new Annotation
            {
                Title = new LocalizedText(key),
                Description = new LocalizedText(key + "_Description"),
            };
            return chooser;
        }
    }
}
