/*
 * Gives fixed names to the group shapes on every agenda custom layout of the active presentation's
 * slide master, within one undo step. Every shape inside those groups gets the agenda quick-edit
 * name. The command starts hidden: Agenda's selection handler sets its visibility, and each
 * visibility change asks the ribbon to refresh the control. It can run only while there is an
 * active window context.
 */
using System;
using System.ComponentModel;
using System.Linq;
using CalvaTia.Agenda.Models;
using CalvaTia.Limitations;
using CalvaTia.Ribbon;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Constants = Microsoft.Office.Core.MsoShapeType;
using C = CalvaTia.Properties.Resources;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Agenda.Commands {
	/// <summary>
	/// <para>Command that renames the shape groups of the agenda custom layouts.</para>
	/// </summary>
	public class CommandAgendaRenameGroups : CommandAgendaBase {
#region Statics
		/// <summary>
		/// Groups are named by position, so the first group gets the first name. With only four
		/// groups, the last name goes unused.
		/// </summary>
		public static string[] GROUP_NAMES = new[] { "group_Agenda", "group_GetStarted", "group_Bio", "group_Professional", "group_Actions" };
#endregion
		#region Constructors
		/// <summary>
		/// <para>Creates the instance of the Command.</para>
		/// </summary>
		/// <param name="container">Command's container.</param>
		public CommandAgendaRenameGroups(Container container)
			: base(container, new IconId("id_agenda_renamegroups")) {
			this.IsVisible.Value = false;
			this.IsVisible.PropertyChanged += OnPropertyChanged;
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs args) {
			this.Ribbon.UpdateRibbonControl(this.Title.Id);
		}
#endregion
		#region Override Methods

		protected override bool CanExecuteCore(object parameter) {
			return Utils.IsNotNull(this.WindowManagement.ActiveWindowContext);
		}

		protected override void ExecuteCore(object parameter) {
			this.PptApi.StartUndo(this.Title.Id);
			foreach (Microsoft.Office.Interop.PowerPoint.CustomLayout customLayout in ((Microsoft.Office.Interop.PowerPoint._Master)((Microsoft.Office.Interop.PowerPoint._Presentation)PptApi.Application.ActiveWindow.Presentation).SlideMaster).CustomLayouts.ToEnumerable<Microsoft.Office.Interop.PowerPoint.CustomLayout>(false).Where(layout => layout.IsAgendaLayout())) {
				Microsoft.Office.Interop.PowerPoint.Shape[] shapeGroups = customLayout.Shapes.ToEnumerable<Microsoft.Office.Interop.PowerPoint.Shape>(false).Where(groupShape => groupShape.Type == Constants.msoGroup).ToArray();
				// A layout with any other group count throws, which ends the loop; layouts already
				// handled keep their new names.
				if (shapeGroups.Length != 4 && shapeGroups.Length != 5) {
					throw new ArgumentException(string.Format(C.debugExceptionUnexpectedGroupsInAgendaCustomLayout, customLayout.Name, shapeGroups.Length));
				}
				foreach (int currentGroup in Enumerable.Range(0, shapeGroups.Length)) {
					shapeGroups[currentGroup].Name = GROUP_NAMES[currentGroup];
					foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapeGroups[currentGroup].GroupItems.ToEnumerable<Microsoft.Office.Interop.PowerPoint.Shape>(false)) {
						// Every item of the group gets the same name, so shapes on one layout end
						// up sharing it.
						shape.Name = VSPAPIConstants.AGENDA_QUICKEDIT;
					}
				}
			}
		}
#endregion

		public virtual void OnSlideSelectionChanged(bool isAgendaLayoutSelected) {
			this.IsVisible.Value = isAgendaLayoutSelected;
		}

		[Inject]
		public Ribbon.Ribbon Ribbon { get; set; }
	}
}
