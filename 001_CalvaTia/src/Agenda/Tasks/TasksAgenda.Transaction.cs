/*
 * A task that, when processed, adds its Delta to the TransactionCounter of the container's Agenda
 * component.
 */
using MelmeTor.Model;
using MelmeTor.Threading;
using static MelmeTor.Threading.Tasks;

namespace CalvaTia.Agenda.Tasks
{
    public class TasksAgenda
    {
        public class Transaction : TaskBase
        {
            #region Constructor

            public Transaction(Container container, int delta)
                : base(container)
            {
                Delta = delta;
            }

            #endregion

            #region Properties

            public int Delta { get; set; }

            #endregion


            #region Methods

            public override bool Process()
            {
                // The component is looked up on every call, so Delta goes to whatever Agenda the
                // container holds at that moment.
                Container.ComponentByType<Agenda>().TransactionCounter.Value += Delta;
                return false;
            }

            #endregion
        }
    }
}
