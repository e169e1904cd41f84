/*
 * Represents the last builder step: a node with no children that holds an acceptance flag, the
 * output file path and two commands. The container's factory creates both commands in the
 * constructor, and they share state through this node and its FilePath object.
 */
using System;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using System.ComponentModel;
using CalvaTia.Builder.Commands;
using CalvaTia.SaveAndSend.Models;
using System.IO;
using MelmeTor;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Builder.Models
{
    public class BuilderNodeFinalization : BuilderNodeBase
    {
        private DocObj<string> _filePath;
        private DocObj<bool> _hasAccepted;
        private CommandBase _generatePptx;
        private CommandBase _chooseFile;

        public BuilderNodeFinalization(Container container, string title)
            : base(container, title, new TreeNode[0])
        {
            // Acceptance starts false for every new finalization node.
            HasAccepted = new DocObj<bool>(container, false);
            // FilePath must exist before the choose-file command is created below, because that
            // command is handed this same DocObj instance, while the generate command receives the
            // whole node.
            FilePath = new DocObj<string>(Container, Path.Combine(PresentationSaveUtils.DefaultDirectory(this.Container), CreateProposalName()));
            CommandBuilderGenerate = Container.Factory.Create<CommandBuilderGenerate>(Container, this);
            CommandBuilderChooseFile = Container.Factory.Create<CommandChooseFilePptx>(Container, FilePath);
        }

        public string CreateProposalName()
        {
            // The timestamp has second resolution, and hh is the 12-hour clock with no AM/PM
            // marker, so 14:05:09 gives 020509 as the time part.
            return "Proposal gen " + DateTime.Now.ToString("yyyyMMddhhmmss");
        }
        public DocObj<string> FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        public DocObj<bool> HasAccepted
        {
            get { return _hasAccepted; }
            set { _hasAccepted = value; }
        }
        public CommandBase CommandBuilderChooseFile
        {
            get { return _chooseFile; }
            set { _chooseFile = value; }
        }

        public CommandBase CommandBuilderGenerate
        {
            get { return _generatePptx; }
            set { _generatePptx = value; }
        }
    }
}
