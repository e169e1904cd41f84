/*
 * Base for builders that turn a warning into a fix command. Callers pass an
 * ICommandBuilderContext, and the public Command casts it to the nested Context and hands it to
 * the subclass's protected Command. Context bundles the container, the warning and a factory that
 * makes a fix task from a value.
 */
namespace CalvaTia.Proofing.Rules
{
    using CalvaTia.Common.Interfaces;
    using CalvaTia.Proofing.Nodes;
    using MelmeTor;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;

    public abstract class FixCommandBuilderBase : MelmeTor.Model.Base, ICommandBuilder
    {
        public FixCommandBuilderBase(Container container)
            : base(container)
        {
        }

        public class Context : ICommandBuilderContext
        {
            private Container container;
            private WarningNode warning;
            /// <summary>
            /// Subclasses call this with the value the fix should apply, such as a color, a color
            /// pair or the builder itself, to get the ITask that performs it.
            /// </summary>
            private System.Func<object, CalvaTia.Common.Interfaces.ITask> createFixTask;

            public Context(Container container, WarningNode warning, System.Func<object, ITask> createFixTask)
            {
                this.container = container;
                this.warning = warning;
                this.createFixTask = createFixTask;
            }

            public Container Container
            {
                get
                {
                    return container;
                }
            }

            public WarningNode Warning
            {
                get
                {
                    return warning;
                }
            }

            public System.Func<object, ITask> CreateFixTask
            {
                get
                {
                    return createFixTask;
                }
            }
        }

        protected abstract CommandBase Command(Context context);

        public CommandBase Command(ICommandBuilderContext context)
        {
            // If the context is not a Context, the as cast yields null and that null is what the
            // subclass receives.
            return this.Command(context as Context);
        }
    }
}
