using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelmeTor;
using MelmeTor.Model;
using ThrowUtil = MelmeTor.ThrowUtils;
using MelmeTor.Math;
using CalvaTia.PptApi;
using CalvaTia.Common.Models.Properties;
using CalvaTia.Common.Interfaces;

namespace CalvaTia.Common.Models
{
    /// <summary>
    /// Base for shapes that live inside a parent shape. Identity for matching comes from the
    /// parent's underlying object plus this shape's name, so two children of the same parent with
    /// the same name and type compare as matching.
    /// </summary>
    public abstract class ChildShapeBase : TreeNode, IMatchable, IShape
    {
        #region Specific to a ChildShapeBase implementation

        /// <summary>
        /// Initializes a new instance with all shape features.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="index">The slide index.</param>
        /// <param name="designName">The name of the design.</param>
        public ChildShapeBase(Container container, SlideIndex index, string designName)
            : this(container, index, designName, ShapeFeatures.All)
        {
        }

        /// <summary>
        /// Initializes a new instance with the given shape features.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="index">The slide index.</param>
        /// <param name="designName">The name of the design.</param>
        /// <param name="features">The shape features implemented.</param>
        public ChildShapeBase(Container container, SlideIndex index, string designName, ShapeFeatures features)
            : base(container)
        {
            // The constructor only stores these values. Every other member keeps its default until
            // Update or Assign runs.
            SlideNumber = index;
            DesignName = designName;
            // Features decides which groups Update refreshes. A shape built without Formatting
            // never touches FillStyle or OutlineStyle in Update, so they may stay null.
            Features = features;
        }

        private ShapeFeatures features;
        /// <summary>
        /// Gets or sets the shape features implemented.
        /// </summary>
        public ShapeFeatures Features
        {
            get
            {
                return features;
            }
            set
            {
                features = value;
            }
        }

        private ShapeState state;
        public ShapeState State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }

        private ParentType parentType;
        /// <summary>
        /// Gets the parent type of the shape.
        /// </summary>  
        public ParentType ParentType
        {
            get
            {
                return parentType;
            }
            protected set
            {
                parentType = value;
            }
        }

        private MsoShapeType shapeType;
        /// <summary>
        /// Gets the type of the shape.
        /// </summary>
        public MsoShapeType ShapeType
        {
            get
            {
                return shapeType;
            }
            set
            {
                shapeType = value;
            }
        }

        private PpPlaceholderType placeholderType;
        /// <summary>
        /// Gets the type of the placeholder for the shape.
        /// </summary>
        public PpPlaceholderType PlaceholderType
        {
            get
            {
                return placeholderType;
            }
            set
            {
                placeholderType = value;
            }
        }

        private MsoShapeType placeholderContainedType;
        /// <summary>
        /// Gets the placeholder held type of the shape.
        /// </summary>
        public MsoShapeType PlaceholderContainedType
        {
            get
            {
                return placeholderContainedType;
            }
            protected set
            {
                placeholderContainedType = value;
            }
        }

        private MsoAutoShapeType autoShapeType;
        /// <summary>
        /// Gets the type of the AutoShape.
        /// </summary>
        public MsoAutoShapeType AutoShapeType
        {
            get
            {
                return autoShapeType;
            }
            protected set
            {
                autoShapeType = value;
            }
        }

        private bool isConnector;
        /// <summary>
        /// Gets a value indicating whether this shape is a connector.
        /// </summary>
        public bool IsConnector
        {
            get
            {
                return isConnector;
            }
            protected set
            {
                isConnector = value;
            }
        }

        private bool isConnectorConnected;
        /// <summary>
        /// Gets a value indicating whether this instance is connected (if it is a connector).
        /// </summary>
        public bool IsConnectorConnected
        {
            get
            {
                return isConnectorConnected;
            }
            protected set
            {
                isConnectorConnected = value;
            }
        }

        private bool hasAnimation;
        /// <summary>
        /// Gets a value indicating whether this shape has one or more animations applied to it.
        /// </summary>
        public bool HasAnimation
        {
            get
            {
                return hasAnimation;
            }
            protected set
            {
                hasAnimation = value;
            }
        }

        /// <summary>
        /// Gets or sets the placeholder this shape inherits properties from.
        /// </summary>
        public IShape Placeholder { get; set; }

        private string designName;
        /// <summary>
        /// Gets the name of the design this shape is part of.
        /// </summary>
        public string DesignName
        {
            get
            {
                return designName;
            }
            protected set
            {
                designName = value;
            }
        }

        private string customLayoutName;
        /// <summary>
        /// Gets the custom layout name of the shape.
        /// </summary>
        public string CustomLayoutName
        {
            get
            {
                return customLayoutName;
            }
            protected set
            {
                customLayoutName = value;
            }
        }

        private string name;
        /// <summary>
        /// Gets the name of the shape.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        private int id;
        /// <summary>
        /// Gets or sets the ID of the shape.
        /// </summary>
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        private bool isVisible;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is visible.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                isVisible = value;
            }
        }

        private SlideIndex slideNumber;
        /// <summary>
        /// Gets the slide number of the shape.
        /// </summary>
        public SlideIndex SlideNumber
        {
            get
            {
                return slideNumber;
            }
            protected set
            {
                slideNumber = value;
            }
        }

        private int ordinal;
        /// <summary>
        /// Gets the ordinal (count number) of the shape.
        /// </summary>
        public int Ordinal
        {
            get
            {
                return ordinal;
            }
            set
            {
                ordinal = value;
            }
        }

        private PointF position;
        /// <summary>
        /// Gets or sets the position of the shape.
        /// </summary>
        public PointF Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
            }
        }

        private PointF positionRelative;
        public PointF PositionRelative
        {
            get
            {
                return positionRelative;
            }
            protected set
            {
                positionRelative = value;
            }
        }

        private PointF size;
        /// <summary>
        /// Gets or sets the size of the shape.
        /// </summary>
        public PointF Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }

        private bool isAspectRatioLocked;
        /// <summary>
        /// Gets a value indicating whether the aspect ratio of this shape is locked.
        /// </summary>
        public bool IsAspectRatioLocked
        {
            get
            {
                return isAspectRatioLocked;
            }
            set
            {
                isAspectRatioLocked = value;
            }
        }

        private float rotation;
        /// <summary>
        /// Gets the Rotation of the shape.
        /// </summary>
        public float Rotation
        {
            get
            {
                return rotation;
            }
            set
            {
                rotation = value;
            }
        }

        private IProperty<FillStyle> fill;
        /// <summary>
        /// Gets the fill style of the shape.
        /// </summary>
        public IProperty<FillStyle> FillStyle
        {
            get
            {
                return fill;
            }
            protected set
            {
                fill = value;
            }
        }

        private IProperty<OutlineStyle> outline;
        /// <summary>
        /// Gets the outline style of the shape.
        /// </summary>
        public IProperty<OutlineStyle> OutlineStyle
        {
            get
            {
                return outline;
            }
            protected set
            {
                outline = value;
            }
        }

        private bool hasEffect;
        public bool HasEffect
        {
            get
            {
                return hasEffect;
            }
            set
            {
                hasEffect = value;
            }
        }

        private MsoTextEffectAlignment horizontalAnchor;
        /// <summary>
        /// Gets the horizontal anchor of the shape.
        /// </summary>
        public MsoTextEffectAlignment HorizontalAnchor
        {
            get
            {
                return horizontalAnchor;
            }
            set
            {
                horizontalAnchor = value;
            }
        }

        // Gets or sets the tags of this shape.
        private Tags tags;
        public Tags Tags
        {
            get
            {
                return tags;
            }
            set
            {
                tags = value;
            }
        }

        private float[] adjustments;
        /// <summary>
        /// Gets the array of adumentments. Normally, one for each angle.
        /// </summary>
        public float[] Adjustments
        {
            get
            {
                return adjustments;
            }
            set
            {
                adjustments = value;
            }
        }

        private Shadow shadow;
        /// <summary>
        /// Gets or sets the shadow information for this shape.
        /// </summary>
        public Shadow Shadow
        {
            get
            {
                return shadow;
            }
            set
            {
                shadow = value;
            }
        }

        private Reflection reflection;
        /// <summary>
        /// Gets or sets the reflection information for this shape.
        /// </summary>
        public Reflection Reflection
        {
            get
            {
                return reflection;
            }
            set
            {
                reflection = value;
            }
        }

        private Glow glow;
        /// <summary>
        /// Gets or sets the glow information for this shape.
        /// </summary>
        public Glow Glow
        {
            get
            {
                return glow;
            }
            set
            {
                glow = value;
            }
        }

        private SoftEdge softEdge;
        /// <summary>
        /// Gets or sets the soft edge information for this shape.
        /// </summary>
        public SoftEdge SoftEdge
        {
            get
            {
                return softEdge;
            }
            set
            {
                softEdge = value;
            }
        }

        private ThreeD threeD;
        /// <summary>
        /// Gets or sets the 3D information for this shape.
        /// </summary>
        public ThreeD ThreeD
        {
            get
            {
                return threeD;
            }
            set
            {
                threeD = value;
            }
        }

        private int zOrder;
        /// <summary>
        /// Gets or sets the Z Order of this shape.
        /// </summary>
        public int ZOrder
        {
            get
            {
                return zOrder;
            }
            set
            {
                zOrder = value;
            }
        }

        private bool isFlippedHorizontal;
        /// <summary>
        /// Gets a value indicating whether this instance is flipped horizontally.
        /// </summary>
        public bool IsFlippedHorizontal
        {
            get
            {
                return isFlippedHorizontal;
            }
            set
            {
                isFlippedHorizontal = value;
            }
        }

        private bool isFlippedVertical;
        public bool IsFlippedVertical
        {
            get
            {
                return isFlippedVertical;
            }
            set
            {
                isFlippedVertical = value;
            }
        }

        private ITextFrame textFrame;
        /// <summary>
        /// Gets the text frame of the shape.
        /// </summary>
        public ITextFrame TextFrame
        {
            get
            {
                return textFrame;
            }
            protected set
            {
                textFrame = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a text frame whose text property is not empty.
        /// </summary>
        public virtual bool HasTextFrame
        {
            get
            {
                return Utils.IsNotNull(TextFrame) && !String.IsNullOrEmpty(TextFrame.Text);
            }
        }

        public IEnumerable<IShape> Shapes
        {
            get { return Enumerable.Empty<IShape>(); }
        }

        /// <summary>
        /// Resets the shape to neutral values and then refreshes only the feature groups flagged in
        /// Features. The types are set to the Mixed values, so they read as "unknown" until a
        /// derived class fills them in.
        /// </summary>
        public virtual void Update()
        {
            ShapeType = MsoShapeType.msoShapeTypeMixed;
            // PpPlaceholderType has no mixed member, so the Office tri-state mixed value is cast
            // in to mean "unknown placeholder".
            PlaceholderType = (PpPlaceholderType)MsoTriState.msoTriStateMixed;
            PlaceholderContainedType = MsoShapeType.msoShapeTypeMixed;
            IsVisible = true;
            IsConnector = false;
            // Each check needs every bit of the flag to be set. A combined flag passes only when
            // all of its bits are present in Features.
            if ((Features & ShapeFeatures.Layout) == ShapeFeatures.Layout)
            {
                IsConnectorConnected = false;
                // UpdateDimensions is abstract, so each derived class reads its own size and
                // position here.
                UpdateDimensions();
            }
            if ((Features & ShapeFeatures.Special) == ShapeFeatures.Special)
            {
                HasAnimation = false;
            }
            if ((Features & ShapeFeatures.Formatting) == ShapeFeatures.Formatting)
            {
                // FillStyle and OutlineStyle must be assigned before Update runs with Formatting
                // set. A null value throws here.
                OutlineStyle.Update();
                FillStyle.Update();
                Adjustments = ShapeWrapper.ADJUSTMENTS_EMPTY;
            }
            // The text frame is optional, so it is null-checked before the TextBasic flag is
            // tested.
            if (Utils.IsNotNull(TextFrame) && (Features & ShapeFeatures.TextBasic) == ShapeFeatures.TextBasic)
            {
                TextFrame.Update();
            }
            // State goes back to Normal only after every flagged refresh succeeds. An exception
            // part way through leaves the earlier state in place.
            State = ShapeState.Normal;
        }

        /// <summary>
        /// Assigns (copies) the specified shape.
        /// </summary>
        /// <param name="other">The shape used as input to the function.</param>
        public void Assign(IShape other)
        {
            // Copies identity, placement and fill/outline from another shape. Rotation, effects,
            // flips, adjustments, text frame and tags are not copied and keep their current
            // values.
            ShapeType = other.ShapeType;
            PlaceholderType = other.PlaceholderType;
            PlaceholderContainedType = other.PlaceholderContainedType;
            AutoShapeType = other.AutoShapeType;
            IsConnector = other.IsConnector;
            IsConnectorConnected = other.IsConnectorConnected;
            HasAnimation = other.HasAnimation;
            DesignName = other.DesignName;
            CustomLayoutName = other.CustomLayoutName;
            Name = other.Name;
            IsVisible = other.IsVisible;
            SlideNumber = other.SlideNumber;
            Ordinal = other.Ordinal;
            Position = other.Position;
            Size = other.Size;
            IsAspectRatioLocked = other.IsAspectRatioLocked;
            ZOrder = other.ZOrder;
            // The style objects are filled in place rather than replaced, so they must already be
            // set on this instance.
            FillStyle.Assign(other.FillStyle);
            OutlineStyle.Assign(other.OutlineStyle);
            State = ShapeState.Normal;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        public bool IsReadOnly
        {
            // Read-only state comes from the nearest IShape ancestor. A shape with no such
            // ancestor throws a NullReferenceException.
            get { return ParentOfType<IShape>().IsReadOnly; }
        }

        /// <summary>
        /// Inserts a slide number after this instance.
        /// </summary>
        public void InsertSlideNumber()
        {
        }

        /// <summary>
        /// Ungroups the shape if it is a group.
        /// </summary>
        public void Ungroup()
        {
        }

        /// <summary>
        /// Deletes some of the values of all formatting and text elements.
        /// </summary>
        public void Nullify()
        {
        }

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        public void Delete()
        {
        }

        /// <summary>
        /// Applies the specified tag.
        /// </summary>
        /// <param name="tag">The tag.</param>
        public void ApplyTag(Tag tag)
        {
        }

        /// <summary>
        /// A child shape cannot be activated on its own. Activation is handed to the parent, which
        /// is assumed to be an IShape.
        /// </summary>
        public override void Activate()
        {
            (Parent as IShape).Activate();
        }

        public abstract void UpdateDimensions();

        public abstract object UnderlyingObject { get; }

        #endregion  //Specific to a ChildShapeBase implementation

        #region IMatchable Members

        /// <summary>
        /// Determines whether the specified shape is matching this shape.
        /// </summary>
        /// <param name="other">The other shape used for comparision.</param>
        /// <returns><c>true</c> if the matching keys are equal; otherwise, <c>false</c>.</returns>
        public bool IsMatching(TreeNode other)
        {
            // Shapes are compared by their matching key and not by reference. Any non-shape node
            // never matches.
            if (other is IShape) return MatchingKey().Equals((other as IShape).MatchingKey());
            else return false;
        }

        /// <summary>
        /// Gets a unique key used to compare this instance with objects.
        /// </summary>
        /// <returns>The matching key.</returns>
        public ShapeMatchingKey MatchingKey()
        {
            // Both checks come first so that a missing or wrong-typed parent raises
            // InvalidOperationException with a localised message rather than a null dereference.
            ThrowUtil.ThrowIfNull<InvalidOperationException>(Parent, String.Format(LocRm.GetString("Exceptions_ParentNotFound"), GetType().Name, LocRm.GetString("Shape")));
            ThrowUtil.ThrowIfNull<InvalidOperationException>(Parent as IShape, String.Format(LocRm.GetString("Exceptions_ParentObjectNotFound"), GetType().Name, LocRm.GetString("Shape"), Parent.GetType()));
            // The key holds the runtime type, the parent's underlying Office object and Name.
            // Renaming the shape therefore changes its key.
            return new ShapeMatchingKey(GetType(), (Parent as IShape).UnderlyingObject, Name);
        }

        #endregion // IMatchable Members
    }
}
