/*
 * Serves as a base for components shown as documents in one pane of a window context, and tracks
 * whether that pane currently shows a view of the component's own runtime type. The constructor
 * hooks the matching pane's ActiveView and IsPaneVisible change events. Each event recomputes
 * visibility and calls OnNavigatedTo or OnNavigatedFrom, but only when IsNavigated flips. Without
 * a window context no events are hooked, so IsNavigated keeps its initial value.
 */
using System.ComponentModel;
using MelmeTor;
using MelmeTor.Model;
using MelmeTor.Application.Localization;
using MelmeTor.Application;
using CalvaTia.UiHub;
using CalvaTia.Common.Models;
using Component = MelmeTor.Model.Component;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.WindowManagement.Models
{
    public class ComponentDocument : Component
    {
        WindowContext context;
        DocObj<bool> isNavigated;
        PaneSize paneSize;
        DocObj<bool> isOpenWithNewPresentation;

        /// <summary>
        /// Defaults to the Big pane and a new flag holding false.
        /// </summary>
        public ComponentDocument(Container container, WindowContext context)
            : this(container, context, PaneSize.Big, new DocObj<bool>(container, false))
        {
        }

        public ComponentDocument(Container container, WindowContext context, PaneSize size, DocObj<bool> isOpenWithNewPresentation)
            : base(container)
        {
            Title = new DocObj<LocalizedText>(
                container,
                Texts.TitleFromType(GetType())
            );
            IsNavigated = new DocObj<bool>(container);

            // PaneSize is set before the subscriptions because PaneBySize uses it; a size with no
            // pane makes PaneBySize throw InvalidOperationException.
            this.PaneSize = size;
            if (context.IsNotNull())
            {
                this.WindowContext = context;
                this.WindowContext.PaneBySize(this.PaneSize).ActiveView.PropertyChanged +=
                    OnActiveViewChanged;

                this.WindowContext.PaneBySize(this.PaneSize).IsPaneVisible.PropertyChanged +=
                    OnPaneVisibilityChanged;
            }
            IsOpenWithNewPresentation = isOpenWithNewPresentation;
        }

        protected virtual void OnNavigatedTo()
        {
        }

        /// <summary>
        /// The default clears the UiHub display messages registered for this component's type;
        /// overrides should call base to keep that cleanup.
        /// </summary>
        protected virtual void OnNavigatedFrom()
        {
            Container.ComponentByType<UiHub.UiHub>().Display.RemoveMessageByView(GetType());
        }

        void OnActiveViewChanged(object a, PropertyChangedEventArgs b)
        {
            OnActiveViewChanged();
        }

        void OnPaneVisibilityChanged(object a, PropertyChangedEventArgs b)
        {
            OnActiveViewChanged();
        }

        /// <summary>
        /// Both pane events land here. Example: ActiveView becomes an instance of this type while
        /// the pane is visible, so shouldBeNavigated is true. If IsNavigated was false, it is set
        /// and OnNavigatedTo runs, and a later event with the same outcome does nothing.
        /// </summary>
        void OnActiveViewChanged()
        {
            var shouldBeNavigated = WindowContext.PaneBySize(PaneSize).IsViewVisible(this.GetType());
            if (shouldBeNavigated != IsNavigated.Value)
            {
                IsNavigated.Value = shouldBeNavigated;
                if (IsNavigated.Value)
                {
                    OnNavigatedTo();
                }
                else
                {
                    OnNavigatedFrom();
                }
            }
        }

        public WindowContext WindowContext
        {
            get { return context; }
            set { context = value; }
        }

        public DocObj<bool> IsNavigated
        {
            get { return isNavigated; }
            set { isNavigated = value; }
        }

        public PaneSize PaneSize
        {
            get { return paneSize; }
            set { paneSize = value; }
        }

        public DocObj<bool> IsOpenWithNewPresentation
        {
            get { return isOpenWithNewPresentation; }
            set { isOpenWithNewPresentation = value; }
        }
    }
}
