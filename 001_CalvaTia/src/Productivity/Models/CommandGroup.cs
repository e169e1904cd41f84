using System;
using System.Collections.Generic;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.Productivity.Models {
    /// <summary>
    /// A group of Script Commands associated with an Addin.
    /// </summary>
    public partial class CommandGroup : AnnotatedModelBase, IEquatable<CommandGroup> {
        private CommandCollection _commands;
        private DocObjChooser<GroupVisibility> _groupVisibility;

        /// <summary>
        /// Creates a <see cref="CommandGroup"/>.
        /// </summary>
        public CommandGroup() { }

        /// <summary>
        /// Creates a <see cref="CommandGroup"/>.
        /// </summary>
        public CommandGroup(Container container, string title,
            IEnumerable<CommandBase> commands)
            : this(container, title, commands, Models.GroupVisibility.Pane) {
        }

        /// <summary>
        /// Creates a <see cref="CommandGroup"/>.
        /// </summary>
        public CommandGroup(Container container, string title,
            IEnumerable<CommandBase> commands,
            GroupVisibility visibility)
            : base(container) {
            // The title combines the script-group header with the given title.
            this.Annotation = new Annotation {
                Title = new LocalizedText(string.Format(
                    "Prodiuctivity Command Group {0} {1}",
                    Resources.Headers.ScriptGroup, title
                ))
            };
            this.Commands = new CommandCollection(commands);
            // The preference is keyed by the title's Id, so the annotation must be assigned above
            // before this call.
            this.GroupVisibility = DocFactory.CreatePrefEnumChooser(
                this.Container, this.Annotation.Title.Id, visibility
            );
        }

        #region Overrides & Reflexives

        /// <inheritdoc />
        public override string ToString() {
            return this.Annotation.Title.ToString();
        }

        /// <inheritdoc />
        public override bool Equals(object obj) {
            // Null or a non-CommandGroup object becomes null here, so the result is false.
            return Equals(obj as CommandGroup);
        }

        /// <inheritdoc />
        public override int GetHashCode() {
            // This stays consistent with Equals because groups that compare equal have also passed
            // base.Equals.
            return base.GetHashCode();
        }

        /// <inheritdoc />
        public bool Equals(CommandGroup other) {
            // A null other gives false. Matching titles alone are not enough, because the base
            // comparison must also succeed.
            return Utils.IsNotNull(other) && base.Equals(other) &&
                   Utils.AreEqual(this.Annotation.Title, other.Annotation.Title);
        }

        #endregion

        /// <summary>
        /// The script commands of this group.
        /// </summary>
        public CommandCollection Commands {
            // This is null for groups built with the parameterless constructor.
            get { return _commands; }
            set { _commands = value; }
        }

        /// <summary>
        /// The visibility mode of the scripts of this group.
        /// </summary>
        public DocObjChooser<GroupVisibility> GroupVisibility {
            get { return _groupVisibility; }
            set { _groupVisibility = value; }
        }
    }
}
