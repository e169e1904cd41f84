/*
 * Base for the steps that decide what happens to the presentation file when publishing. Process
 * runs the subclass's ProcessCore only when Library has an online, non-nested LibraryPath;
 * otherwise it returns the given FileInfo untouched. While working, subclasses use Save, Document
 * (the PublishDocument that holds the target tree) and PathConverter.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using CalvaTia.Common.Models;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.IO;
using MelmeTor.Model;
using Presentation = Microsoft.Office.Interop.PowerPoint.Presentation;


namespace CalvaTia.Library.Models
{
    public abstract class PublishFileActionBase : AnnotatedModelBase
    {
        NetworkPathConverter pathConverter;

        public PublishFileActionBase(Container container) : base(container)
        {
            PathConverter = container.Factory.Create<NetworkPathConverter>(container);
            var annotation = new Annotation();
            // GetType() returns the concrete subclass, so each action gets its own title,
            // description and tooltip.
            annotation.Title = Texts.TitleFromType(GetType());
            annotation.Description = Texts.DescriptionFromType(GetType());
            annotation.ToolTip = Texts.ToolTipFromType(GetType());
            Annotation = annotation;
        }

        public virtual FileInfo Process(Presentation presentation, FileInfo fileInfo)
        {
            // Without a default library path, even a null fileInfo is returned as it is.
            return DefaultLibraryPath().IsNotNull() ? ProcessCore(presentation, fileInfo) : fileInfo;
        }

        protected abstract FileInfo ProcessCore(Presentation presentation, FileInfo fileInfo);

        protected Presentation Save(Presentation presentation)
        {
            // Presentations with no file on disk (never saved) or opened read-only are skipped and
            // returned unsaved.
            if (File.Exists(presentation.FullName) && presentation.ReadOnly == MsoTriState.msoFalse)
            {
                Container.SuppressCheckReminder();
                try
                {
                    presentation.Save();
                }
                catch (Exception exception)
                {
                    // Any save failure is rethrown with a localized message, with the original
                    // kept as the inner exception.
                    throw new Exception(new LocalizedText(Locales.PresentationCurrentlyEdited).ToString(), exception);
                }
            }
            return presentation;
        }

        protected PublishDocument Document
        {
            // The document is looked up from the container on every access rather than stored.
            get { return Container.ComponentByType<PublishDocument>(); }
        }

        protected LibraryPath DefaultLibraryPath()
        {
            return Library.Paths.ChildrenOfType<LibraryPath>().FirstOrDefault(path => path.IsOnlineAndNotNested());
        }

        protected Library Library
        {
            get { return Container.ComponentByType<Library>(); }
        }

        protected NetworkPathConverter PathConverter
        {
            get { return pathConverter; }
            set { pathConverter = value; }
        }
    }
}
