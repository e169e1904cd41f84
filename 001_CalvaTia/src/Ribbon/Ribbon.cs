/*
 * Builds the PowerPoint ribbon and keeps it in sync with application state. The ribbon XML is
 * loaded from the Ribbon.xml resource on the first read of XML, and the modifier lists are then
 * run over its root element in order. The post-modifier list depends on the PowerPoint version and
 * on the keytip preference value read at construction. Slide selection changes and ribbon style
 * changes invalidate the live RibbonUI, and email limitation changes rerun the icon prefix
 * changer. Init subscribes to these events and Exit unsubscribes them and drops RibbonUI, so the
 * two calls must come in pairs.
 */
namespace CalvaTia.Ribbon
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using PptApi;
    using PptApi.Events;
    using CalvaTia;
    using CalvaTia.Limitations;
    using MelmeTor;
    using MelmeTor.Application.Deployment;
    using MelmeTor.Application.Resources;
    using MelmeTor.Extensions;
    using MelmeTor.Model;
    using Microsoft.Office.Core;
    using CalvaTia.Ribbon.Interfaces;
    using CalvaTia.Ribbon.Models;
    using CalvaTia.Ribbon.Modifiers;
    using MelmeTor.Model.Commands;
    using MelmeTor.Patterns;

    public class Ribbon : Component
    {
        public static readonly string PREFERENCE_RIBBON_KEYTIP = "preference.ribbon.keytip";
        public static readonly string PREFERENCE_RIBBON_STYLE = "preference.ribbon.style";

        /// <summary>
        /// Only the visibility handler and icon prefix changer are created here; the home tab name,
        /// preferences and modifier lists are left unset.
        /// </summary>
        public Ribbon()
            : base(Container.CreateTestContainer())
        {
            ObjectVisibilityHandler = Container.Factory.Create<ObjectVisibilityHandler>(Container, this);
            IconPrefixChanger = Container.Factory.Create<IconPrefixChanger>(Container);
        }

        public Ribbon (Container container)
            : base (container)
        {
            // Set before registering visibility and before CreatePostModifiers, which both use the
            // home tab name.
            HomeTabName = "TabHome";
            ObjectVisibilityHandler = Container.Factory.Create<ObjectVisibilityHandler>(container, this);
            IconPrefixChanger = Container.Factory.Create<IconPrefixChanger>(Container);
            // Must run before CreatePostModifiers, which reads RibbonKeytip.Value. That value is
            // copied into the modifier once, so later keytip changes do not reach the loaded XML.
            CreatePreferences();
            Modifiers = CreateModifiers();
            PostModifiers = CreatePostModifiers();

            // The lambda reads RibbonStyle each time it is evaluated, so the home tab is visible
            // only while the style is Complete.
            ObjectVisibilityHandler.RegisterObjectVisibility(new ObjectVisibilityHandler.ObjectVisibilityMapEntry(HomeTabName, RibbonStyle, () => RibbonStyle.Value == Models.RibbonStyle.Complete)
            );
            // Deferred: the first read of Value runs the query, which also triggers the XML load
            // and all modifiers.
            RibbonCommandsVisible = new System.Lazy<IEnumerable<string>>(QueryRibbonCommandsVisible);
        }

        public void CreatePreferences()
        {
            RibbonKeytip = DocFactory.CreatePref<string>(Container, PREFERENCE_RIBBON_KEYTIP, Settings.Settings.DEFAULT_RIBBON_KEYTIP);
            RibbonStyle = DocFactory.CreatePrefEnum(Container, PREFERENCE_RIBBON_STYLE, Models.RibbonStyle.Complete);
        }

        public override void Init()
        {
            base.Init();
            InitHandlers();
            CreateMembers();
            RibbonStyle.PropertyChanged += OnRibbonStyleChange;
        }

        public override void Exit()
        {
            RibbonStyle.PropertyChanged -= OnRibbonStyleChange;
            ExitHandlers();
            RibbonUI = null;
            base.Exit();
        }

        public List<IRibbonModifier> CreateModifiers()
        {
            // Empty, so Load in effect applies only the post modifiers.
            return Enumerable.Empty<IRibbonModifier>().ToList();
        }

        public List<IRibbonModifier> CreatePostModifiers()
        {
            List<IRibbonModifier> postModifiers = new List<IRibbonModifier>();
            Version pptVersion = Container.ComponentByType<PptApi>().PPTVersion;
            // The checks stack, and the order steps the XML downward. A version below 2010 gets
            // 2013→2010 and then 2010→2007; a version from 2010 up to 2013 gets only the first.
            if (pptVersion < PPTVersions.VERSION_2013)
            {
                postModifiers.Add(new RibbonModifier2013To2010());
            }
            if (pptVersion < PPTVersions.VERSION_2010)
            {
                postModifiers.Add(new RibbonModifier2010To2007());
            }
            // Sets the keytip attribute on the element whose id is the home tab name.
            postModifiers.Add( new RibbonModifierSetAttribute(
                new XElementFinderByID(HomeTabName),
                "keytip",
                RibbonKeytip.Value
            ));
            postModifiers.Add(new RibbonModifierProductivityGroups(Container));
            postModifiers.Add(new RibbonModifierThinkCellAlignment(Container));
            postModifiers.Add(new RibbonModifierQuickAccess(Container));
            postModifiers.Add(new RibbonModifierEncodeIconSize());
            postModifiers.Add(new RibbonModifierMakeUniqueIDs());
            postModifiers.Add( new RibbonModifierLocalize());
            return postModifiers;
        }

        public void InitHandlers()
        {
            // PptApi is dereferenced here, so it must be set before Init.
            PptApi.SlideSelectionChanged += OnSlideSelectionChanged;
            Limitations.Email.PropertyChangedInit += OnEmailChanged;
        }

        public void ExitHandlers()
        {
            PptApi.SlideSelectionChanged -= OnSlideSelectionChanged;
            Limitations.Email.PropertyChangedInit -= OnEmailChanged;
        }

        public void CreateMembers()
        {
            IconLoader = Container.Factory.Create<IconLoader>(Container);
        }

        public void OnSlideSelectionChanged(object sender, EventSlideSelectionChanged e)
        {
            NotifySelfChanged();
        }

        public void OnEmailChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Passes the current email value, not anything taken from the event args.
            IconPrefixChanger.Run(Limitations.Email.Value);
        }

        public IRibbonUI RibbonUI { get; set; }

        public IIconLoader IconLoader { get; set; }

        public DocObj<string> RibbonKeytip { get; set; }

        public DocEnum<RibbonStyle> RibbonStyle { get; set; }

        public XDocument XML
        {
            get
            {
                // Loads on the first read and caches the result. Assigning null forces a fresh
                // load and modifier pass on the next read.
                if (Utils.IsNull(xml))
                    xml = Load();
                return xml;
            }
            set { xml = value; }
        }

        public override void NotifySelfChanged()
        {
            base.NotifySelfChanged();
            // Skipped when no window is open or RibbonUI has not been assigned, for example after
            // Exit.
            if (Container.ComponentByType<PptApi>().Application.Windows.Count > 0 && Utils.IsNotNull(RibbonUI))
            {
                RibbonUI.Invalidate();
            }
        }

        public virtual void UpdateRibbonControl(string id)
        {
            // Invalidates the id once per element that carries it, so an id found on two elements
            // is invalidated twice.
            if (Utils.IsNotNull(PptApi) && Utils.IsNotNull(RibbonUI) && PptApi.Application.Windows.Count > 0)
            {
                foreach (string relatedId in CollectRelatedIDs(id))
                {
                    RibbonUI.InvalidateControl(relatedId);
                }
            }
        }

        /// <summary>
        /// Activates the ribbon tabs based on the executed command if a <see cref="IRibbonUI"/> and a
        /// presentation are available.
        /// </summary>
        /// <param name="name">The name of the ribbon tab where the command is located.</param>
        /// <seealso cref="CommandBase"/>
        public virtual void ActivateRibbon(string name)
        {
            if (Container.ComponentByType<PptApi>().Application.Windows.Count > 0 && Utils.IsNotNull(RibbonUI))
            {
                RibbonUI.ActivateTab(name);
            }
        }

        public List<IRibbonModifier> Modifiers { get; private set; }

        public List<IRibbonModifier> PostModifiers { get; private set; }

        /// <summary>
        /// Runs Modifiers and then PostModifiers, in list order, editing the loaded document in
        /// place.
        /// </summary>
        public XDocument Load()
        {
            XDocument xml = Resources.LoadXML("Ribbon.xml");
            Modify(xml, Modifiers.Concat(PostModifiers));
            return xml;
        }

        public void Modify(XDocument xml, IEnumerable<IRibbonModifier> modifiers)
        {
            foreach (IRibbonModifier modifier in modifiers)
            {
                modifier.Modify(xml.Root);
            }
        }

        public System.Lazy<IEnumerable<string>> RibbonCommandsVisible { get; set; }

        public IEnumerable<string> QueryRibbonCommandsVisible()
        {
            // A button is dropped only when commandEnabledIfState1 is "Complete" and
            // visibilityDisableIfState1 is absent. From the remaining buttons, only direct "T"
            // children with neither attribute are used. Their descendants that are not context
            // menu items supply the command attributes, which are reduced to distinct command ids.
            // ToArray fixes the result, so the lazy value stays cached.
            return XML
                .Descendants()
                .Where(
                    (XElement e) => e.Name.LocalName == "button" && (e.HasAttribute("visibilityDisableIfState1") || !e.HasAttribute("commandEnabledIfState1") || e.Attribute("commandEnabledIfState1").Value != "Complete")
                )
                .SelectMany(
                    (XElement e) => e.Elements()
                )
                .Where(
                    (XElement e) => e.Name.LocalName == "T" && !e.HasAttribute("visibilityDisableIfState1") && !e.HasAttribute("commandEnabledIfState1")
                )
                .SelectMany(
                    (XElement e) => e.Descendants()
                )
                .Where(
                    (XElement e) => !RibbonXmlUtils.IsContextMenu(e)
                )
                .SelectMany(
                    (XElement e) => e.Attributes()
                )
                .Where(
                    (XAttribute a) => RibbonXmlUtils.IsCommand(a)
                )
                .Select(
                    (XAttribute a) => new CommandPath(a.Value).CommandId
                )
                .Distinct()
                .ToArray();
        }

        public IEnumerable<string> CollectRelatedIDs(string id)
        {
            // Covers every element below the root and yields the id itself once per element whose
            // idMso equals it, compared case-sensitively. For example, two elements with idMso
            // "Bold" yield "Bold" twice. The result is re-evaluated on each enumeration.
            return XML.Descendants()
                .SelectMany((element) => element.Elements())
                .Where((element) => element.HasAttribute("idMso"))
                .Select((element) => element.Attribute("idMso"))
                .Select((xAttribute) => xAttribute.Value)
                .Where((item) => item.Equals(id));
        }

        private void OnRibbonStyleChange(object obj, System.ComponentModel.PropertyChangedEventArgs args)
        {
            NotifySelfChanged();
        }

        private XDocument xml;
        private ObjectVisibilityHandler objectVisibilityHandler;
        private IconPrefixChanger iconPrefixChanger;
        private CommandEnabledHandler commandEnabledHandler;
        private string homeTabName;
        private PptApi pptApi;
        private Resources resources;
        private Limitations limitations;

        public ObjectVisibilityHandler ObjectVisibilityHandler
        {
            get { return objectVisibilityHandler; }
            set { objectVisibilityHandler = value; }
        }

        public IconPrefixChanger IconPrefixChanger
        {
            get { return iconPrefixChanger; }
            set { iconPrefixChanger = value; }
        }

        public CommandEnabledHandler CommandEnabledHandler
        {
            // Created on the first read if nothing was assigned.
            get { return Utils.IsNull (commandEnabledHandler) ? (commandEnabledHandler = new CommandEnabledHandler(Container)) : commandEnabledHandler; }
            set { commandEnabledHandler = value; }
        }

        public string HomeTabName
        {
            get { return homeTabName; }
            set { homeTabName = value; }
        }

        [Inject]
        public PptApi PptApi
        {
            get { return pptApi; }
            set { pptApi = value; }
        }

        [Inject]
        public Resources Resources
        {
            get { return resources; }
            set { resources = value; }
        }

        [Inject]
        public Limitations Limitations
        {
            get { return limitations; }
            set { limitations = value; }
        }
    }
}
