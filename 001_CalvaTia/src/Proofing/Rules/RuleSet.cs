/*
 * Holds a tree of child processors that it loads from and saves to an XML resource named by Path.
 * When Path raises Reload, the set exits its resources if it is attached to a document, saves
 * pending changes when MustSave allows, and clears its children and resources. It then
 * deserializes the resource and initializes again. Init and Exit forward to every IResource in
 * Resources and are tied to adding the set to a document and removing it, with the init flag
 * guarding them. ProcessCore runs the children only for presentations that pass both design-name
 * filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model;
using MelmeTor.Serialization.Xml;
using System.Xml.Linq;
using System.IO;
using MelmeTor.Logging;
using CalvaTia.Common.Xml;
using CalvaTia.Proofing.Rules.Generic;
using CalvaTia.Common.Interfaces;
using MelmeTor;
using CalvaTia.Common.Models;

namespace CalvaTia.Proofing.Rules
{
    [ReferenceAttribute(ModeProperty = "SerializationMode")]
    public class RuleSet : Processor
    {
        #region Properties

        /// <summary>
        /// Reload failures are thrown by default, since DeserializeNodes runs under this mode.
        /// </summary>
        static RuleSet()
        {
            ExceptionMode = new DocObj<MelmeTor.Execute.Mode>(new Container(), MelmeTor.Execute.Mode.AlwaysThrow);
        }

        public static DocObj<MelmeTor.Execute.Mode> ExceptionMode { private set; get; }

        /// <summary>
        /// Tracks whether the resources are initialized, so that adding or removing the set never
        /// calls Init or Exit twice.
        /// </summary>
        private bool init;

        private string resourceName;

        private string GetResourceName()
        {
            return resourceName;
        }

        private void SetResourceName(string value)
        {
            resourceName = value;
        }

        private bool isReadOnly;

        [SerializeAttribute]
        public bool IsReadOnly
        {
            set
            {
                isReadOnly = value;
            }
            get
            {
                return isReadOnly;
            }
        }

        private bool hasOwnConfig;

        [SerializeAttribute]
        public bool HasOwnConfig
        {
            set
            {
                hasOwnConfig = value;
            }
            get
            {
                return hasOwnConfig;
            }
        }

        private XmlResourceId path;

        /// <summary>
        /// Serialized through its Value as a reference. It has no setter, so SetPath assigns it.
        /// </summary>
        [SerializeAttribute(
            ReferenceMode = ReferenceAttribute.Mode.Serialization,
            Path = "Value"
        )]
        public XmlResourceId Path
        {
            get
            {
                return path;
            }
        }

        private void SetPath(XmlResourceId value)
        {
            path = value;
        }

        private FilterDesignName designNameFilter;

        [SerializeAttribute]
        public FilterDesignName DesignNameFilter
        {
            set
            {
                designNameFilter = value;
            }
            get
            {
                return designNameFilter;
            }
        }

        private FilterDesignName notDesignNameFilter;

        [SerializeAttribute]
        public FilterDesignName NotDesignNameFilter
        {
            set
            {
                notDesignNameFilter = value;
            }
            get
            {
                return notDesignNameFilter;
            }
        }

        [SerializeElement]
        public Dictionary<String, object> Resources { set; get; }

        /// <summary>
        /// Named by the class-level ReferenceAttribute. It is Serialization only while Load or
        /// ToXmlSerialize runs, and None otherwise.
        /// </summary>
        public ReferenceAttribute.Mode SerializationMode { set; get; }

        #endregion

        #region Constructors

        public RuleSet(Container container) : base(container)
        {
            Resources = new Dictionary<string, object>();
            // A global ForceReadOnly makes every rule set start read-only.
            IsReadOnly = container.ComponentByType<Proofing>().ForceReadOnly.Value;
            SetPath(new XmlResourceId(container.ComponentByType<Proofing>().XmlResource));
            // Exit runs before the nodes are replaced so that the old resources get their Exit
            // call. Init runs after, so that the newly loaded resources are initialized.
            Path.Reload += (a, b) =>
            {
                if (Document.IsNotNull())
                    Exit();

                DeserializeNodes();

                if (Document.IsNotNull())
                    Init();
            };
        }

        public RuleSet(Container container, IEnumerable<Processor> processors)
            : this(container)
        {
            AddNodeRange(processors);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The guard avoids re-initializing when Init has already run, for example after a reload.
        /// </summary>
        protected override void OnAfterAddedToDocument(TreeNode root)
        {
            if (!init)
            {
                Init();
            }

            base.OnAfterAddedToDocument(root);
        }

        protected override void OnBeforeRemovedFromDocument(TreeNode root)
        {
            if (init)
            {
                Exit();
            }

            base.OnBeforeRemovedFromDocument(root);
        }

        protected virtual void Init()
        {
            init = true;

            foreach (var res in Resources.Values.OfType<IResource>())
            {
                res.Init(Document);
            }
        }

        protected void Exit()
        {
            foreach (var res in Resources.Values.OfType<IResource>())
            {
                res.Exit(Document);
            }

            init = false;
        }

        /// <summary>
        /// Both filters are optional. A presentation that matches DesignNameFilter but also matches
        /// NotDesignNameFilter yields no results.
        /// </summary>
        protected override IEnumerable<TreeNode> ProcessCore(TreeNode node)
        {
            var pnode = node as IPresentation;
            if (DesignNameFilter.IsNull() || DesignNameFilter.Evaluate(pnode as TreeNode))
            {
                if (NotDesignNameFilter.IsNull() || !NotDesignNameFilter.Evaluate(pnode as TreeNode))
                {
                    return base.ProcessCore(node);
                }
            }
            return Enumerable.Empty<TreeNode>();
        }

        private void DeserializeNodes()
        {
            MelmeTor.Execute.Call(() =>
            {
                // Pending edits are saved to the previous resource name before Clear drops them.
                var res = MustSave();

                if (res)
                {
                    Save();
                }

                Clear();
                var xmlResource = Container.ComponentByType<Proofing>().XmlResource;
                // Keywords in Path.Value are expanded into the resource name that Save also uses.
                SetResourceName(xmlResource.ReplaceKeyWords(Path.Value));

                // The resource loads read-only if either this set or the Proofing component forces
                // it.
                xmlResource.LoadResource(GetResourceName(), IsReadOnly || Container.ComponentByType<Proofing>().ForceReadOnly.Value, (element) =>
                {
                    Load(element);
                });

            }, ExceptionMode.Value);

            // Unless HasOwnConfig is set, Config is reset to null after every reload.
            if (!HasOwnConfig)
                Config = null;
        }

        private void Clear()
        {
            ClearNode();
            Resources.Clear();
        }

        /// <summary>
        /// Clears existing children and resources before assigning from the XML. For reflection
        /// failures, the inner exception is logged and the original is rethrown. SerializationMode
        /// is always reset afterwards.
        /// </summary>
        public void Load(XElement element)
        {
            Clear();

            try
            {
                SerializationMode = ReferenceAttribute.Mode.Serialization;
                XmlSerializer.AssignFromXml(this, Container, element);
                return;
            }
            catch (System.Reflection.TargetInvocationException exc)
            {
                if (exc.InnerException != null)
                {
                    Logger.LogException(exc.InnerException);
                }

                throw;
            }
            finally
            {
                SerializationMode = ReferenceAttribute.Mode.None;
            }
        }

        /// <summary>
        /// Throws when the set is read-only. Failures while writing are logged and not rethrown.
        /// </summary>
        public void Save()
        {
            if (IsReadOnly)
            {
                throw new Exception("The ruleset is read only");
            }

            try
            {
                var resId = Container.ComponentByType<Proofing>().XmlResource;
                var doc = new XDocument(ToXmlSerialize());
                resId.SaveResource(doc, GetResourceName());
            }
            catch (Exception exc)
            {
                Logger.LogException(exc);
            }
        }

        /// <summary>
        /// Saving requires a resolved resource name, at least one child or resource, and a writable
        /// set.
        /// </summary>
        public bool MustSave()
        {
            var exists = !string.IsNullOrEmpty(GetResourceName());
            var must = Children.Any() || Resources.Any();

            return exists && must && !IsReadOnly;
        }

        public XElement ToXmlSerialize()
        {
            try
            {
                SerializationMode = ReferenceAttribute.Mode.Serialization;
                return XmlSerializer.ToXml(this);
            }
            finally
            {
                SerializationMode = ReferenceAttribute.Mode.None;
            }
        }

        #endregion

        #region Properties

        public IEnumerable<string> WarningCodes
        {
            get
            {
                // Collects the codes from every rule processor in the tree and skips empty ones.
                return AllNodes().OfType<RuleProcessor>().Select(a => a.Config.WarningCode).Where(a => (!string.IsNullOrEmpty(a))).ToArray();
            }
        }

        public IEnumerable<string> DuplicateWarningCodes
        {
            get
            {
                // For example, the codes A, B, A, A yield just A.
                return WarningCodes.GroupBy(a => a).Where(a => a.Count() > 1).Select(a => a.First()).ToArray();
            }
        }

        #endregion
    }
}
