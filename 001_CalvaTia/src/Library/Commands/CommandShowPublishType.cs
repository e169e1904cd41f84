/*
 * Shows the publish document preset for one publish type: before the base command runs, the
 * document's default values are selected for that type in whole-presentation mode. The title text
 * is "CommandShowPublish" followed by the type's name after StripBegin with "CommandPublish".
 */
namespace CalvaTia.Library.Commands
{
    using System;
    using Common.Commands;
    using CalvaTia.Library.Models;
    using MelmeTor.Application.Localization;
    using MelmeTor.Extensions;
    using MelmeTor.Model;
    using MelmeTor.Model.Commands;

    public class CommandShowPublishType : CommandShowComponent<PublishDocument>
    {
        private System.Type m_publishType;

        public CommandShowPublishType(Container container, System.Type publishType, IconId iconId)
            : base(container, new LocalizedText("CommandShowPublish" + publishType.Name.StripBegin("CommandPublish")), iconId)
        {
            PublishType = publishType;

            // Registered in the constructor, so the defaults are set before the base execution
            // runs.
            BeforeCommandExecuted += OnBeforeCommandExecuted;
        }

        public System.Type PublishType
        {
            get
            {
                return m_publishType;
            }

            set
            {
                m_publishType = value;
            }
        }

        public void OnBeforeCommandExecuted(object sender, EventArgs e)
        {
            Container.ComponentByType<PublishDocument>().SelectDefaultValues(PublishType, PublishMode.Presentation);
        }
    }
}
