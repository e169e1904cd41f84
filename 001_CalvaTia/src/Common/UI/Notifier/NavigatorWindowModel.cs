/*
 * Holds the state of a navigator shown in a callout window: the anchor point, the anchor side, the
 * navigator, whether the full navigator is shown in place, and a focus flag. The constructor
 * builds the navigator from a factory context and its content. It then derives the full-view flag
 * from the context's visibility and that content. Callout visibility is read live from the
 * navigator's continue command, and equality compares layout and content but not focus.
 */
namespace CalvaTia.Common.UI.Notifier
{
    using System;
    using CalvaTia.Common.Interfaces;
    using CalvaTia.Common.Navigators;
    using MelmeTor;
    using MelmeTor.Math;
    using MelmeTor.Model;

    public class NavigatorWindowModel : ModelBase, IEquatable<NavigatorWindowModel>
    {
        PointF anchorPosition;
        CalloutAnchor anchor;
        NavigatorModel navigator;
        bool showFullNavigator;
        DocObj<bool> isFocused;


        /// <summary>
        /// Initializes a new instance of the <see cref="CalvaTia.Common.UI.Notifier.NavigatorWindowModel"/> class.
        /// </summary>
        /// <param name="container">Container.</param>
        /// <param name="context">Navigator factory context.</param>
        /// <param name="content">Navigator content.</param>
        /// <param name="anchorPosition">Anchor position.</param>
        /// <param name="anchor">Anchor.</param>
        public NavigatorWindowModel(
            Container container,
            NavigatorFactoryContext context,
            INavigatorContent content,
            PointF anchorPosition,
            CalloutAnchor anchor
        )
            : base(container)
        {
            // The focus flag is a new document object created on this model's container, not taken
            // from the context.
            IsFocused = new DocObj<bool>(container);
            Anchor = CalloutAnchor.Bottom;
            // The windowed navigator starts focused when the context is already navigating or is
            // focused; for example, IsNavigating.Value false with IsFocused true still passes
            // true.
            Navigator = NavigatorModel.CreateWindowed(context.Container, content, context.IsNavigating, context.IsNavigating.Value || context.IsFocused);
            // This must run after Navigator is assigned because it reads Navigator.Content. The
            // full view is shown only when visibility is in place and the content is navigatable,
            // so navigatable content under any other visibility leaves it false.
            ShowFullNavigator = context.NavigatorVisibility.ValueT == NavigatorVisibility.InPlace && Navigator.Content.IsNavigatable;
            Anchor = anchor;
            AnchorPosition = anchorPosition;
        }


        public PointF AnchorPosition
        {
            get
            {
                return anchorPosition;
            }
            set
            {
                anchorPosition = value;
            }
        }

        public CalloutAnchor Anchor
        {
            get
            {
                return anchor;
            }
            set
            {
                anchor = value;
            }
        }

        public NavigatorModel Navigator
        {
            get
            {
                return navigator;
            }
            set
            {
                navigator = value;
            }
        }

        public bool ShowFullNavigator
        {
            get
            {
                return showFullNavigator;
            }
            set
            {
                showFullNavigator = value;
            }
        }

        public DocObj<bool> IsFocused
        {
            get
            {
                return isFocused;
            }
            set
            {
                isFocused = value;
            }
        }

        /// <summary>
        /// This value is computed on each read rather than stored. The callout is visible exactly
        /// when the navigator's continue command cannot execute, so it follows that command's state
        /// without any update here.
        /// </summary>
        public bool IsCallOutVisible
        {
            get
            {
                return !Navigator.CommandContinue.CanExecute(null);
            }
        }


        #region Equality

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // An object of another type becomes null through the as cast and so compares unequal.
            return Equals(obj as NavigatorWindowModel);
        }

        /// <summary>
        /// Two models are equal when anchor position, anchor side, full-view flag and navigator
        /// content all match. The focus flag and the navigator object itself are not compared.
        /// </summary>
        public bool Equals(NavigatorWindowModel other)
        {
            return
                Utils.IsNotNull(other) &&
                Utils.AreEqual(AnchorPosition, other.AnchorPosition) &&
                Utils.AreEqual(Anchor, other.Anchor) &&
                Utils.AreEqual(ShowFullNavigator, other.ShowFullNavigator) &&
                Utils.AreEqual(Anchor, other.Anchor) &&
                Utils.AreEqual(Navigator.Content, other.Navigator.Content);
        }

        #endregion
    }
}
