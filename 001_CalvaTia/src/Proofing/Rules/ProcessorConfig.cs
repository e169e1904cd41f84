/*
 * Holds one proofing rule's settings as a tree node: an enabled flag, display texts, an optional
 * design-name filter, warning metadata, and child nodes that carry typed bool and int settings and
 * the warning level. Callers ask MustRunCheck whether the rule applies to a node. Level is looked
 * up among the children on first read and then kept. Equality and hashing cover the enabled flag,
 * the three texts and the children. Messages about added or removed description nodes link those
 * nodes to this rule's enabled flag, or unlink them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;
using CalvaTia.Common.Models;
using CalvaTia.Proofing.Nodes;
using CalvaTia.Proofing.Rules.Generic;
using CalvaTia.Proofing.Warnings;

namespace CalvaTia.Proofing.Rules
{
    public partial class ProcessorConfig : MelmeTor.Model.TreeNode, IEquatable<ProcessorConfig>
    {
        public static readonly bool DEFAULT_IS_ENABLED = true;

        /// <summary>
        /// Each value is wrapped in a DocObj bound to the same container. The node starts
        /// collapsed, and both handlers are attached here so that children and messages arriving
        /// later expand the node and link description nodes.
        /// </summary>
        public ProcessorConfig(Container container)
            : base(container)
        {
            IsEnabled = new DocObj<bool>(container, DEFAULT_IS_ENABLED);
            IsEnabled.Annotation = new Annotation
                {
                    Title = new LocalizedText(Id._1580165934),
                    Description = new LocalizedText(Id._1580165972),
                };
            Title = new DocObj<LocalizedText>(container, LocalizedText.Empty);
            Description = new DocObj<LocalizedText>(container, LocalizedText.Empty);
            Group = new DocObj<LocalizedText>(container, LocalizedText.Empty);
            WarningFixFailedText = new DocObj<LocalizedText>(container, LocalizedText.Empty);
            IsExpanded.Value = false;

            Children.CollectionChanged += OnChildrenChanged;
            MessageReceived += OnMessageReceived;
        }

        /// <summary>
        /// Returns true only when the rule is enabled and either no filter is set or the filter
        /// accepts the node; a null filter lets every node through.
        /// </summary>
        public bool MustRunCheck(TreeNode node)
        {
            return IsEnabled.Value &&
                   (this.DesignNameFilter == null || this.DesignNameFilter.Evaluate(node));
        }

        [SerializeAttribute(Default=true, Path="Value")]
        public DocObj<bool> IsEnabled { get; private set; }
        [SerializeAttribute(Path = "Value")]
        public DocObj<LocalizedText> Title { get; private set; }
        [SerializeElementText(Path = "Value", TrimLines=true)]
        public DocObj<LocalizedText> Description { get; private set; }
        [SerializeAttribute(Path = "Value")]
        public DocObj<LocalizedText> Group { get; private set; }
        [SerializeAttribute]
        public FilterDesignName DesignNameFilter { get; set; }
        [SerializeAttribute]
        public string WarningCode { get; set; }
        [SerializeAttribute]
        public WarningType WarningType { get; set; }
        [SerializeAttribute]
        public WarningCategory WarningCategory { get; set; }
        [SerializeAttribute]
        public LocalizedText WarningText { get; set; }
        [SerializeElementText(Path = "Value", TrimLines = true)]
        public DocObj<LocalizedText> WarningFixFailedText { get; set; }
        [SerializeAttribute]
        public string SuppressesOtherWarningCodes { get; set; }

        /// <summary>
        /// Resolved on first read and cached in _level. Only a null cache calls SetLevel, so
        /// WarningLevel children added after the first read are never picked up.
        /// </summary>
        public DocObj<WarningLevels> Level
        {
            get
            {
                if (Utils.IsNull(_level))
                {
                    SetLevel();
                }
                return _level;
            }
        }

        /// <summary>
        /// Uses the Value of the first WarningLevel child whose Id equals WarningLevel.ID. When
        /// there is none, it logs an exception carrying WarningCode and caches an Undefined level.
        /// That fallback is not null, so later reads neither search nor log again.
        /// </summary>
        void SetLevel()
        {
            var wl = Children.OfType<WarningLevel>().FirstOrDefault(c => c.Id.Equals(WarningLevel.ID));
            if (!Utils.IsNull(wl))
            {
                _level = wl.Value;
                return;
            }
            Logger.LogException(new Exception(Id._1580166008 + WarningCode));
            _level = (new DocObj<WarningLevels>(Container, WarningLevels.Undefined));
        }

        /// <summary>
        /// Splits the comma-separated list and trims each piece. A null or empty string gives an
        /// empty sequence.
        /// </summary>
        public IEnumerable<string> Suppress()
        {
            if (!string.IsNullOrEmpty(this.SuppressesOtherWarningCodes))
            {
                return this.SuppressesOtherWarningCodes.SplitByComma().Select(p => p.Trim());
            }
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Reading this resolves Level, so it can log the missing-level exception on first use.
        /// </summary>
        public LocalizedText ToolTip
        {
            get
            {
                return Texts.ToolTip<ProcessorConfig>(Title.Value, Description.Value,
                                                      this.QuickInfo(this.Level.Value).Join(Id._1580180283));
            }
        }

        /// <summary>
        /// Yields the Title, Description and Group DocObj wrappers themselves, then a level note.
        /// Undefined adds the ignored text with an extra piece joined on, and Ignored adds the
        /// plain ignored text. Off and every other level add nothing.
        /// </summary>
        public IEnumerable<object> QuickInfo(WarningLevels warningLevel)
        {
            yield return Title;
            yield return Description;
            yield return Group;

            switch (warningLevel)
            {
                case WarningLevels.Undefined:
                    yield return Texts.IgnoredByWarningLevel.Append(Id._1580166029).Join(Id._1580166032);
                    break;
                case WarningLevels.Ignored:
                    yield return Texts.IgnoredByWarningLevel;
                    break;
                case WarningLevels.Off:
                    break;
            }
        }

        #region Gets And Sets

        /// <summary>
        /// Looks for the first TreeNodeBool child with a matching Id and returns defaultValue when
        /// there is none.
        /// </summary>
        public bool GetChildBoolValue(string id, bool defaultValue)
        {
            TreeNodeBool t = GetBoolTreeNodeByName(id);
            if (Utils.IsNotNull(t))
            {
                return t.Value.Value;
            }
            return defaultValue;
        }

        /// <summary>
        /// Never creates a child. A missing id throws ArgumentException, so the child must already
        /// exist.
        /// </summary>
        public void SetChildBoolValue(string id, bool value)
        {
            TreeNodeBool t = GetBoolTreeNodeByName(id);
            if (Utils.IsNotNull(t))
            {
                t.Value.Value = value;
            }
            else
            {
                throw new ArgumentException();
            }
        }

        private TreeNodeBool GetBoolTreeNodeByName(string id)
            => Children.OfType<TreeNodeBool>().FirstOrDefault(i => i.Id == id);

        /// <summary>
        /// Works like the bool getter but for TreeNodeInt children; with no match it returns
        /// defaultValue.
        /// </summary>
        public int GetChildIntValue(string id, int defaultValue)
        {
            var t = GetIntTreeNodeByName(id);
            return Utils.IsNotNull(t) ? t.Value.Value : defaultValue;
        }

        public void SetChildIntValue(string id, int value)
        {
            TreeNodeInt t = GetIntTreeNodeByName(id);
            if (Utils.IsNotNull(t))
            {
                t.Value.Value = value;
            }
            else
            {
                throw new ArgumentException();
            }
        }

        private TreeNodeInt GetIntTreeNodeByName(string id)
            => Children.OfType<TreeNodeInt>().FirstOrDefault(i => i.Id == id);

        #endregion

        #region Operators

        /// <summary>
        /// Any object that is not a ProcessorConfig becomes null and compares unequal.
        /// </summary>
        public override bool Equals(object obj) => Equals(obj as ProcessorConfig);

        /// <summary>
        /// Compares the enabled flag, Title, Description, Group and the children in order. Warning
        /// metadata, the filter and the cached level are not compared.
        /// </summary>
        public bool Equals(ProcessorConfig other) =>
            Utils.IsNotNull(other) &&
            Utils.AreEqual(this.IsEnabled.Value, other.IsEnabled.Value) &&
            Utils.AreEqual(this.Title.Value, other.Title.Value) &&
            Utils.AreEqual(this.Description.Value, other.Description.Value) &&
            Utils.AreEqual(this.Group.Value, other.Group.Value) &&
            Children.SequenceEqual(other.Children);

        /// <summary>
        /// XORs the same fields that Equals compares. The children are folded with XOR, so their
        /// order does not change the hash, and configs that Equals treats as equal get equal
        /// hashes.
        /// </summary>
        public override int GetHashCode() => this.IsEnabled.Value.GetHashCode() ^
                                             Utils.SafeGetHashCode(this.Title.Value) ^
                                             Utils.SafeGetHashCode(this.Description.Value) ^
                                             Utils.SafeGetHashCode(this.Group.Value) ^
                                             Children.Aggregate(0, (a, i) => a ^ i.GetHashCode());

        #endregion

        #region Event Handlers

        /// <summary>
        /// Expands the node once it has two or more children. This handler never collapses it
        /// again.
        /// </summary>
        private void OnChildrenChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (Children.Count > 1)
            {
                IsExpanded.Value = true;
            }
        }

        /// <summary>
        /// Description nodes in an added message get this rule's IsEnabled object, so they follow
        /// the rule's flag. Description nodes in a removed message are set to null and lose that
        /// link.
        /// </summary>
        private void OnMessageReceived(object sender, TreeNodeMessage message)
        {
            if (message is TreeNodeAddedMessage)
            {
                foreach (TreeNodeDescription tnd in ((TreeNodeAddedMessage)message).Nodes.OfType<TreeNodeDescription>())
                {
                    tnd.IsEnabled = this.IsEnabled;
                }
            }
            else if (message is TreeNodeRemovedMessage)
            {
                foreach (TreeNodeDescription tnd in ((TreeNodeRemovedMessage)message).Nodes.OfType<TreeNodeDescription>())
                {
                    tnd.IsEnabled = null;
                }
            }
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Cache behind Level; it stays null until the first read.
        /// </summary>
        private DocObj<WarningLevels> _level;

        #endregion
    }
}
