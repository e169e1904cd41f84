using System.Linq;
using System.Collections.Generic;
using MelmeTor.Model;
using CalvaTia.Common.Attributes.Base;
using MelmeTor.Serialization.Xml;
using System;
using CalvaTia.Proofing.Nodes;
using MelmeTor.Extensions;

namespace CalvaTia.Proofing.Rules
{
    /// <summary>
    /// Base rule node. Process gates each call on Config, and the default ProcessCore hands the
    /// same node to every child and concatenates their results.
    /// </summary>
    public partial class Processor
        : DebugNode, IEquatable<Processor>
    {
        private ProcessorConfig processorConfig;

        // <summary>
        // Initializes a new instance of the <see cref="Processor"/> class.
        // </summary>
        // <param name="container"></param>
        public Processor(Container container)
            : base(container)
        { }

        // <summary>
        // Initializes a new instance of the <see cref="Processor"/> class.
        // </summary>
        // <param name="container"></param>
        // <param name="child">The parent.</param>
        public Processor(Container container, Processor child)
            : base(container, child)
        { }

        // <summary>
        // Initializes a new instance of the <see cref="Processor"/> class.
        // </summary>
        // <param name="container"></param>
        // <param name="nodes">The parents.</param>
        public Processor(Container container, IEnumerable<Processor> nodes)
            : base(container, nodes)
        { }

        // <summary>
        // Gets or sets the configuration.
        // </summary>
        // <value>
        // The configuration.
        // </value>
        [SerializeElement]
        public ProcessorConfig Config
        {
            get { return processorConfig; }
            set { processorConfig = value; }
        }

        // <summary>
        // Core process method.
        // </summary>
        // <param name="node">The node.</param>
        // <returns></returns>
        public IEnumerable<TreeNode> Process(TreeNode node)
        {
            // With no Config the check always runs. A Config that rejects the node gives an empty
            // result without touching any child.
            if ((Config == null) || Config.MustRunCheck(node))
            {
                // ToArray makes the work happen now and only once, instead of again each time the
                // caller enumerates a lazy override.
                return ProcessCore(node).ToArray();
            }
            else
            {
                return Enumerable.Empty<TreeNode>();
            }
        }

        // <summary>
        // Processes the core.
        // </summary>
        // <param name="node">The node.</param>
        // <returns></returns>
        protected virtual IEnumerable<TreeNode> ProcessCore(TreeNode node)
        {
            var result = new List<TreeNode>();
            foreach (Processor child in Children.Cast<Processor>())
            {
                // Every child gets the unchanged node, in child order. With no children the result
                // is an empty list.
                result.AddRange(child.Process(node));
            }
            return result;
        }

        // <summary>
        // Gets the ancestor relative ConfigNodes.
        // </summary>
        // <returns></returns>
        public IEnumerable<ProcessorConfig> AncestorConfigs()
        {
            // Levels count down from -2 with no other bound, and the first null from
            // AncestorMethod ends the sequence. As an iterator, it looks nothing up until
            // enumerated.
            for (var level = -2; ; level--)
            {
                var config = AncestorMethod<ProcessorConfig>(level);
                if (config == null)
                {
                    yield break;
                }
                yield return config;
            }
        }

        // <summary>
        // Returns a <see cref="System.String"/> that represents this instance.
        // </summary>
        // <returns>
        // A <see cref="System.String"/> that represents this instance.
        // </returns>
        public override string ToString()
        {
            return GetType().Name;
        }

        // <summary>
        // Serves as a hash function for a particular type.
        // </summary>
        // <returns>
        // A hash code for the current <see cref="T:System.Object"/>.
        // </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // <summary>
        // Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        // </summary>
        // <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        // <returns>
        //   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        // </returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as Processor);
        }

        // <summary>
        // Determines whether the specified <see cref="Processor"/> is equal to this instance.
        // </summary>
        // <param name="other">The other.</param>
        // <returns></returns>
        public bool Equals(Processor other)
        {
            if (other == null)
            {
                return false;
            }
            if (!GetType().Equals(other.GetType()))
            {
                return false;
            }
            // Config is not compared, so processors that differ only in Config are equal. The
            // exact type check keeps a Grouping and a plain Processor with the same children
            // unequal.
            return Children.SequenceEqual(other.Children);
        }
    }
}
