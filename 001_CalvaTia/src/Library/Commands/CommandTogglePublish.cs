/*
 * Toggles the publish document for one publish mode. Before each execution that starts from the
 * unchecked state, the document's defaults are reset for this mode with no publish type.
 * SetDefaults is also called from CommandShowOrPublish when the toggle is already checked.
 */
namespace CalvaTia.Library.Commands
{
    using System;
    using Common.Commands;
    using CalvaTia.Library.Models;
    using MelmeTor.Model;

    public class CommandTogglePublish : CommandToggleComponent<PublishDocument>
    {
        private readonly PublishMode m_publishMode;

        public CommandTogglePublish(Container container, PublishMode publishMode)
            : base(container, new IconId(1580189951))
        {
            m_publishMode = publishMode;

            BeforeCommandExecuted += OnCommandTogglePublishBeforeCommandExecuted;
        }

        public void OnCommandTogglePublishBeforeCommandExecuted(object sender, EventArgs e)
        {
            if (!IsChecked) {
                SetDefaults();
            }
        }

        public virtual void SetDefaults()
        {
            Container.ComponentByType<PublishDocument>().SelectDefaultValues(null, PublishMode);
        }

        public PublishMode PublishMode
        {
            get
            {
                return m_publishMode;
            }
        }
    }
}
