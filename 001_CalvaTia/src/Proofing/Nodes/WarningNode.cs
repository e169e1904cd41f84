/*
 * WarningNode is a task node for one proofing finding produced by a RuleProcessor, whose config
 * supplies its warning level, type, titles and failure text. The constructor builds the visibility
 * flags, computes the starting icon and icon description, and subscribes to expansion and
 * message-visibility changes. Later visibility and state changes recompute the icon, the
 * description and the detail flags. Fix, color-picker, wrapper and hide commands are created
 * through the container's factory with this node as owner. The nested indicator factory yields
 * screen indicators only for task children whose parent task belongs on the slide currently shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using CalvaTia.Common.Models;
using CalvaTia.Common.Nodes;
using CalvaTia.Common.Interfaces;
using CalvaTia.Proofing.Models;
using CalvaTia.Proofing.Rules;
using MelmeTor;
using MelmeTor.Application.Localization;
using MelmeTor.Extensions;
using MelmeTor.Model;
using MelmeTor.Model.Commands;
using MelmeTor.Patterns;
using Container = MelmeTor.Model.Container;

namespace CalvaTia.Proofing.Nodes
{
	/// <summary>
	/// Model for a warning, for example: font "Segoe UI Light" is used 15 times.<br/>
	/// Contains information not visual by itself that will be visualized later on.<br/>
	/// Might be warning, info or tool.
	/// </summary>
	public partial class WarningNode
		:
		TaskNode,
		IMatchable,
		INavigatorContent
    {
		#region Construction

		#region Statics

		static WarningNode()
		{
			// Runs once, before the first instance is created, so every WarningNode is registered
			// with TaskChildNode as its child type.
			SetChildType( typeof( WarningNode ), typeof( TaskChildNode ) );
		}

		#endregion

		/// <summary>
		/// The node's container is taken from the new processor's Container, because this chains
		/// through the processor-and-message constructor with a null message.
		/// </summary>
		public WarningNode( Container container )
			:
			this( new RuleProcessor( container ), (LocalizedText)null )
		{}

		public WarningNode( Container container, RuleProcessor processor )
			:
			base( container )
		{
			// The processor must be assigned before WarningLevel, Icon and IconDescription below,
			// since CalculateIcon and ToolTip read it.
			CheckProcessor = processor;
			IsIconVisible = new DocObj<bool>( Container, true );
			IsMessageVisible = new DocObj<bool>( Container, true );
			IsDetailsVisible = new DocObj<bool>( Container, true );
			IsDetailsEmphasized = new DocObj<bool>( Container );
			IndicatorFactory = IndicatorFactoryWarningNode.Instance;
			NavigatorFactory = WarningNavigatorFactory.Instance;
			// With a null processor the level falls back to the enum default.
			WarningLevel = IsNotNull( processor ) ? processor.Config.Level.Value : default( WarningLevels );

			// After these subscriptions, changing either flag reruns UpdateVisuals.
			IsExpanded.PropertyChanged += OnIsExpandedChanged;
			IsMessageVisible.PropertyChanged += OnIsMessageVisibleChanged;
			NavigatorContent = this;
			IsNavigatable = true;

			// Tools already processed by design.
			if ( IsNotNull( processor ) && processor.Config.WarningType == WarningType.Tool )
			{
				// Tool findings start out marked as read because they need no review.
				ReadState.Value = CalvaTia.Common.Nodes.ReadState.Read;
			}

			// Computed after the processor and read state are set; CalculateIcon also reads
			// IsVisible and State from the base.
			Icon = new DocObj<Icons>( Container, CalculateIcon() );
			// Uses ToolTip when the state is not Failed, so it depends on both CheckProcessor and
			// WarningLevel already being set.
			IconDescription = new DocObj<LocalizedText>( Container, CalculateIconDescription() );
			VisualStateNotifier.Add( IsDetailsEmphasized );
		}

		public WarningNode( RuleProcessor processor, LocalizedText message )
			:
			this( processor.Container, processor )
		{
			// Set after the chained constructor returns, so Message is still null while the icon
			// and description are first computed.
			Message = message;
		}

		public WarningNode( RuleProcessor processor, LocalizedText message, IEnumerable<TreeNode> nodes )
			:
			this( processor, message )
		{
			AddNodeRange( nodes );
		}

		public WarningNode( RuleProcessor processor, LocalizedText message, IEnumerable<TreeNode> nodes, bool isNavigatable )
			:
			this( processor, message, nodes )
		{
			// Replaces the true assigned by the main constructor.
			IsNavigatable = isNavigatable;
		}

		/// <summary>
		/// When the first child is a ShapeGroupNode and exactly one group is invalid, only that
		/// group's shapes are returned. For example, groups A valid and B invalid give B's shapes.
		/// Two invalid groups, or none, fall through to the distinct union of all OutputNode
		/// children's shapes.
		/// </summary>
		public override IEnumerable<IShape> ShapesOfInterest()
		{
			if ( Children.Any() && Children.First() is ShapeGroupNode )
			{
				var invalidGroups = Children.OfType<ShapeGroupNode>().Where( x => !x.IsValid );
				if ( invalidGroups.Count() == 1 )
				{
					return invalidGroups.First().ShapesOfInterest();
				}
			}
			return Children.OfType<OutputNode>().SelectMany( x => x.ShapesOfInterest() ).Distinct();
		}

		#endregion

		#region Properties

		private RuleProcessor m_CheckProcessor;

		public RuleProcessor CheckProcessor
		{
			get
			{
				return m_CheckProcessor;
			}
			private set
			{
				m_CheckProcessor = value;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// The level of warnings, different levels will be visualized differently.
		/// </summary>
		private WarningLevels m_WarningLevel;
		/// <summary>
		/// Fixed from the processor config at construction; ToolTip passes it to QuickInfo to pick
		/// the level-specific hints.
		/// </summary>
		public WarningLevels WarningLevel
		{
			get
			{
				return m_WarningLevel;
			}
			set
			{
				m_WarningLevel = value;
			}
		}
		private LocalizedText m_Message;
		public LocalizedText Message
		{
			get
			{
				return m_Message;
			}
			set
			{
				m_Message = value;
			}
		}

		/// <summary>
		/// An object containing details about a warning.
		/// </summary>
		private object m_Details;
		public object Details
		{
			get { return m_Details; }
			set { m_Details = value; }
		}
		private DocObj<Icons> m_Icon;

		/// <summary>
		/// An icon to use.
		/// </summary>
		public DocObj<Icons> Icon
		{
			get
			{
				return m_Icon;
			}
			private set
			{
				m_Icon = value;
			}
		}

		/// <summary>
		/// Checks run in order: hidden wins, then a missing processor gives Warning, then the
		/// config type decides. Only the Warning type looks at task state; e.g. visible, Warning
		/// type, state Processed gives Checkmark.
		/// </summary>
		private Icons CalculateIcon()
		{
			if ( !IsVisible.Value )
			{
				return Icons.Hidden;
			}
			
			if ( CheckProcessor == null )
			{
				return Icons.Warning;
			}

			switch ( CheckProcessor.Config.WarningType )
			{
			case WarningType.Information:
				return Icons.Information;
			case WarningType.Tool:
				return Icons.Tool;
			case WarningType.Warning:
				switch ( State.Value )
				{
				case TaskState.New:
					return Icons.Warning;
				case TaskState.Processed:
					return Icons.Checkmark;
				case TaskState.Finalized:
					return Icons.CheckmarkGray;
				case TaskState.Failed:
					return Icons.Error;
				default:
					return Icons.Warning;
				}
			default:
				return Icons.Warning;
			}
		}

		private DocObj<LocalizedText> m_IconDescription;

        public DocObj<LocalizedText> IconDescription
		{
			get { return m_IconDescription; }
			private set { m_IconDescription = value; }
		}

		/// <summary>
		/// Only a visible node in the Failed state shows failure text: the config's
		/// WarningFixFailedText, or a fixed fallback when the processor, config or text is missing
		/// or empty. Every other case reuses ToolTip.
		/// </summary>
		private LocalizedText CalculateIconDescription()
		{
			if ( State.Value == TaskState.Failed && IsVisible.Value )
			{
				if ( CheckProcessor == null || CheckProcessor.Config == null || LocalizedText.IsNullOrEmpty( CheckProcessor.Config.WarningFixFailedText.Value ) )
				{
					return new LocalizedText( "Fix failed, see warning details" );
				}
				else 
				{
					return CheckProcessor.Config.WarningFixFailedText.Value;
				}
			}
			else
			{
				return ToolTip;
			}
		}

		private bool m_IsNavigatable;
		public bool IsNavigatable
		{
			get { return m_IsNavigatable; }
			set { m_IsNavigatable = value; }
		}

		private DocObj<bool> m_IsIconVisible;
		public DocObj<bool> IsIconVisible
		{
			get { return m_IsIconVisible; }
			set { m_IsIconVisible = value; }
		}

		private DocObj<bool> m_IsMessageVisible;
		public DocObj<bool> IsMessageVisible
		{
			get { return m_IsMessageVisible; }
			set { m_IsMessageVisible = value; }
		}

		private DocObj<bool> m_IsDetailsVisible;
		public DocObj<bool> IsDetailsVisible
		{
			get { return m_IsDetailsVisible; }
			set { m_IsDetailsVisible = value; }
		}

		private DocObj<bool> m_IsDetailsEmphasized;
		public DocObj<bool> IsDetailsEmphasized
		{
			get { return m_IsDetailsEmphasized; }
			set { m_IsDetailsEmphasized = value; }
		}

		/// <summary>
		/// Combines the config title, description and the level's quick-info items joined by "; ";
		/// empty when there is no processor.
		/// </summary>
		public LocalizedText ToolTip
		{
			get
			{
				if ( CheckProcessor != null )
				{
					var config = CheckProcessor.Config;
					return Texts.ToolTip<WarningNode>( config.Title.Value, config.Description.Value, config.QuickInfo( WarningLevel ).Join( @"; " ) );
				}
				return LocalizedText.Empty;
			}
		}

		#endregion

		#region Methods

		#region Utilities

		private void UpdateVisuals()
		{
			// Details show when the node is collapsed or its message is hidden; expanded with the
			// message shown gives false.
			IsDetailsVisible.Value = !IsExpanded.Value || !IsMessageVisible.Value;
			// Emphasis applies only to New tasks whose message is hidden, so it must be recomputed
			// on state changes as well.
			IsDetailsEmphasized.Value = State.Value == TaskState.New && !IsMessageVisible.Value;
		}

		#endregion

		#region Commands

		public CommandBase CreateFixCommand( Action resolve, LocalizedText caption )
		{
			ThrowUtils.ThrowIfArgNull( resolve, @"resolve" );
			// Uses the caption's text as the visual and treats the fix as possible.
			return CreateFixCommand( resolve, caption, true, new RichText( caption.ToString() ) );
		}

		public CommandBase CreateFixCommand( Action resolve, LocalizedText caption, bool isFixPossible, object valueVisual, string italicText = null )
		{
			ThrowUtils.ThrowIfArgNull( resolve, @"resolve" );
			var createdCommand = Container.Factory.Create<CommandWarningFix>( this, caption, valueVisual, resolve );
			// An impossible fix still yields a command, but one that cannot execute and explains
			// why in its description.
			if ( !isFixPossible )
			{
				createdCommand.IsExecutable = false;
				createdCommand.Description = new LocalizedText( "Fix is not possible" );
			}
			// Italic text is applied only when given; the Func<ITask> overload below has no such
			// option.
			if ( IsNotNull( italicText ) )
			{
				createdCommand.ItalicText = italicText;
			}
			return createdCommand;
		}

		public CommandBase CreateFixCommand( Func<ITask> createFix, LocalizedText caption, bool isFixPossible, object valueVisual )
		{
			ThrowUtils.ThrowIfArgNull( createFix, @"createFix" );
			var createdCommand = Container.Factory.Create<CommandWarningFix>( this, caption, valueVisual, createFix );
			if ( !isFixPossible )
			{
				createdCommand.IsExecutable = false;
				createdCommand.Description = new LocalizedText( "Fix is not possible" );
			}
			return createdCommand;
		}

		public CommandBase CreateFixCommandColorPicker( Action resolve, LocalizedText caption, ColorPalette colorPalette, CalvaTia.Common.Models.Color defaultColor, Action<CalvaTia.Common.Models.Color> onSelected )
		{
			ThrowUtils.ThrowIfArgNull( resolve, @"resolve" );
			// No possibility flag here, so color-picker commands are created executable as built
			// by the factory.
			return Container.Factory.Create<CommandWarningFixColorPicker>( this, caption, resolve, colorPalette, defaultColor, onSelected );
		}

		public CommandBase CreateFixCommandColorPicker( Func<ITask> createFix, LocalizedText caption, ColorPalette colorPalette, CalvaTia.Common.Models.Color defaultColor, Action<CalvaTia.Common.Models.Color> onSelected )
		{
			ThrowUtils.ThrowIfArgNull( createFix, @"createFix" );
			return Container.Factory.Create<CommandWarningFixColorPicker>( this, caption, createFix, colorPalette, defaultColor, onSelected );
		}

		public CommandBase CreateCommandsWrapper( CommandBase fixCommand )
		{
			return CreateCommandsWrapper( new [] { fixCommand } );
		}

		public CommandBase CreateCommandsWrapper( IEnumerable<CommandBase> fixCommands )
		{
			// Requires a non-null CheckProcessor and at least one ancestor config, since Last
			// throws on an empty array.
			ProcessorConfig[] configs = CheckProcessor.AncestorConfigs().ToArray();
		
			// Info nodes are the last ancestor config followed by the children of every ancestor
			// config, in ancestor order.
			List<TreeNode> infoNodes = new List<TreeNode> { configs.Last() };
			infoNodes.AddRange( configs.SelectMany( x => x.Children ) );
			return Container.Factory.Create<CommandWarningWrapper>( Container, this, fixCommands, infoNodes );
		}

		public CommandBase CreateHideCommand()
		{
			return Container.Factory.Create<CommandTaskNodeHide>( Container, this, CommandCaptions.Hide(), true );
		}

		#endregion

		#region Triggers

		protected override void OnIsVisibleChanged( object sender, PropertyChangedEventArgs e )
		{
			// Icon and description are refreshed before the base handler runs, so base-side
			// reactions already see the new values.
			Icon.Value = CalculateIcon();
			IconDescription.Value = CalculateIconDescription();
			base.OnIsVisibleChanged( sender, e );
		}

		protected override void OnStateChanged( object sender, PropertyChangedEventArgs e )
		{
			// Refreshes checked and can-execute state of every command in descendant
			// TreeNodeCommands; each must be a CommandOnOff or Cast throws.
			foreach ( var command in AllNodes().OfType<TreeNodeCommands>().Where( x => x.Commands != null ).SelectMany( x => x.Commands ).Cast<CommandOnOff>() )
			{
				command.NotifyIsCheckedChanged();
				command.NotifyCanExecuteChanged( null );
			}

			// Runs before the icon update because emphasis depends on the new State.
			UpdateVisuals();
			Icon.Value = CalculateIcon();
			IconDescription.Value = CalculateIconDescription();
			base.OnStateChanged( sender, e );
		}

		public void UpdateShapes()
		{
			// Gathers the shapes linked to this node and refreshes them.
			this.CollectShapes().Update();
		}

		#endregion

		#region INavigatorContent implementation

		public bool IsMatching( TreeNode other )
		{
			if ( other == null || !(other is WarningNode) )
			{
				return false;
			}

			// Matching requires the very same processor as the other warning.
			var sameCheckProcessors = CheckProcessor == ( other as WarningNode ).CheckProcessor;
			var bothAreLeaves = !Children.Any() && !other.Children.Any();
			// Since child is always a wrapper item, we can compare warning indicators in wrapper items
			var havingMatchingChild = Children.Count() == other.Children.Count() && Children.Cast<IMatchable>().Any( x => x.IsMatching( other.Children.First() ) );
			return sameCheckProcessors && ( bothAreLeaves || havingMatchingChild );
		}

		public override void Activate()
		{
			// Activates the first shape of interest; if that entry is null nothing happens, and
			// only when there are no shapes does base activation run.
			var indicators = ShapesOfInterest();
			if ( indicators.Any() )
			{
				if ( IsNotNull( indicators.First() ) )
				{
					indicators.First().Activate();
					return;
				}
			}
			else
			{
				base.Activate();
			}
		}

		#endregion

		private void OnIsExpandedChanged( object sender, PropertyChangedEventArgs e )
		{
			UpdateVisuals();
		}

		private void OnIsMessageVisibleChanged( object sender, PropertyChangedEventArgs e )
		{
			UpdateVisuals();
		}

		#endregion

		#region Nested classes

		public partial class IndicatorFactoryWarningNode
			:
			Singleton<IndicatorFactoryWarningNode>,
			IIndicatorFactory
		{
			/// <summary>
			/// A child counts only when it is a TaskChildNode with a parent task whose container
			/// holds a SlideIndex. Index 0 with an IntroNode parent always shows. Other parents
			/// need navigatable navigator content, the Slides window active and the paginator's
			/// current slide equal to that index. Indicators are yielded lazily, child by child.
			/// </summary>
			public IEnumerable<ScreenIndicator> Create( OutputNode node )
			{
				var childrenShowing =
					from child in node.Children
					let tc = child as TaskChildNode
					where IsNotNull( tc ) && IsNotNull( tc.ParentTask )
					let ts = tc.ParentTask.Container.Get<SlideIndex>()
					where IsNotNull( ts )
					let wantsToShow = ( ts == 0 && tc.ParentTask is IntroNode ) || // Visibility for intro node
						(
							IsNotNull( tc.ParentTask.NavigatorContent ) &&
							tc.ParentTask.NavigatorContent.IsNavigatable &&
							tc.Proofing.Application.ViewState().CurrentWindow == PaginatorWindows.Slides &&
							tc.ParentPaginator().Current.Value == ts
						)
					where wantsToShow
					select tc;

				foreach ( var indicator in childrenShowing.SelectMany( x => x.CreateIndicators() ) )
				{
					yield return indicator;
				}
			}
		}

		#endregion
	}
}
