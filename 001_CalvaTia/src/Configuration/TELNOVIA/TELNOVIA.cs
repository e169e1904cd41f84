/*
 * Sets up a configuration with its own pane title, preferences, help text, an added ribbon tab and
 * licensing behaviour, and ties the visibility of ribbon groups to a stored preference. The
 * constructor only queues configurators. AfterInit then registers the visibility rule with the
 * ribbon. The two trial configurators call HasOnlineLicense to decide whether to change their
 * commands.
 */
using CalvaTia.Configuration.Configurators;
using CalvaTia.Ribbon.Interfaces;
using CalvaTia.Ribbon.Models;
using CalvaTia.Ribbon.Modifiers;
using MelmeTor;
using MelmeTor.Application.Deployment;
using MelmeTor.Model;
using MelmeTor.Model.Configurators;

namespace CalvaTia.Configuration.TELNOVIA
{
    public class TELNOVIA : Configuration
    {
        private DocObj<bool> isShowingBuilderRibbon;

        public TELNOVIA(Container container) : base(container)
        {
            // Created before the items so that AfterInit has a preference object to register. The
            // value false is passed for when no stored value exists.
            IsShowingBuilderRibbon = DocFactory.CreatePref(container, PREFERENCE_IS_SHOWING_BUILDER_RIBBON, false);
            Items.AddRange(new IConfigurator[]
                           {
                               new SetPaneTitle(PANE_TITLE),
                               new SetPreference<string>(container, Configuration.PREFERENCE_CONFIGURATION, GetType().Name),
                               new SetPreference<bool>(container, Analytics.Analytics.PREFERENCE_ANALYTICS_ENABLED, true),
                               new SetPreference<string>(container, "RibbonStyle", RibbonStyle.Complete.ToString()),
                               new SetPreferenceUnsubscribe(container),
                               new SetText("Need help?", "Request license or ask for help at:"),
                               new AddRibbonModifier(new IRibbonModifier[] { new RibbonModifierAddTab(LoadRibbon<TELNOVIA>) }),
                               new ForceRegistrationWithBuiltInEmail(),
                               new ForceOnlineLicense(),
                               new TELNOVIAModelTrialExpiredConfigurator(),
                               new TELNOVIAMessageTrialConfigurator(),
                               new AdditionalResourcesConfigurator("https://share.ixdavel.com/sites/POWERPOINTBUILDER/External/Additional resources TELNOVIA.txt")
                           });
        }

        public static readonly string PANE_TITLE = "EY Slide Toolbox";
        public static readonly string PREFERENCE_IS_SHOWING_BUILDER_RIBBON = "IsShowingBuilderRibbon";

        public override void AfterInit(Session e)
        {
            base.AfterInit(e);
            // Group elements are mapped to IsBuilderRibbonVisible, which reads the preference each
            // time the handler asks.
            Container.ComponentByType<Ribbon.Ribbon>().ObjectVisibilityHandler.RegisterObjectVisibility(new ObjectVisibilityHandler.ObjectVisibilityMapEntry("group", IsShowingBuilderRibbon, IsBuilderRibbonVisible));
        }

        public static bool HasOnlineLicense(Container container)
        {
            var limitations = container.ComponentByType<Limitations.Limitations>();
            // Returns false when no serial is set, so IsOnlineLicense is read only on a non-null
            // serial.
            return Utils.IsNotNull(limitations.Serial.Value) && limitations.Serial.Value.IsOnlineLicense;
        }

        public DocObj<bool> IsShowingBuilderRibbon
        {
            get { return isShowingBuilderRibbon; }
            set { isShowingBuilderRibbon = value; }
        }

        private bool IsBuilderRibbonVisible()
        {
            return IsShowingBuilderRibbon.Value;
        }
    }
}
