/*
 * Applies the document's current design and one slide's layout to every slide of a template-change
 * document in a single step. The command is tied to one SlideWork and re-evaluates whether it can
 * run whenever that slide's layout changes. After applying, each slide is marked processed and
 * finalized, and listeners are told the enabled state may have changed.
 */
using System.ComponentModel;
using System.Linq;
using CalvaTia.TemplateChanger.Models;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.TemplateChanger.Commands
{
    public class CommandApplyToAll : CommandCustomBase
    {
        private SlideWork slide;

        /// <summary>
        /// Uses a test container and sets no Slide.
        /// </summary>
        public CommandApplyToAll() : base(Container.CreateTestContainer())
        {
        }
        public CommandApplyToAll(Container container, SlideWork slide) : base(container)
        {
            Slide = slide;
            Slide.Layout.PropertyChanged += (a, b) => NotifyCanExecuteChanged();
        }

        protected override bool CanExecuteCore(object value)
        {
            return Slide.Layout.IsDefined && TemplateChangerDocument.Slides.ChildrenOfType<SlideWork>().Any(CanApply);
        }

        protected override void ExecuteCore(object value)
        {
            var designValue = TemplateChangerDocument.Design.ValueStr;
            var layoutValue = Slide.Layout.ValueStr;
            // Every SlideWork child is applied, not only those with RequiresProcessing. Both
            // values are read once before the loop, so all slides get the same pair.
            foreach (var target in TemplateChangerDocument.Slides.ChildrenOfType<SlideWork>())
            {
                TemplateChangerDocument.Apply(target, designValue, layoutValue);
                target.MarkProcessed();
                target.FinalizeProcessing();
            }
            NotifyCanExecuteChanged();
        }

        public SlideWork Slide
        {
            get { return slide; }
            set { slide = value; }
        }

        public TemplateChangerDocument TemplateChangerDocument
        {
            get { return Container.ComponentByType<TemplateChangerDocument>(); }
        }

        /// <summary>
        /// True only while the target needs processing and this command's own slide is not yet
        /// processed.
        /// </summary>
        bool CanApply(SlideWork target)
        {
            return target.RequiresProcessing &&
                     !Slide.IsProcessed.Value;
        }
    }
}
