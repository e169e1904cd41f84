/*
 * Stacks shapes with a gap along one axis. It reuses the distribute-and-resize command's gap
 * handling and callout, passes null for the second position, and builds a LayoutStack from
 * Position0, Size and CurrentGap for the initial application.
 */
using CalvaTia.Alignment.Interfaces;
using CalvaTia.Alignment.Models;
using CalvaTia.Common.Interfaces;
using CalvaTia.PptApi;
using CalvaTia.PptApi.Commands;

using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.UI.ViewManager;
using MelmeTor.Math;

namespace CalvaTia.Alignment.Commands
{
    public class CommandStack : CommandDistributeResize
    {
        public CommandStack(Container container, LocalizedText text,
            IAttribute position,
            IAttribute dimension, DocObj<float> defaultGap)
            : base(container, text, position, null, dimension, defaultGap)
        {}

        public override LayoutDistributeResize CreateLayout()
        {
            return Container.Factory.Create<LayoutStack>(Position0, Size, CurrentGap);
        }
    }
}
