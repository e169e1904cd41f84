using System.Collections.Generic;
using System.Linq;
using MelmeTor;
using MelmeTor.Logging;
using MelmeTor.Serialization.Xml;
using MelmeTor.Model;

namespace CalvaTia.Proofing.Rules.Generic
{
	/// <summary>
	/// Checks the specified warning code with specified value and applies specific value until the rule is proof.
	/// </summary>
	public class ConfigOnOffSwitch : IResource
	{
		private bool _runOnce;

		private bool _applied;
		
		private string _warningCode;

		private bool _isEnabled;

		private readonly Dictionary<RuleProcessor, bool> _originalStates = new Dictionary<RuleProcessor, bool>();

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigOnOffSwitch"/> class.
		/// </summary>
		public ConfigOnOffSwitch()
		{
			RunOnce = true;
		}

		/// <summary>
		/// Sets either single run or always when is necessary to check rule (do not use across slides!).
		/// </summary>
		[SerializeAttribute(Default = true)]
		public bool RunOnce
		{
			get
			{
				return _runOnce;
			}
			set
			{
				_runOnce = value;
			}
		}

		/// <summary>
		/// Gets or sets the warning code that will be checked.
		/// </summary>
		[SerializeAttribute(IsMandatory = true)]
		public string WarningCode
		{
			get
			{
				return _warningCode;
			}
			set
			{
				_warningCode = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the rule is active.
		/// </summary>
		[SerializeAttribute(IsMandatory = true)]
		public bool IsEnabled
		{
			get
			{
				return _isEnabled;
			}
			set
			{
				_isEnabled = value;
			}
		}
		
		#region Implementation of IResource
		/// <summary>
		/// Applies IsEnabled once (on every Init when RunOnce is off), then waits for Exit before it
		/// can apply again.
		/// </summary>
		public void Init(object context)
		{
			if (!_applied || !this.RunOnce)
			{
				var root = context as TreeNode;

				var processors = FindProcessorsOf(root).ToArray();

				// An empty match is only logged; the switch still counts as applied.
				if (!processors.Any())
					Logger.Debug("No rules was found for warning code '{0}'.", this.WarningCode);
				

				foreach (var processor in processors)
				{
					// Enables or disables rule.
					_originalStates[processor] = processor.Config.IsEnabled.Value;
					processor.Config.IsEnabled.Value = this.IsEnabled;
				}
				
				_applied = true;
			}
		}

		public void Exit(object context)
		{
			if (_applied)
			{
				var root = context as TreeNode;

				foreach (var processor in FindProcessorsOf(root))
				{
					// Restores original value.
					bool original;
					if (_originalStates.TryGetValue(processor, out original))
						processor.Config.IsEnabled.Value = original;
				}
				
				_originalStates.Clear();
				_applied = false;
			}
		}
		#endregion

		#region Helpers methods
		private IEnumerable<RuleProcessor> FindProcessorsOf(TreeNode root)
		{
			return root.AllNodes().OfType<RuleProcessor>().Where(HasSameWarningCode);
		}

		private bool HasSameWarningCode(RuleProcessor processor)
		{
			return processor.Config.WarningCode.Equals(this.WarningCode);
		}

		#endregion
	}
}
