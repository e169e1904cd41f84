/*
 * Moves the shared current-slide value to the previous or next slide that still requires
 * processing, wrapping around at either end. Positions are indexes among the SlideWork children of
 * the given list, and the command is named after its direction.
 */
using System;
using System.Linq;
using CalvaTia.TemplateChanger.Models;
using MelmeTor;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;

namespace CalvaTia.TemplateChanger.Commands
{
    public class CommandNavigateSlides : CommandCustomBase
    {
        public enum Direction
        {
            Previous,
            Next
        }

        private TreeNode        slides;
        private DocObj<SlideWork> slideCurrent;
        private Direction       direction;

        /// <summary>
        /// The text key is the class name, a dot and the enum name, such as
        /// CommandNavigateSlides.Next.
        /// </summary>
        public CommandNavigateSlides(Container container, TreeNode slides, DocObj<SlideWork> currentSlide, Direction direction) : base(container, new MelmeTor.Application.Localization.LocalizedText("CommandNavigateSlides" + '.' + direction), IconId.Empty)
        {
            Slides          = slides;
            CurrentSlide    = currentSlide;
            DirectionValue  = direction;
        }

        protected override void ExecuteCore(object value)
        {
            var posCurrent = Slides.ChildrenOfType<SlideWork>().IndexOf(CurrentSlide.Value);
            // Nothing happens when the current slide is not among the children.
            if (posCurrent == -1)
            {
                return;
            }

            // Sorted indexes of the slides that require processing.
            int[] positions = Slides.ChildrenOfType<SlideWork>().Select((slide, index) => new { RequiresProcessing = slide.RequiresProcessing, Position = index }).Where(a => a.RequiresProcessing).Select(a => a.Position).OrderBy(a => a).ToArray();

            int result = -1;
            switch (direction)
            {
                case Direction.Next:
                    // Next takes the first position after the current one, else wraps to the
                    // first. Example: with positions 1, 4, 6, current 4 gives 6 and current 6
                    // gives 1. With no such slides FirstOrDefault yields 0, so the first child is
                    // chosen.
                    result = positions.Any(a => a > posCurrent) ? positions.FirstOrDefault(a => a > posCurrent) : positions.FirstOrDefault();
                    break;
                case Direction.Previous:
                    // Previous mirrors this: with positions 1, 4, 6, current 1 wraps to 6.
                    result = positions.Any(a => a < posCurrent) ? positions.LastOrDefault(a => a < posCurrent) : positions.LastOrDefault();
                    break;
                default:
                    throw new NotSupportedException();
            }
            CurrentSlide.Value = Slides.ChildrenOfType<SlideWork>().ElementAt(result);
        }

        public TreeNode Slides
        {
            get { return slides; }
            set { slides = value; }
        }

        public DocObj<SlideWork> CurrentSlide
        {
            get { return slideCurrent; }
            set { slideCurrent = value; }
        }

        public Direction DirectionValue
        {
            get { return direction; }
            set { direction = value; }
        }
    }
}
