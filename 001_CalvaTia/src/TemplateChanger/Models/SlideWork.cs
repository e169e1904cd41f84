/*
 * One slide's work item. It holds the slide, its SlideID, the old layout outline and design name,
 * and whether the slide requires processing. It also holds a processed flag and a chooser filled
 * with the given layouts. The constructor fills the chooser, picks a default through
 * DefaultLayout, and then creates the apply commands through the container factory.
 */
using System.Collections.Generic;
using System.Linq;
using CalvaTia.TemplateChanger.Commands;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using PPT = Microsoft.Office.Interop.PowerPoint;

namespace CalvaTia.TemplateChanger.Models
{
	public class SlideWork : TreeNode
	{
		public static readonly IEnumerable<string> SUGGESTED_LAYOUTS =
			new string[] {"Title and Content", "Content with Caption"};

		public SlideWork(Container container) : base(container)
		{
			IsProcessed = new DocObj<bool>(container);
			Layout = new DocObjChooser<Layout>(container);
			Id = new DocObj<int>(container);
		}

		public SlideWork(Container container, PPT.Slide slide, bool requiresProcessing, IEnumerable<Layout> layouts)
			: this(container)
		{
			Slide = slide;
			Id.Value = slide.SlideID;
			RequiresProcessing = requiresProcessing;
			OldLayout = new Layout(slide.CustomLayout);
			OldMasterName = slide.Design.Name;

			foreach (var lo in layouts)
			{
				Layout.Add(lo.Name, lo);
			}
			// The suggested names in DefaultLayout are checked against the chooser, so the chooser
			// must be filled before this line.
			Layout.TryValueStr = DefaultLayout();

			InitCommands();
		}

		public void InitCommands()
		{
			CommandApply = Container.Factory.Create<CommandToggleApply>(Container, this);
			CommandApplyToAll = Container.Factory.Create<CommandApplyToAll>(Container, this);
		}

		public string DefaultLayout()
		{
			// a suggested layout if processing is required, else the old one; fallback is the second or first item
			var layoutStr = RequiresProcessing ? SUGGESTED_LAYOUTS.FirstOrDefault(a => Layout.ContainsStr(a)) : Slide.CustomLayout.Name;

			if (string.IsNullOrEmpty(layoutStr) && RequiresProcessing)
			{
				// This is reached only when no suggested name matched. With one entry it picks
				// that entry, and with no entries it returns null.
				layoutStr = Layout.Items.ElementAtOrDefault(1) ?? Layout.Items.FirstOrDefault();
			}
			return layoutStr;
		}

		public void MarkProcessed()
		{
			// The flag is written only when it actually changes.
			if (!IsProcessed.Value)
			{
				IsProcessed.Value = true;
			}
		}

		public void MarkUndone()
		{
			if (IsProcessed.Value)
			{
				IsProcessed.Value = false;
			}
		}

		public void FinalizeProcessing()
		{
			// Once a slide is processed, its apply command no longer allows undo.
			if (IsProcessed.Value)
			{
				(CommandApply as CommandToggleApply).AllowUndo = false;
			}
		}

		public bool IsManuallyUndone() // undone manually between changer sessions
		{
			// True when a slide that needed processing is marked processed but its design name
			// again equals the old one.
			return RequiresProcessing && IsProcessed.Value && Slide.Design.Name == OldMasterName;
		}

		public CommandBase CommandApply { get; set; }

		public CommandBase CommandApplyToAll { get; set; }

		public PPT.Slide Slide { get; set; }

		/// <summary>The slide's SlideID, by which the slide is matched to the PowerPoint selection.</summary>
		public DocObj<int> Id { get; set; }

		public bool RequiresProcessing { get; set; }

		public Layout OldLayout { get; set; }

		public string OldMasterName { get; set; }

		public DocObj<bool> IsProcessed { get; set; }

		public DocObjChooser<Layout> Layout { get; set; }


		public override string ToString()
		{
			return OldLayout.Name;
		}
	}
}
