/*
 * The parent of the SlideWork nodes; it keeps Progress and Status in step with the children's
 * processed flags. On each change to the children it unhooks removed items, hooks added items to
 * IsProcessed, and recomputes. Every later flag change recomputes as well.
 */
using System.ComponentModel;
using System.Linq;
using MelmeTor.Application.Localization;
using MelmeTor.Model;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.TemplateChanger.Models
{
	public class SlideWorks : TreeNode
	{

		public SlideWorks(Container container) : base(container)
		{
			Progress = new DocObj<float>(container);
			Status = new DocObj<string>(container);
			Children.CollectionChanged += (a, b) =>
				{
					if (b.OldItems != null)
					{
						foreach (var old in b.OldItems.OfType<SlideWork>())
						{
							old.IsProcessed.PropertyChanged -= IsProcessed_PropertyChanged;
						}
					}
					if (b.NewItems != null)
					{
						foreach (var nw in b.NewItems.OfType<SlideWork>())
						{
							nw.IsProcessed.PropertyChanged += IsProcessed_PropertyChanged;
						}
					}
					UpdateStatus();
				};
		}

		private void IsProcessed_PropertyChanged(object a, PropertyChangedEventArgs b)
		{
			UpdateStatus();
		}

		public void UpdateStatus()
		{
			// Only slides that require processing are counted. Despite its name, notchanged is the
			// total of those slides.
			var changed = ChildrenOfType<SlideWork>().Count(a => a.RequiresProcessing && a.IsProcessed.Value);
			var notchanged = ChildrenOfType<SlideWork>().Count(a => a.RequiresProcessing);
			if (notchanged != 0)
			{
				// Example: 3 of 4 such slides processed gives 75.
				Progress.Value = 100f*changed/notchanged;
			}
			else
			{
				// With no slide requiring processing, progress is 100, and since 0 equals 0 the
				// status reads as all changed.
				Progress.Value = 100f;
			}
			if (changed != notchanged)
			{
				// The text is formatted with the processed count and the total requiring
				// processing.
				Status.Value = string.Format(TemplateChangerTexts.SlidesChanged, changed, notchanged);
			}
			else
			{
				Status.Value = TemplateChangerTexts.AllSlidesChanged;
			}
		}

		public DocObj<float> Progress { get; set; }

		public DocObj<string> Status { get; set; }
	}
}
