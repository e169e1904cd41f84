/*
 * Deletes every design of the window's presentation that no slide uses, optionally reporting the
 * outcome first. Unused designs are collected in one pass and deleted in a second, so the Designs
 * collection is not changed while it is enumerated. When IsShowingMessages is on, which the
 * constructor sets, a message with the count is shown and the document's design chooser is
 * refreshed after deletion.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using CalvaTia.Common.Models;
using CalvaTia.TemplateChanger.Models;
using CalvaTia.UiHub;
using MelmeTor.Application.Localization;
using MelmeTor.Application.Messages;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.TemplateChanger.Commands
{
    public class CommandFinalize : CommandCustomBase
    {
        private TemplateChangerDocument document;
        private bool isShowingMessages;

        public CommandFinalize(Container container, TemplateChangerDocument document) : base(container)
        {
            TemplateChangerDocument = document;
            IsShowingMessages = true;
        }

        protected override void ExecuteCore(object value)
        {
            var designsToDelete = new List<Design>();
            Presentation target = TemplateChangerDocument.WindowContext.Presentation;

            foreach (Microsoft.Office.Interop.PowerPoint.Design design in target.Designs)
            {
                // A design is unused when None finds no slide whose Design is this one.
                if (target.Slides.ToEnumerable<Slide>(false).None(location => location.Design == design))
                {
                    designsToDelete.Add(design);
                }
            }

            if (IsShowingMessages)
            {
                // The message is added before anything is deleted, using the count collected
                // above.
                DisplayMessages(designsToDelete.Count);
            }

            foreach (Design info in designsToDelete)
            {
				info.Delete();
            }

            if (IsShowingMessages)
            {
                TemplateChangerDocument.Design.Update();
            }
        }

        void DisplayMessages(int designsToDeleteCount)
        {
            // A count of zero picks the failed title and text. Otherwise it uses the default title
            // and a formatted text carrying the count, for example 3 for three removed designs.
            // Text keys are built from this class name.
            Container.ComponentByType<UiHub.UiHub>().Display.AddMessage(new TextMessage(Container, Icons.None, designsToDeleteCount == 0 ? new LocalizedText(GetType().Name + ".ResultTitleFailed") : ExceptionGuardCatchAndShowMessage.DEFAULT_TITLE, designsToDeleteCount == 0 ? new LocalizedText(GetType().Name + ".ResultMessageFailed") : new LocalizedTextFormatted(GetType().Name + ".ResultMessageSucceessful", new object[] { designsToDeleteCount }), typeof(CommandFinalize), typeof(TemplateChangerDocument), null));
        }

        public TemplateChangerDocument TemplateChangerDocument
        {
            get { return document; }
            set { document = value; }
        }

        public bool IsShowingMessages
        {
            get { return isShowingMessages; }
            set { isShowingMessages = value; }
        }
    }
}
