/*
 * Wraps a PowerPoint Application as a container component and re-publishes its events to
 * subscribers. Init calls the attach routine, and Exit calls the detach routine before clearing
 * CtpFactory and Application. Every handler marshals its work through Execute.Call in WaitUI mode
 * and then raises the matching SmartWeakEvent. Handlers tied to selection first refresh
 * SelectedShapesCache, which raises SelectedShapesChange only when the set of selected shape ids
 * differs. The API region forwards queries for shapes, slides, text, views and layouts to
 * extension methods on Application, and undo grouping depends on PPTVersion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor.Model;
using CalvaTia.PptApi.Extensions;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using MelmeTor.UI.ViewManager;
using CalvaTia.Common.UI.Notifier;
using CalvaTia.PptApi.Events;
using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;
using TextRange = Microsoft.Office.Interop.PowerPoint.TextRange;
using CalvaTia.PptApi.Models;
using CalvaTia.StylePainter.Models;
using TextRange2 = Microsoft.Office.Core.TextRange2;
using MelmeTor;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace CalvaTia.PptApi
{
	public partial class PptApi : Component
	{
		#region Init

		/// <summary>
		/// Leaves Application null and fixes PPTVersion to VERSION_2016, so any API call that reads
		/// Application needs the property assigned first.
		/// </summary>
		public PptApi(Container container)
			: base(container)
		{
			SelectedShapesCache = new SelectedShapesCache();

			PPTVersion = PPTVersions.VERSION_2016;
		}
		/// <summary>
		/// Application is assigned before the version extractor runs, and this instance is then
		/// published as PowerPointFactory.Instance.
		/// </summary>
		public PptApi(Container container, Application application)
			: base(container)
		{
			Application = application;
			PPTVersion = Container.Factory.Create<Models.PptVersionExtractor>(Container).ExtractVersion();
			SelectedShapesCache = new SelectedShapesCache();
			PowerPointFactory.Instance = this;
		}

		public override void Init()
		{
			base.Init();
			// Attaching happens only after base initialisation has completed.
			ApplicationHandlersAttach();
		}
		public override void Exit()
		{
			base.Exit();
			// Application is cleared only after detaching, so the detach routine still has it
			// available.
			ApplicationHandlersDetach();
			CtpFactory = null;
			Application = null;
		}

		#endregion

		#region Handles subscription

		private void ApplicationHandlersAttach()
		{
			// WaitUI mode is the same mode every event handler below uses.
			Execute.Call(ApplicationHandlersAttachInsideUI, Execute.Mode.WaitUI);
		}
		private void ApplicationHandlersDetach()
		{
			Execute.Call(ApplicationHandlersDetachInsideUI, Execute.Mode.WaitUI);
		}

		#endregion

		#region Application event handlers

		private void Application_WindowActivateHandler(Presentation Pres, DocumentWindow Wn)
		{
			Execute.Call(() =>
			{

				// The incoming window is replaced by the presentation's first window, and that
				// window is what subscribers receive; PowerPoint collections are 1-based, so index
				// 1 is the first.
				Wn = Pres.Windows[1];

				// Attaching the presentation, rechecking the slide count and resetting the view UI
				// all happen before the event is raised, so subscribers see refreshed state.
				PresentationAttach(Pres);

				SlideExtensions.RecheckCount();

				Container.ComponentByType<ViewRegistry>().ResetUI();

				WindowActivateEvent.Raise(this, new EventWindowActivate(Pres, Wn));
			}
			, Execute.Mode.WaitUI);
		}
		private void Application_WindowDeactivateHandler(Presentation Pres, DocumentWindow Wn)
		{
			Execute.Call(() =>
			{
				Wn = Pres.Windows[1];

				// Deactivation calls Reset on the registry, where activation calls ResetUI.
				Container.ComponentByType<ViewRegistry>().Reset();

				WindowDeactivateEvent.Raise(this, new EventWindowDeactivate(Pres, Wn));
			}
		 , Execute.Mode.WaitUI);
		}
		private void Application_PresentationCloseHandler(Presentation Pres)
		{
			Execute.Call(() =>
			 {
				 // Views registered for CalloutModel are hidden before subscribers learn of the
				 // close.
				 Container.ComponentByType<ViewRegistry>().Hide(typeof(CalloutModel));
				 PresentationCloseEvent.Raise(this, new EventPresentationClose(Pres));
			 }
		 , Execute.Mode.WaitUI);
		}
		private void Application_PresentationNewSlideHandler(Slide Sld)
		{
			Execute.Call(() =>
			{
				PresentationNewSlideEvent.Raise(this, new EventPresentationNewSlide(Sld));
			}
		 , Execute.Mode.WaitUI);
		}
		private void Application_SlideSelectionChangedHandler(SlideRange SldRange)
		{
			Execute.Call(() =>
			{
				// The cache is refreshed before SlideSelectionChanged is raised; if the ids
				// changed, SelectedShapesChange receives an EventShapeAdded with a null argument.
				UpdateSelectedShapes(new EventShapeAdded(null));
				SlideSelectionChangedEvent.Raise(this, new EventSlideSelectionChanged(SldRange));
			},
				 Execute.Mode.WaitUI);
		}
		private void Application_PresentationSaveHandler(Presentation Pres)
		{
			Execute.Call(() =>
			{
				PresentationSaveEvent.Raise(this, new EventPresentationSave(Pres));
			}
		 , Execute.Mode.WaitUI);
		}
		private void Application_WindowSelectionChangeHandler(Selection Sel)
		{
			Execute.Call(() =>
			{
				UpdateSelectedShapes(new EventShapeAdded(null));
				WindowSelectionChangeEvent.Raise(this, new EventWindowSelectionChange(Sel));
			}
		 , Execute.Mode.WaitUI);
		}
		private void Application_PresentationPrintHandler(Presentation Pres)
		{
			Execute.Call(() =>
			{
				PresentationPrintEvent.Raise(this, new EventPresentationPrint(Pres));
			}
		 , Execute.Mode.WaitUI);
		}

		#endregion

		#region API

		public void NotifyApplicationWindowSelectionChange()
		{
			// Lets callers run the window-selection path on demand, using the active window's
			// current selection as the event argument.
			Application_WindowSelectionChangeHandler(Application.ActiveWindow.Selection);
		}
		public virtual void ExecuteMso(string msoId)
		{
			Application.CommandBars.ExecuteMso(msoId);
		}
		public virtual void DeleteShape(Shape shape)
		{
			// The shape is deleted first, so the cache refresh reads a selection that no longer
			// contains it.
			shape.Delete();
			Execute.Call(() =>
				{
						UpdateSelectedShapes(new EventShapeDeleted(null));
				}
			 , Execute.Mode.WaitUI);

		}

		public virtual void StartUndo(string caption)
		{
			// Undo entries are grouped only from 2010 on; with PPTVersion VERSION_2007 ("12"), the
			// check against "14" fails and the call does nothing.
			if (PPTVersion >= PPTVersions.VERSION_2010)
			{
				Application.StartNewUndoEntry();
				Application.ActivePresentation.SetUndoText(caption);
			}
		}
		public virtual void Undo()
		{
			// Undo is triggered as a ribbon command, by its MsoIds id, rather than through an
			// object-model call.
			ExecuteMso(MsoIds.Undo);
		}
		public virtual IEnumerable<Shape> SelectedShapes()
		{
			// ToArray takes the selection at call time, so the caller gets a fixed list rather
			// than a sequence evaluated later.
			return Application.SelectedShapes().ToArray();
		}
		public virtual IEnumerable<Shape> AllSlideShapes()
		{
			return Application.ActivePresentation.AllSlideShapes();
		}
		public virtual IEnumerable<Shape> AllSlideMasterShapes()
		{
			return Application.ActivePresentation.AllSlideMasterShapes();
		}
		public virtual IEnumerable<TextFrame2> SelectedTextFrame2s()
		{
			return Application.SelectedTextFrame2s();
		}
		public virtual TextRange SelectedTextRange()
		{
			return Application.SelectedTextRange();
		}
		public virtual TextRange2 SelectedTextRange2()
		{
			return Application.SelectedTextRange2();
		}
		public virtual IEnumerable<Slide> SelectedSlides()
		{
			// Cast is lazy: the slide range is read here, but its items are enumerated only when
			// the caller iterates.
			return Application.ActiveWindow.Selection.SlideRange.Cast<Slide>();
		}
		public virtual Shapes ActiveViewShapes(bool activateSlidePane = false)
		{
			return SelectedView(activateSlidePane).Shapes();
		}

		public virtual Slide SelectedSlide(bool activateSlidePane = false)
		{
			// Returns null when the view holds something other than a Slide, such as a master, or
			// when there is no window.
			return SelectedView(activateSlidePane) as Slide;
		}
		public virtual Master SelectedMaster(bool activateSlidePane = false)
		{
			return SelectedView(activateSlidePane) as Master;
		}
		/// <summary>
		/// Any exception while reading ActiveWindow is swallowed and leaves window null, so with no
		/// usable window the result is null instead of an error.
		/// </summary>
		public virtual object SelectedView(bool activateSlidePane = false)
		{
			DocumentWindow window = null;
			try
			{
				window = Application.ActiveWindow;
			}
			catch { }
			if (window.IsNotNull())
				return window.SelectedSlide(activateSlidePane);
			return null;
		}

		public virtual bool IsSlideView()
		{
			return Application.IsSlideViewActive();
		}
		public virtual CustomLayout SelectedLayout()
		{
			DocumentWindow window = null;
			try
			{
				window = Application.ActiveWindow;
			}
			catch { }
			if (window.IsNotNull())
			{
				// View.Slide is typed as object and may hold a slide or a layout; a null value
				// ends the lookup with null.
				object slide = window.View.Slide;
				if (!slide.IsNotNull()) return null;
				// A view on a layout (master view) shows the layout itself.
				if (slide is CustomLayout) return (CustomLayout)slide;
				// Else the layout is looked up by the name of the slide's custom layout, read through
				// dynamic binding because View.Slide is typed as object.
				return Application.ActivePresentation.Layout((string)slide.ToDynamic().CustomLayout.Name);
			}
			return null;
		}

		#endregion

		#region Props

		/// <summary>
		/// Cleared on Exit together with Application.
		/// </summary>
		public ICTPFactory CtpFactory { get; set; }
		public Application Application { get; set; }
		/// <summary>
		/// Set once by a constructor and compared against PPTVersions values, as StartUndo does.
		/// </summary>
		public MelmeTor.Application.Deployment.Version PPTVersion { get; set; }
		#endregion

		#region Shapes cache

		/// <summary>
		/// Обновляет кэш по id выделенных шейпов. Если состав выделенных шейпов изменился -
		/// срабатывает событие SelectedShapesChange
		///  </summary>
		public virtual void UpdateSelectedShapes(EventBase e)
		{
			// The cache compares the current selection ids with its previous snapshot; selecting
			// the same shapes again leaves SelectedShapesIdsChanged false, and no event is raised.
			SelectedShapesCache.UpdateCache(Application);
			if (SelectedShapesCache.SelectedShapesIdsChanged)
				SelectedShapesChangeEvent.Raise(this, e);
		}
		/// <summary>
		/// Аддон для проверки состава выделенных в приложении шейпов
		/// </summary>
		public SelectedShapesCache SelectedShapesCache
		{
			get;
			set;
		}

		#endregion

		#region Events

		/// <summary>
		/// Each public event below forwards add and remove to its SmartWeakEvent field, and the
		/// handlers raise through that field.
		/// </summary>
		SmartWeakEvent<EventHandler<EventShapeDeleted>> ShapeDeletedEvent = new SmartWeakEvent<EventHandler<EventShapeDeleted>>();
		public event EventHandler<EventShapeDeleted> ShapeDeleted
		{
			add
			{
				ShapeDeletedEvent.Add(value);
			}
			remove
			{
				ShapeDeletedEvent.Remove(value);
			}
		}

		SmartWeakEvent<EventHandler<EventWindowActivate>> WindowActivateEvent = new SmartWeakEvent<EventHandler<EventWindowActivate>>();
		public event EventHandler<EventWindowActivate> WindowActivate
		{
			add
			{
				WindowActivateEvent.Add(value);
			}
			remove
			{
				WindowActivateEvent.Remove(value);
			}
		}

		SmartWeakEvent<EventHandler<EventWindowDeactivate>> WindowDeactivateEvent = new SmartWeakEvent<EventHandler<EventWindowDeactivate>>();
		public event EventHandler<EventWindowDeactivate> WindowDeactivate
		{
			add
			{
				WindowDeactivateEvent.Add(value);
			}
			remove
			{
				WindowDeactivateEvent.Remove(value);
			}
		}

		SmartWeakEvent<EventHandler<EventPresentationClose>> PresentationCloseEvent = new SmartWeakEvent<EventHandler<EventPresentationClose>>();
		public event EventHandler<EventPresentationClose> PresentationClose
		{
			add
			{
				PresentationCloseEvent.Add(value);
			}
			remove
			{
				PresentationCloseEvent.Remove(value);
			}
		}

		SmartWeakEvent<EventHandler<EventPresentationNewSlide>> PresentationNewSlideEvent = new SmartWeakEvent<EventHandler<EventPresentationNewSlide>>();
		public event EventHandler<EventPresentationNewSlide> PresentationNewSlide
		{
			add
			{
				PresentationNewSlideEvent.Add(value);
			}
			remove
			{
				PresentationNewSlideEvent.Remove(value);
			}
		}

		SmartWeakEvent<EventHandler<EventSlideSelectionChanged>> SlideSelectionChangedEvent = new SmartWeakEvent<EventHandler<EventSlideSelectionChanged>>();
		public event EventHandler<EventSlideSelectionChanged> SlideSelectionChanged
		{
			add
			{
				SlideSelectionChangedEvent.Add(value);
			}
			remove
			{
				SlideSelectionChangedEvent.Remove(value);
			}
		}

		SmartWeakEvent<EventHandler<EventWindowSelectionChange>> WindowSelectionChangeEvent = new SmartWeakEvent<EventHandler<EventWindowSelectionChange>>();
		public event EventHandler<EventWindowSelectionChange> WindowSelectionChange
		{
			add
			{
				WindowSelectionChangeEvent.Add(value);
			}
			remove
			{
				WindowSelectionChangeEvent.Remove(value);
			}
		}

		/// <summary>
		/// Uses plain EventHandler, so subscribers receive whichever EventBase was passed to
		/// UpdateSelectedShapes: EventShapeAdded or EventShapeDeleted, each with a null argument
		/// here.
		/// </summary>
		SmartWeakEvent<EventHandler> SelectedShapesChangeEvent = new SmartWeakEvent<EventHandler>();
		public event EventHandler SelectedShapesChange
		{
			add
			{
				SelectedShapesChangeEvent.Add(value);
			}
			remove
			{
				SelectedShapesChangeEvent.Remove(value);
			}
		}

		/// <summary>
		/// Raised from the print handler with the printed presentation.
		/// </summary>
		SmartWeakEvent<EventHandler<EventPresentationPrint>> PresentationPrintEvent = new SmartWeakEvent<EventHandler<EventPresentationPrint>>();
		public event EventHandler<EventPresentationPrint> PresentationPrint
		{
			add
			{
				PresentationPrintEvent.Add(value);
			}
			remove
			{
				PresentationPrintEvent.Remove(value);
			}
		}

		/// <summary>
		/// Raised from the save handler with the saved presentation.
		/// </summary>
		SmartWeakEvent<EventHandler<EventPresentationSave>> PresentationSaveEvent = new SmartWeakEvent<EventHandler<EventPresentationSave>>();
		public event EventHandler<EventPresentationSave> PresentationSave
		{
			add
			{
				PresentationSaveEvent.Add(value);
			}
			remove
			{
				PresentationSaveEvent.Remove(value);
			}
		}
		#endregion
	}
}
