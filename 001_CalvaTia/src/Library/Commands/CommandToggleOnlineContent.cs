/*
 * Switches online content providers on and off by reading and writing the library's
 * ContentProviders.IsEnabled flag. Switching on also queues a StartSearchJob for the library on
 * its search job queue; switching off only clears the flag.
 */
namespace CalvaTia.Library.Commands
{
    using Jobs;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;

    public class CommandToggleOnlineContent : CommandCustomOnOff
    {
        private CalvaTia.Library.Library m_library;

        public CommandToggleOnlineContent(Container container) : base(container, new IconId(1580191315))
        {
            // Fills the injected Library property, which both GetIsChecked and SetIsChecked need.
            Container.ResolveDependencies(this);
        }

        protected override bool GetIsChecked()
        {
            return Library.ContentProviders.IsEnabled.Value;
        }

        protected override void SetIsChecked(bool value)
        {
            Library.ContentProviders.IsEnabled.Value = value;

            if (value) {
                Library.SearchJobQueue.Enqueue(Container.Factory.Create<StartSearchJob>(Library));
            }
        }

        [Inject]
        public CalvaTia.Library.Library Library
        {
            get
            {
                return m_library;
            }

            set
            {
                m_library = value;
            }
        }
    }
}
