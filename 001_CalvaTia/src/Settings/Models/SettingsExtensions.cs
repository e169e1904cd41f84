/*
 * Extension methods on Settings that build the tree nodes of the settings view from a string id.
 * Each node's title and description are localization keys built from the id by IdToTitle and
 * IdToDescription. Most builders also store the id on the node, which All later uses to pick the
 * described nodes back out of the tree.
 */
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Settings.Models
{
    public static class SettingsExtensions
    {
        public static TreeNode CreateNode(this Settings settings, string id, bool expanded, params TreeNode[] children)
        {
            // Unlike most builders this sets no Id, so such group nodes are left out of All unless
            // an Id is set elsewhere.
            return new TreeNodeDescription(settings.Container, IdToTitle(id), IdToDescription(id), children)
            {
                IsExpanded = {Value = expanded},
            };
        }

        public static TreeNode CreateNodeWithManual(this Settings settings, string id, bool expanded, CommandHyperlink manualCommand, params TreeNode[] children)
        {
            // The cast holds because CreateNode always returns a TreeNodeDescription.
            var n = CreateNode(settings, id, expanded, children) as TreeNodeDescription;
            n.CommandShowManual = manualCommand;
            return n;
        }

        /// <summary>
        /// With nullable false the setting must be given a value to show.
        /// </summary>
        public static TreeNodeBool CreateBool(this Settings settings, string id, DocObj<bool> value, bool isRelevantForPaneRegister = false, bool nullable = true)
        {
            if (!nullable) ThrowUtils.ThrowIfNull<System.ArgumentNullException>(value, id);
            var node = settings.Container.Factory.Create<TreeNodeBool>(settings.Container, IdToTitle(id), IdToDescription(id), value);
            node.Id = id;
            // The value's Annotation is keyed by the same id as the node.
            node.Value.Annotation = new Annotation(id, string.Empty);
            node.IsRelevantForPaneRegister = isRelevantForPaneRegister;

            return node;
        }

        public static TreeNodeChooser CreateChooser(this Settings settings, string id, IChooser chooser)
        {
            // Defaults isShowingStrings to true.
            return CreateChooser(settings, id, chooser, true);
        }

        public static TreeNodeChooser CreateChooser(this Settings settings, string id, IChooser chooser, bool isShowingStrings)
        {
            var chooserSetting = settings.Container.Factory.Create<TreeNodeChooser>(settings.Container, IdToTitle(id), IdToDescription(id), chooser, isShowingStrings);
            chooserSetting.Id = id;
            chooserSetting.Chooser.Annotation = new Annotation(id, string.Empty);
            return chooserSetting;
        }

        public static TreeNodeString CreateString(this Settings settings, string id, DocObj<string> value)
        {
            return new TreeNodeString(settings.Container, IdToTitle(id), IdToDescription(id), value)
            {
                Id = id,
            };
        }

        public static TreeNodeString CreateEmail(this Settings settings, string id, DocObj<string> value, CommandBase commandCommit)
        {
            return new TreeNodeEmail(settings.Container, IdToTitle(id), IdToDescription(id), value, commandCommit)
            {
                Id = id,
            };
        }

        public static TreeNodeFolder CreateFolder(this Settings settings, string id, DocObj<string> value)
        {
            return new TreeNodeFolder(settings.Container, IdToTitle(id), IdToDescription(id), value)
            {
                Id = id,
            };
        }

        public static TreeNodeData CreateData(this Settings settings, string id, object data)
        {
            return new TreeNodeData(settings.Container, IdToTitle(id), IdToDescription(id), data)
            {
                Id = id,
            };
        }

        public static IEnumerable<TreeNodeDescription> All(this Settings settings)
        {
            // Only described nodes with a non-empty Id count; e.g. a node from CreateString is
            // included, while one from CreateNode is not.
            return settings.AllNodes().OfType<TreeNodeDescription>().Where(n => !string.IsNullOrEmpty(n.Id));
        }

        public static LocalizedText IdToTitle(string id)
        {
            // The key is w._4__SlideProof, then the id, then w.UnderscoreTitle; IdToDescription
            // differs only in its suffix, so both texts of one node share the id.
            return new LocalizedText(w._4__SlideProof + id + w.UnderscoreTitle);
        }

        public static LocalizedText IdToDescription(string id)
        {
            return new LocalizedText(w._4__SlideProof + id + w.UnderscoreDescription);
        }
    }
}
