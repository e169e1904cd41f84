/*
 * Groups nodes by the slide they belong to, and SLIDENUMBER_MULTI (-1) marks a group that spans
 * several slides. Only the constructor taking a slide number sets that number, expands the group,
 * turns off execute-all and hide-all and builds the title; the other constructors leave the number
 * at 0. Activating the group activates the first shape collected from it.
 */
using System.Linq;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;

namespace CalvaTia.Proofing.Nodes
{
    public class GroupingNodeSlide : GroupingNode
    {
        /// <summary>
        /// Sentinel slide number checked by IsMultiSlide and ToolTip.
        /// </summary>
        public static readonly int SLIDENUMBER_MULTI = -1;

        private int _slideNumber;

        public int SlideNumber
        {
            get { return _slideNumber; }
        }

        public bool IsMultiSlide
        {
            get { return SlideNumber == SLIDENUMBER_MULTI; }
        }

        public GroupingNodeSlide()
            : this(Container.CreateTestContainer())
        {
        }

        public GroupingNodeSlide(Container container)
            : base(container)
        {
        }

        public GroupingNodeSlide(Container container, int slideNumber)
            : base(container)
        {
            _slideNumber = slideNumber;
            IsExpanded.Value = true;
            GroupingSupportsExecuteAll = false;
            GroupingSupportsHideAll = false;

            UpdateTitle();
        }

        #region Overrides of TaskNode

        public override void Activate()
        {
            var firstShape = this.CollectShapes().FirstOrDefault();
            // A group with no shapes activates nothing.
            if (firstShape != null)
            {
                firstShape.Activate();
            }
        }

        #endregion

        public override void UpdateTitle()
        {
            if (IsMultiSlide)
            {
                // A multi-slide title shows the root's slide filter when ParentOfType finds a
                // RootNode with a filter, and otherwise only the child count.
                var root = this.ParentOfType<RootNode>();
                if (Utils.IsNotNull(root) && Utils.IsNotNull(root.CheckSlideFilter))
                {
                    Title.Value = new LocalizedTextFormatted("CalvaTia_CalvaTia_Proofing_Nodes__GroupingNodeSlide_UpdateTitle_Slides__0___Count__1__", root.CheckSlideFilter.ToString(), Children.Count);
                }
                else
                {
                    Title.Value = new LocalizedTextFormatted("CalvaTia_CalvaTia_Proofing_Nodes__GroupingNodeSlide_UpdateTitle_MultiSlide___Count__0__", Children.Count);
                }
            }
            else
            {
                // For slide 3 with 5 children, the title is formatted from 3 and 5.
                Title.Value = new LocalizedTextFormatted("CalvaTia_CalvaTia_Proofing_Nodes__GroupingNodeSlide_UpdateTitle__Slide__0___Count__1__", SlideNumber, Children.Count);
            }
        }

        public override LocalizedText ToolTip
        {
            get
            {
                // Unlike the title, the tooltip shows no child count or slide filter.
                if (SlideNumber == SLIDENUMBER_MULTI)
                {
                    return new LocalizedTextFormatted("CalvaTia_CalvaTia_Proofing_Nodes__GroupingNodeSlide_ToolTip_Multiple_slides");
                }

                return new LocalizedTextFormatted("CalvaTia_CalvaTia_Proofing_Nodes__GroupingNodeSlide_ToolTip_Slide__0_", SlideNumber);
            }
        }
    }
}
