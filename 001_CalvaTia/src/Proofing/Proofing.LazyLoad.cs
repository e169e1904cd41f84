/*
 * Produces the Proofing component's lazily loaded child component and settings tree. The child is
 * one ProofingDocument built from the window context. The settings are a single check node with a
 * help-manual command, holding a display subnode and the processor configurations for the rule
 * set.
 */
using System.Collections.Generic;
using CalvaTia.Common;
using CalvaTia.Proofing.Commands;
using CalvaTia.Proofing.Models;
using CalvaTia.Proofing.Rules;
using CalvaTia.Settings;
using CalvaTia.Settings.Models;
using CalvaTia.Support.Commands;
using CalvaTia.WindowManagement.Models;
using MelmeTor.Extensions;
using MelmeTor.Model;


namespace CalvaTia.Proofing
{
    /// <summary>
    /// Provides configuration options for proofing inside of the app.
    /// </summary>
    public partial class Proofing : Component
    {
        #region Overrides

        IEnumerable<Component> LoadChildrenLazy(object context)
        {
            // Throws InvalidCastException on enumeration if context is not a WindowContext.
            yield return Container.Factory.Create<ProofingDocument>(context, (WindowContext)context);
        }

        IEnumerable<TreeNode> LoadNodesLazy()
        {
            // The display node holds three choosers for grouping type, grouping level and
            // navigator visibility, plus two bools for shaded shapes and a read-only master.
            // ProcessorConfigs for RuleSet is its sibling, the last child of the check node.
            yield return Settings.CreateNodeWithManual(SETTING_CHECK, true, Container.Factory.Create<CommandShowManual>(Container,Strings.OPEN_PROOFING_HELP),
                    Settings.CreateNode(Strings.SETTINGS_DISPLAY_NAME, false, Settings.CreateChooser(Strings.GROUPING_TYPE, DefaultGroupingType),
                        Settings.CreateChooser(Strings.GROUPING_LEVEL, DefaultLevel),
                        Settings.CreateChooser(Strings.NAVIGATOR_VISIBILITY, NavigatorVisibility),
                        Settings.CreateBool(Strings.SHOW_SHADED_SHAPES, EnableColorShades),
             Settings.CreateBool(Strings.READ_ONLY_MASTER, IsReadOnlyMaster))                                 
                ,Container.Factory.Create<ProcessorConfigs>(Container, RuleSet));

        }
        #endregion //Overrides
    }
}
