/*
 * Wires up usage analytics. The constructor builds one observer per IObservedType class. Once
 * InitHandlers runs, each object the container's factory creates goes to the first observer whose
 * type it matches, and that observer hooks the object's events and reports through Track.
 * Identify, Alias and Track only forward to Queue, so nothing is sent until an Init overload sets
 * it or after Exit clears it. Init(writeKey, ...) must therefore run before AfterInit for the
 * startup events to go out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Application.Analytics;
using MelmeTor.Application.Deployment;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Patterns;
using MelmeTor.Serialization.Xml;
using CalvaTia.PptApi.Events;

namespace CalvaTia.Analytics {
	public partial class Analytics : Component, IAnalytics {
		/// <summary>
		/// Used three ways: as the preference key, as the settings checkbox key and, through
		/// Create, as the event name application_PREFERENCE_ANALYTICS_ENABLED.
		/// </summary>
		public static readonly string PREFERENCE_ANALYTICS_ENABLED = "PREFERENCE_ANALYTICS_ENABLED";

		public Analytics(Container container) : base(container) {
			// Preference-backed flag that defaults to true; Init hands it to the SegmentIO queue
			// and to the exception logger.
			AnalyticsEnabled = DocFactory.CreatePref(container, PREFERENCE_ANALYTICS_ENABLED, true);
			// Not stored as a preference; OnPptWindowActivate recomputes it each time a PowerPoint
			// window activates.
			IsDemoPresentation = new DocObj<bool>(container);
			// Observers are ordered deepest subclass first, so the first match for a created
			// object is its most specific observer. One derived from CommandBase sorts ahead of
			// the CommandBase observer itself. The interface list is read without loading each type's
			// fields, so types that hold WPF fields are passed over where WPF cannot load (Mono).
			Types = Singleton<ClassLoader>.Instance.Types
					.Where(x => x.IsClass && !x.IsAbstract && x.GetInterfaces().Contains(typeof(IObservedType)))
					.Select(InstanceOfType)
					.OrderByDescending(x => x.Type.SuperclassChain().Count())
					.ToArray();
		}

		#region Execute
		public override void Init() {
			base.Init();

			InitHandlers();
		}

		/// <summary>
		/// Tags exception reports with the PowerPoint version, then sends the identify event and
		/// application_active; both sends do nothing if Queue is still null.
		/// </summary>
		public override void AfterInit(Session e) {
			ExceptionAnalytics.SetCustomProperties(new Dictionary<string, string>() {
				{"PowerPoint version", PptApi.PPTVersion + ""}
			});
			Identify(AnalyticsEventFactory.CreateIdentify(Container, this));
			Track(AnalyticsEventFactory.CreateActive(Container));
			base.AfterInit(e);
		}

		/// <summary>
		/// Handlers are detached first, and clearing Queue then turns any later Identify, Alias or
		/// Track call into a no-op.
		/// </summary>
		public override void Exit() {
			ExitHandlers();
			if (Utils.IsNotNull(ExceptionAnalytics)) {
				ExceptionAnalytics.Exit();
			}
			Queue = null;
			base.Exit();
		}

		public void InitHandlers() {
			AnalyticsEnabled.PropertyChanged += OnAnalyticsEnabledPropertyChanged;
			PptApi.WindowActivate += OnPptWindowActivate;
			Container.Factory.ObjectCreated += OnObjectCreated;
		}

		public void ExitHandlers() {
			Container.Factory.ObjectCreated -= OnObjectCreated;
			PptApi.WindowActivate -= OnPptWindowActivate;
			AnalyticsEnabled.PropertyChanged -= OnAnalyticsEnabledPropertyChanged;
		}

		public void Init(string writeKey, bool attachExceptionLogger) {
			Init(attachExceptionLogger, new SegmentIO(Container, AnalyticsEnabled, writeKey, AnalyticsUserId.Id(Container)));
		}

		/// <summary>
		/// Queue can be any IAnalytics, not only SegmentIO; the exception logger is created only on
		/// request, which is why Exit checks it for null.
		/// </summary>
		public void Init(bool attachExceptionLogger, IAnalytics queue) {
			Queue = queue;
			if (attachExceptionLogger) {
				ExceptionAnalytics = new ExceptionAnalytics(Container);
				ExceptionAnalytics.Init(AnalyticsEnabled);
			}
		}

		public override IEnumerable<TreeNode> CreateSettings() {
			return new CheckboxNode(PREFERENCE_ANALYTICS_ENABLED, AnalyticsEnabled) {
				Order = -2
			}.ToScalarEnumerable();
		}

		/// <summary>
		/// Reports changes to the setting itself. The event is the only one here built with force
		/// set, and its value is "True" or "False" from bool.ToString.
		/// </summary>
		public void OnAnalyticsEnabledPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			//Prevent unwanted events on startup.
			if (Utils.IsNull(Queue)) {
				return;
			}

			if (e.PropertyName == DocObjConsts.PROPERTY_NAME_VALUE) {
				Track(AnalyticsEventFactory.Create(PREFERENCE_ANALYTICS_ENABLED, new Dictionary<string, string>() {
					{"value", AnalyticsEnabled.Value + ""}
				}, true));
			}
		}

		/// <summary>
		/// Runs for every object the factory creates; an object that matches no observed type is
		/// ignored.
		/// </summary>
		public void OnObjectCreated(object sender, ObjectCreatedEventArgs e) {
			IObservedType observer = Types.FirstOrDefault(x => x.Type.IsInstanceOfType(e.Object));
			if (Utils.IsNotNull(observer)) {
				observer.ObjectCreated(e.Object);
			}
		}

		public void OnPptWindowActivate(object sender, EventWindowActivate e) {
			Execute.Call(() => {
				IsDemoPresentation.Value = Support.IsDefaultTutorialPresentation();
			}, Execute.Mode.Catch);
		}

		public virtual void Identify(AnalyticsEvent e) {
			if (Utils.IsNull(Queue)) {
				return;
			}

			Queue.Identify(e);
		}

		public virtual void Alias(string previousId) {
			if (Utils.IsNull(Queue)) {
				return;
			}

			Queue.Alias(previousId);
		}

		/// <summary>
		/// Changes the caller's event: the source property goes into that event's own dictionary
		/// before it is queued.
		/// </summary>
		public virtual void Track(AnalyticsEvent e) {
			if (Utils.IsNull(Queue)) {
				return;
			}

			//Mark events sent from the demo presentation.
			if (Utils.IsNotNull(e.Properties) && e.Properties.Any() && IsDemoPresentation.Value) {
				// Events with null or empty Properties, such as those built by Create(name), are
				// never tagged, even in the demo.
				e.Properties["source"] = "DEMO";
			}

			Queue.Track(e);
		}
		#endregion
		#region Properties
		/// <summary>The Calvatia PowerPoint Api.</summary>
		[Inject]
		public PptApi.PptApi PptApi { get; set; }

		[Inject]
		public Support.Support Support { get; set; }

		[Inject]
		public Settings.Settings Settings { get; set; }
		#endregion
		#region Fields
		/// <summary>All Analytics observers.</summary>
		public IEnumerable<IObservedType> Types { get; set; }

		/// <summary>Enabled doc object.</summary>
		public DocObj<bool> AnalyticsEnabled { get; private set; }

		/// <summary>Whether or not this presentation is the demo tutorial one.</summary>
		public DocObj<bool> IsDemoPresentation { get; set; }

		/// <summary>The analytics implementation.</summary>
		public IAnalytics Queue { get; set; }

		/// <summary>The exception logger.</summary>
		public ExceptionAnalytics ExceptionAnalytics { get; private set; }
		#endregion
		#region Util
		/// <summary>
		/// Each observer class therefore needs a public constructor taking (Container, Analytics);
		/// every observer shown declares one.
		/// </summary>
		private IObservedType InstanceOfType(Type t) {
			return (IObservedType) Activator.CreateInstance(t, Container, this);
		}
		#endregion
	}
}
